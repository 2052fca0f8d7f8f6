// The jobs of the game and the editor, each played through the example's scene builders by clicking the recorded
// controls, as a user would.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// xUnit builds a new instance for every test, so each one gets its own temporary folder and prefs
/// file, and Dispose deletes it. The assembly attribute above turns off parallel runs because
/// Engine, GUI and PlayerPrefs keep static state that two tests at once would share.
/// </summary>
public class Jobs : IDisposable
{
    const string Declaration = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>";
    const string OneQuestion = Declaration + "<Questions><Erwtisi0 Question=\"Q?\" CorrectAnswer=\"Right\" Answer1=\"Wrong1\" Answer2=\"Wrong2\" /></Questions>";
    const string TwoCategories = Declaration + "<Questions>"
        + "<Erwtisi0 Category=\"ART\" Question=\"A1?\" CorrectAnswer=\"Right\" Answer1=\"Wrong1\" Answer2=\"Wrong2\" />"
        + "<Erwtisi1 Category=\"SPORT\" Question=\"S1?\" CorrectAnswer=\"Right\" Answer1=\"Wrong1\" Answer2=\"Wrong2\" />"
        + "<Erwtisi2 Category=\"ART\" Question=\"A2?\" CorrectAnswer=\"Right\" Answer1=\"Wrong1\" Answer2=\"Wrong2\" />"
        + "<Erwtisi3 Category=\"SPORT\" Question=\"S2?\" CorrectAnswer=\"Right\" Answer1=\"Wrong1\" Answer2=\"Wrong2\" /></Questions>";
    const string NoDeclaration = "<Questions><Erwtisi0 Question=\"Capital of France?\" CorrectAnswer=\"Paris\" Answer1=\"Rome\" Answer2=\"Madrid\" /></Questions>";

    readonly string dir = Path.Combine(Path.GetTempPath(), "quiz-tests-" + Guid.NewGuid());
    readonly string prefs;

    public Jobs()
    {
        Directory.CreateDirectory(dir);
        prefs = Path.Combine(dir, "prefs.json");
    }

    public void Dispose()
    {
        Directory.Delete(dir, true);
    }

    string Url(string name, string content)
    {
        File.WriteAllText(Path.Combine(dir, name), content);
        return "file://" + Path.Combine(dir, name);
    }

    /// <summary>
    /// Using the same prefs file on every call lets a test launch the game several times and see
    /// what an earlier launch stored. Reset sets the clock to zero, and Wait(1) then runs 20 frames
    /// of 50 ms, so the scene's Awake, Start and coroutines run before the test reads the screen.
    /// </summary>
    void Launch(string bank, string url = "", string apps = "")
    {
        Engine.Reset(prefs);
        Scenes.Game(bank, url, apps);
        Engine.Wait(1);
    }

    static ReadQuestions Bank()
    {
        return GameObject.Find("_AllQuestions").GetComponent<ReadQuestions>();
    }

    static string Screen()
    {
        return string.Join("\n", Engine.Controls);
    }

    /// <summary>
    /// Returns the index of the nth control, counted from zero, whose text matches exactly. Because
    /// of the &amp;&amp;, nth is only counted down on matching controls, so At("2", 1) finds the
    /// second control reading 2. Tests also call At on its own to assert that a control is shown,
    /// since it throws with the whole screen when the control is missing.
    /// </summary>
    static int At(string text, int nth = 0)
    {
        for (int i = 0; i < Engine.Controls.Count; i++)
        {
            if (Engine.Controls[i].Text == text && nth-- == 0)
            {
                return i;
            }
        }
        throw new Exception("no control " + text + " on the screen:\n" + Screen());
    }

    /// <summary>
    /// The index comes from the last frame. The next frame's click pass hands it to the control
    /// drawn at the same position, so the screen has to be drawn in the same order again.
    /// </summary>
    static void Click(string text, int nth = 0)
    {
        Engine.Click(At(text, nth));
        Engine.Frame();
    }

    /// <summary>
    /// field counts only TextField and TextArea controls, so Type(1, ...) fills the second text
    /// control on the screen, whatever labels or buttons come before it.
    /// </summary>
    static void Type(int field, string text)
    {
        List<int> fields = new List<int>();
        for (int i = 0; i < Engine.Controls.Count; i++)
        {
            if (Engine.Controls[i].Kind.StartsWith("Text"))
            {
                fields.Add(i);
            }
        }
        Engine.Type(fields[field], text);
        Engine.Frame();
    }

    /// <summary>
    /// The assertions expect the bundled bank on the first launch and the copy fetched from the URL
    /// from the next launch on. A missing file, an empty file or no URL at all keeps that copy.
    /// Deleting the prefs file brings back the bundled bank.
    /// </summary>
    [Fact]
    public void BankLoadsBundledFirstThenOnlineCopyThenCache()
    {
        string online = Url("online.xml", NoDeclaration);
        Launch(TwoCategories, online);
        Assert.Equal(4, Bank().QuestionAmmount());
        Assert.Equal("S1?", Bank().RetQuestion(1));
        Assert.Equal(new[] { "Right", "Wrong1", "Wrong2" }, Bank().RetAnswers(1));
        Assert.Equal(new[] { "ART", "SPORT" }, new[] { Bank().RetCategory(0), Bank().RetCategory(1) });
        Assert.Equal(2, Bank().QuestionCatAmmount(1));

        Launch(TwoCategories, online);
        Assert.Equal("Capital of France?", Bank().RetQuestion(0));
        Assert.Equal(0, Bank().CattegoryAmmount());

        Launch(TwoCategories, "file://" + Path.Combine(dir, "missing.xml"));
        Assert.Equal("Capital of France?", Bank().RetQuestion(0));
        Launch(TwoCategories, Url("empty.xml", string.Empty));
        Assert.Equal("Capital of France?", Bank().RetQuestion(0));
        Launch(TwoCategories);
        Assert.Equal("Capital of France?", Bank().RetQuestion(0));

        File.Delete(prefs);
        Launch(TwoCategories);
        Assert.Equal(4, Bank().QuestionAmmount());
    }

    /// <summary>
    /// The second control reading 2 is chosen, and the screen then shows two lives. Five right
    /// answers give 1000 points at 200 each. After the wrong answer and 22 more seconds, the clock
    /// reads 1 with one life left. One more second ends the game with 1000 as the new best score.
    /// </summary>
    [Fact]
    public void SinglePlayerCountsRightAnswersEachTimeLosesLivesAndKeepsTheBestScore()
    {
        Launch(OneQuestion);
        Click("ΠΑΙΞΕ");
        Click("2", 1);
        Click("ΕΝΑΡΞΗ");
        for (int round = 0; round < 5; round++)
        {
            Assert.Contains("Q?", Screen());
            Click("Right");
            Assert.Contains("ΑΠΑΝΤΗΣΕΣ ΣΩΣΤΑ", Screen());
            Engine.Wait(3);
        }
        Assert.Contains("SCORE  : 1000 ΖΩΕΣ : 2 ΧΡΟΝΟΣ : 20", Screen());
        Click("Wrong1");
        Assert.Contains("ΑΠΑΝΤΗΣΕΣ ΛΑΘΟΣ", Screen());
        Engine.Wait(3);
        Engine.Wait(19);
        Assert.Contains("ΖΩΕΣ : 1 ΧΡΟΝΟΣ : 1", Screen());
        Engine.Wait(1);
        Assert.Contains("ΤΟ ΝΕΟ ΣΟΥ HIGH SCORE ΕΙΝΑΙ 1000 ΑΠΟ 0", Screen());

        Click("ΠΙΣΩ");
        Click("ΠΑΙΞΕ");
        Assert.Contains("BEST SCORE : 1000", Screen());
    }

    /// <summary>
    /// A control drawn while GUI.enabled is false is listed with " (disabled)", and Draw never
    /// reports a click on it.
    /// </summary>
    [Fact]
    public void StartCannotBeClickedWhileTheBankIsEmpty()
    {
        Launch(Declaration + "<Questions></Questions>");
        Click("ΠΑΙΞΕ");
        Click("ΕΝΑΡΞΗ");
        Assert.Contains("Button (disabled): ΕΝΑΡΞΗ", Screen());
    }

    /// <summary>
    /// The first round expects player 1 to win with 200 to 0. The second expects a draw when both
    /// players answer wrong, and the third expects player 2 to win. The test ends by checking that
    /// a one-player game still offers the back button.
    /// </summary>
    [Fact]
    public void TwoPlayersTakeTurnsAndTheWinnerOrTheDrawIsNamed()
    {
        Launch(OneQuestion);
        Click("ΠΑΙΞΕ");
        Click("2");
        Click("ΕΝΑΡΞΗ");
        Assert.Contains("SCORE ΠΑΙΧΤΗ 1: 0", Screen());
        Click("Right");
        Assert.Contains("ΠΑΙΧΤΗ 2 ΕΤΟΙΜΑΣΟΥ ΝΑ ΠΑΙΞΕΙΣ", Screen());
        Engine.Wait(3);
        Assert.Contains("SCORE ΠΑΙΧΤΗ 2: 0", Screen());
        Click("Wrong1");
        Assert.Contains("ΠΑΙΧΤΗ 2 ΣΟΥ ΤΕΛΕΙΩΣΑΝ ΟΙ ΖΩΕΣ", Screen());
        Engine.Wait(3);
        Assert.Contains("Ο ΠΑΙΧΤΗΣ 1 EXEI\nLabel: 200\nLabel: Ο ΠΑΙΧΤΗΣ 2 EXEI\nLabel: 0\nLabel: Ο ΝΙΚΗΤΗΣ ΕΙΝΑΙ Ο ΠΑΙΧΤΗΣ 1 ΜΕ", Screen());

        Click("ΠΑΙΞΕ ΞΑΝΑ");
        Click("Wrong2");
        Engine.Wait(3);
        Assert.Contains("ΟΙ ΠΑΙΧΤΕΣ 1 KAI 2 ΗΡΘΑΝ ΙΣΟΠΑΛΙΑ", Screen());

        Click("ΠΑΙΞΕ ΞΑΝΑ");
        Engine.Wait(1);
        Click("Right");
        Engine.Wait(3);
        Click("Right");
        Engine.Wait(3);
        Click("Wrong1");
        Engine.Wait(3);
        Assert.Contains("Ο ΝΙΚΗΤΗΣ ΕΙΝΑΙ Ο ΠΑΙΧΤΗΣ 2 ΜΕ", Screen());
        Click("ΠΑΙΞΕ ΞΑΝΑ");
        Click("MENU");
        Click("ΠΑΙΞΕ");
        Click("1");
        Click("ΕΝΑΡΞΗ");
        Click("Wrong1");
        Engine.Wait(3);
        At("ΠΙΣΩ");
    }

    /// <summary>
    /// SPORT holds only two questions, but four rounds are played. The pattern accepts either
    /// question each time, so the game has to start over on the category once all its questions
    /// were asked. Four right answers give 800.
    /// </summary>
    [Fact]
    public void AChosenCategoryAsksOnlyItsQuestionsAndGoesOnWhenAllWereAsked()
    {
        Launch(TwoCategories);
        Click("ΠΑΙΞΕ");
        Click("ΕΝΑΡΞΗ");
        At("ART");
        Click("SPORT");
        for (int round = 0; round < 4; round++)
        {
            Assert.Matches("Label: S[12][?]", Screen());
            Click("Right");
            Engine.Wait(3);
        }
        Assert.Contains("SCORE  : 800", Screen());
    }

    /// <summary>
    /// The menu's lists are replaced before the first frame, so Awake and Start already see them.
    /// StartButtonTexs has no second entry, and the test expects the Greek start text to stay,
    /// while play and lives use the English entries.
    /// </summary>
    [Fact]
    public void ASecondLanguageTakesItsTextsAndBankUrlAndKeepsGreekWhereAListIsShorter()
    {
        Engine.Reset(prefs);
        PlayerPrefs.SetString("QuestionTxt", OneQuestion);
        Scenes.Game(OneQuestion, string.Empty, string.Empty);
        MainMenu menu = GameObject.Find("MainMenu").GetComponent<MainMenu>();
        menu.SelectedLanguage = 1;
        menu.LanuageURLS = new List<string> { Url("el.xml", OneQuestion), Url("en.xml", NoDeclaration) };
        menu.PlayButtonTexs = new List<string> { "ΠΑΙΞΕ", "PLAY" };
        menu.LivesTexs = new List<string> { "ΖΩΕΣ", "LIVES" };
        menu.StartButtonTexs = new List<string> { "ΕΝΑΡΞΗ" };
        Engine.Wait(1);

        Click("PLAY");
        At("LIVES");
        Click("ΕΝΑΡΞΗ");
        Assert.Contains("Capital of France?", Screen());
    }

    /// <summary>
    /// Answering hides the question, and relaunching on the same day shows no button. Storing
    /// yesterday's local date in Day, Month and Year makes the button appear again.
    /// </summary>
    [Fact]
    public void TheQuestionOfTheDayShowsOncePerDay()
    {
        Launch(OneQuestion);
        Click("ΕΡΩΤΗΣΗ ΤΗΣ ΗΜΕΡΑΣ");
        Assert.Contains("Label: Q?", Screen());
        At("Right");
        At("Wrong1");
        Click("Wrong2");
        Assert.DoesNotContain("Q?", Screen());

        Launch(OneQuestion);
        Assert.DoesNotContain("ΕΡΩΤΗΣΗ ΤΗΣ ΗΜΕΡΑΣ", Screen());

        DateTime yesterday = DateTime.Today.AddDays(-1);
        PlayerPrefs.SetInt("Day", yesterday.Day);
        PlayerPrefs.SetInt("Month", yesterday.Month);
        PlayerPrefs.SetInt("Year", yesterday.Year);
        Launch(OneQuestion);
        At("ΕΡΩΤΗΣΗ ΤΗΣ ΗΜΕΡΑΣ");
    }

    [Fact]
    public void OtherAppsAreListedWithoutThisOneAndOpenTheirLinks()
    {
        // The entry whose AppId equals Scenes.AppId must not be listed. The Application.OpenURL
        // stub prints the link to the console, so the test captures Console.Out to see which link
        // was opened.
        string apps = Url("apps.xml", Declaration + "<Apps><App Name=\"THIS\" Link=\"l1\" AppId=\"" + Scenes.AppId + "\" /><App Name=\"OTHER\" Link=\"https://example.com/other\" AppId=\"7\" /></Apps>");
        Launch(OneQuestion, string.Empty, apps);
        Assert.DoesNotContain("THIS", Screen());
        At("OTHER");
        TextWriter console = Console.Out;
        StringWriter opened = new StringWriter();
        Console.SetOut(opened);
        Click("ΛΗΨΗ");
        Console.SetOut(console);
        Assert.Contains("https://example.com/other", opened.ToString());

        Launch(OneQuestion, string.Empty, "file://" + Path.Combine(dir, "missing.xml"));
        At("NO INTERNET CONNECTION");
    }

    /// <summary>
    /// The editor stores Quenstions.xml in dir through Application.dataPath. A second editor scene
    /// then reads the file back, and a game pointed at it sees the saved questions. As in the first
    /// test, the first launch fetches the file and the second one uses it.
    /// </summary>
    [Fact]
    public void TheEditorAddsQuestionsAndCategoriesSavesAndTheGameLoadsTheSavedFile()
    {
        Engine.Reset(prefs);
        Scenes.Editor(dir);
        Engine.Frame();
        Type(0, "ART");
        Click("ADD CATEGORY");
        Type(0, "SPORT");
        Click("ADD CATEGORY");
        Click(">");
        At("SPORT");
        Type(1, "Who?");
        Type(2, "Right");
        Type(3, "Wrong1");
        Click("ADD QUESTION");
        At("Who?");
        Type(4, "Wrong2");
        Click("ADD QUESTION");
        Assert.DoesNotContain("Who?", Screen());
        Click("<");
        Type(1, "When?");
        Type(2, "Now");
        Type(3, "Then");
        Type(4, "Never");
        Click("ADD QUESTION");
        Click("SAVE");

        Engine.Reset(prefs);
        Scenes.Editor(dir);
        Engine.Frame();
        Click("SEE QUESTION");
        Assert.Contains("CATEGORY:SPORT\nLabel: E:Who?\nLabel: A1:Right\nLabel: A2:Wrong1\nLabel: A3:Wrong2", Screen());
        Type(0, "GAMES");
        Click("Save Changes");
        Assert.Contains("CATEGORY:GAMES", Screen());
        // Clicks the first control whose text is empty.
        Click(string.Empty);
        Click(">");
        Click(string.Empty);
        Assert.Contains("CATEGORY:ART\nLabel: E:Who?", Screen());

        string saved = "file://" + Path.Combine(dir, "Quenstions.xml");
        Launch(OneQuestion, saved);
        Launch(OneQuestion, saved);
        Assert.Equal("Who?", Bank().RetQuestion(0));
        Assert.Equal("SPORT", Bank().RetCategory(0));
    }
}
