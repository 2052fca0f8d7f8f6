/*
 * Runs a timed multiple-choice quiz for one or two players, drawing every screen with Unity's
 * immediate-mode GUI. OnGUI reads the flags EnableWindow, Options, Categories, Gameover,
 * CorrectAnswer and WrongAnswer to pick which window to draw: main menu, options, categories,
 * question, answer feedback or game over. Questions come from a ReadQuestions component on the
 * "_AllQuestions" object, and NextQuestion picks each one without repeats until the pool runs out.
 * A self-restarting TimeRemaining coroutine counts down each question, and the isCorrect and
 * isWrong coroutines pause on a feedback screen before moving on. Scores, lives and the turn index
 * live in shared fields that the start and play-again buttons rebuild.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainMenu : MonoBehaviour {

    public GUIStyle headerstyle;

    GameObject Apps;
    /// <summary>
    /// Ids already asked in the current pass through the pool; NextQuestion clears it once its
    /// count reaches the pool size, so questions repeat only after all have been shown.
    /// </summary>
    private List<int> QuestionsAnswered = new List<int>();

    /// <summary>
    /// Covers the whole 480x800 design area, so each window fills the screen once OnGUI applies its
    /// scaling matrix.
    /// </summary>
    private Rect windowRect = new Rect(0f, 0f, 480f, 800f);

    private ReadQuestions _AllQuestions;

    /// <summary>
    /// EnableWindow separates the menu side (main menu, options, categories) from the game side
    /// (questions, feedback, game over); the other flags choose within each side.
    /// </summary>
    private bool EnableWindow = false, Options = false, Gameover = false, Categories = false;
    /// <summary>
    /// Index into CurPoints and Lives of the player whose turn it is.
    /// </summary>
    private int PlayerPlaying;

    private Vector3 scale;

    public string Title;

    public GUIStyle Icon;
    public GUIStyle BestScorestyle;

    public int SelectedLanguage = 0;

    public GUISkin skinn;

    /// <summary>
    /// Index of the best score so far, set while GameOver scans the players.
    /// </summary>
    private int MaxPlayerId = 0;

    /// <summary>
    /// CorrectAnswer and WrongAnswer show the feedback windows during the 3-second pause;
    /// QuestionReady is false during that pause, so no answer buttons are drawn and a second answer
    /// can't be given.
    /// </summary>
    private bool CorrectAnswer = false, WrongAnswer = false, QuestionReady = false;

    private int Players = 1;

    /// <summary>
    /// One score per player, indexed like Lives and PlayerPlaying; rebuilt whenever a game starts
    /// or restarts.
    /// </summary>
    public List<int> CurPoints = new List<int>();
    private List<int> Lives = new List<int>();

    /// <summary>
    /// Selected cells of the player-count and lives grids in OptionsWin; they index PlayersStrings
    /// and LivesStrings.
    /// </summary>
    private int playerGridInt = 0,lifeGridInt=0;

    //Variables for Screen adjustment (checked on iPhone4S)
    private float originalWidth = 480f;  // design width for UI
    private float originalHeight = 800f;   // design height for UI
    /// <summary>
    /// Assigned to GUI.depth each frame to set the draw order of this GUI against other OnGUI
    /// scripts.
    /// </summary>
    public int depthstart = 1;

    /// <summary>
    /// Seconds left on the current question; also the score multiplier in isCorrect.
    /// </summary>
    private int SecsLeft = 20;

    public GUIStyle buttonstylequestion;

    /// <summary>
    /// Localized texts, one list per text and indexed by SelectedLanguage; Awake copies an entry
    /// over the default below only when the list has an entry at that index.
    /// </summary>
    public List<string> Titles = new List<string>();

    public List<string> LanuageURLS = new List<string>();
    public List<string> PlayButtonTexs = new List<string>();
    public List<string> StartButtonTexs = new List<string>();
    public List<string> PlayAgainButtonTexs = new List<string>();
    public List<string> BackButtonTexs = new List<string>();
    public List<string> PlayerTexs = new List<string>();
    public List<string> ThePlayerTexs = new List<string>();
    public List<string> PlayersTexs = new List<string>();
    public List<string> HasTexs = new List<string>();
    public List<string> AndTexs = new List<string>();
    public List<string> NewHighScore1s = new List<string>();
    public List<string> NewHighScore2s = new List<string>();
    public List<string> LessScore1s = new List<string>();
    public List<string> LessScore2s = new List<string>();
    public List<string> WinnerTexs1 = new List<string>();
    public List<string> WinnerTexs2 = new List<string>();
    public List<string> DrawTexs1 = new List<string>();
    public List<string> DrawTexs2 = new List<string>();
    public List<string> LivesTexs = new List<string>();
    public List<string> TimeTexs = new List<string>();
    public List<string> CorrectAnswerTexs = new List<string>();
    public List<string> WrongAnswerTexs = new List<string>();
    public List<string> GetReadyTexs1 = new List<string>();
    public List<string> GetReadyTexs2 = new List<string>();
    public List<string> LoseTexs = new List<string>();

    /// <summary>
    /// Default texts, used whenever the matching localized list has no entry for SelectedLanguage.
    /// </summary>
    string PlayButtonTex = "ΠΑΙΞΕ";
    string StartButtonTex = "ΕΝΑΡΞΗ";
    string PlayAgainButtonTex = "ΠΑΙΞΕ ΞΑΝΑ";
    string BackButtonTex = "ΠΙΣΩ";
    string PlayerTex = "ΠΑΙΧΤΗ";
    string ThePlayerTex = "Ο ΠΑΙΧΤΗΣ";
    string PlayersTex = "ΠΑΙΧΤEΣ";
    string HasTex = "EXEI";
    string AndTex = "KAI";
    string NewHighScore1 = "ΤΟ ΝΕΟ ΣΟΥ HIGH SCORE ΕΙΝΑΙ";
    string NewHighScore2 = "ΑΠΟ";
    string LessScore1 = "ΤΟ SCORE ΣΟΥ ΕΙΝΑΙ";
    string LessScore2 = "ΛΙΓΟΤΕΡΟ ΑΠΟ ΤΟ HIGH SCORE ΣΟΥ ΠΟΥ ΗΤΑΝ";
    string WinnerTex1 = "Ο ΝΙΚΗΤΗΣ ΕΙΝΑΙ Ο ΠΑΙΧΤΗΣ";
    string WinnerTex2 = "ΜΕ";
    string DrawTex1 = "ΟΙ ΠΑΙΧΤΕΣ";
    string DrawTex2 = "ΗΡΘΑΝ ΙΣΟΠΑΛΙΑ";
    string LivesTex = "ΖΩΕΣ";
    string TimeTex = "ΧΡΟΝΟΣ";
    string CorrectAnswerTex = "ΑΠΑΝΤΗΣΕΣ ΣΩΣΤΑ";
    string WrongAnswerTex = "ΑΠΑΝΤΗΣΕΣ ΛΑΘΟΣ";
    string GetReadyTex1 = "ΠΑΙΧΤΗ";
    string GetReadyTex2 = "ΕΤΟΙΜΑΣΟΥ ΝΑ ΠΑΙΞΕΙΣ";
    string LoseTex = "ΣΟΥ ΤΕΛΕΙΩΣΑΝ ΟΙ ΖΩΕΣ";

    /// <summary>
    /// -1 means questions are drawn from the whole pool; otherwise the category index chosen in
    /// CategoriesWindow. It is kept for later games, because only a category button changes it.
    /// </summary>
    private int SelectedCategory = -1;

    /// <summary>
    /// Id of the question now shown, or -1 after GameOver clears it.
    /// </summary>
    private int QuestionId = -1;
    private string Question = string.Empty;
    private List<string> Answers = new List<string>();

    /// <summary>
    /// Runs parallel to Answers and holds each answer's position before the shuffle; id 0 marks the
    /// answer Questions treats as correct.
    /// </summary>
    private List<int> AnswersId = new List<int>();

    /// <summary>
    /// Player numbers, 1-based, that share the top score, filled by GameOver and read by
    /// GameOverWin.
    /// </summary>
    private List<int> Winners = new List<int>();

    /// <summary>
    /// Choices for the player-count grid; the chosen text is parsed as the number of players.
    /// </summary>
    public string[] PlayersStrings = { "1", "2" };

    /// <summary>
    /// Choices for the lives grid; the chosen text is parsed as each player's starting lives.
    /// </summary>
    public string[] LivesStrings = { "1", "2", "3" };

    void Start()
    {
        // Looked up here, while Awake sends messages to "_AllQuestions" with a separate Find,
        // because Awake runs before Start.
        Apps = GameObject.Find("_MoreApps");
        _AllQuestions = GameObject.Find("_AllQuestions").GetComponent<ReadQuestions>();
    }

    void Awake()
    {
        // Tells the question source where to load from, then swaps default texts for the selected
        // language's. A negative SelectedLanguage skips localization and only sends Load.
        if (SelectedLanguage >= 0)
        {
            // With language URLs configured, AssignUrl gets the URL at SelectedLanguage; with
            // none, the source is asked to Load.
            if (LanuageURLS.Count > 0)
            {
                GameObject.Find("_AllQuestions").SendMessage("AssignUrl", LanuageURLS[SelectedLanguage]);
            }
            else
            {
                GameObject.Find("_AllQuestions").SendMessage("Load");
            }

            if (Titles.Count > 0 && SelectedLanguage < Titles.Count)
            {
                Title = Titles[SelectedLanguage];
            }

            if (PlayButtonTexs.Count > 0 && SelectedLanguage < PlayButtonTexs.Count)
            {
                PlayButtonTex = PlayButtonTexs[SelectedLanguage];
            }

            if (StartButtonTexs.Count > 0 && SelectedLanguage < StartButtonTexs.Count)
            {
                StartButtonTex = StartButtonTexs[SelectedLanguage];
            }

            if (PlayAgainButtonTexs.Count > 0 && SelectedLanguage < PlayAgainButtonTexs.Count)
            {
                PlayAgainButtonTex = PlayAgainButtonTexs[SelectedLanguage];
            }

            if (BackButtonTexs.Count > 0 && SelectedLanguage < BackButtonTexs.Count)
            {
                BackButtonTex = BackButtonTexs[SelectedLanguage];
            }

            if (PlayerTexs.Count > 0 && SelectedLanguage < PlayerTexs.Count)
            {
                PlayerTex = PlayerTexs[SelectedLanguage];
            }
            if (ThePlayerTexs.Count > 0 && SelectedLanguage < ThePlayerTexs.Count)
            {
                ThePlayerTex = ThePlayerTexs[SelectedLanguage];
            }

            if (PlayersTexs.Count > 0 && SelectedLanguage < PlayersTexs.Count)
            {
                PlayersTex = PlayersTexs[SelectedLanguage];
            }

            if (HasTexs.Count > 0 && SelectedLanguage < HasTexs.Count)
            {
                HasTex = HasTexs[SelectedLanguage];
            }

            if (AndTexs.Count > 0 && SelectedLanguage < AndTexs.Count)
            {
                AndTex = AndTexs[SelectedLanguage];
            }

            // Texts shown as two halves around a number are swapped only together, so a language
            // never mixes with the defaults inside one sentence.
            if (NewHighScore1s.Count > 0 && NewHighScore2s.Count > 0 && SelectedLanguage < NewHighScore1s.Count && SelectedLanguage < NewHighScore2s.Count)
            {
                NewHighScore1 = NewHighScore1s[SelectedLanguage];
                NewHighScore2 = NewHighScore2s[SelectedLanguage];
            }

            if (LessScore1s.Count > 0 && LessScore2s.Count > 0 && SelectedLanguage < LessScore1s.Count && SelectedLanguage < LessScore2s.Count)
            {
                LessScore1 = LessScore1s[SelectedLanguage];
                LessScore2 = LessScore2s[SelectedLanguage];
            }

            if (WinnerTexs1.Count > 0 && WinnerTexs2.Count > 0 && SelectedLanguage < WinnerTexs1.Count && SelectedLanguage < WinnerTexs2.Count)
            {
                WinnerTex1 = WinnerTexs1[SelectedLanguage];
                WinnerTex2 = WinnerTexs2[SelectedLanguage];
            }

            if (DrawTexs1.Count > 0 && DrawTexs2.Count > 0 && SelectedLanguage < DrawTexs1.Count && SelectedLanguage < DrawTexs2.Count)
            {
                DrawTex1 = DrawTexs1[SelectedLanguage];
                DrawTex2 = DrawTexs2[SelectedLanguage];
            }

            if (LivesTexs.Count > 0 && SelectedLanguage < LivesTexs.Count)
            {
                LivesTex = LivesTexs[SelectedLanguage];
            }

            if (TimeTexs.Count > 0 && SelectedLanguage < TimeTexs.Count)
            {
                TimeTex = TimeTexs[SelectedLanguage];
            }

            if (CorrectAnswerTexs.Count > 0 && SelectedLanguage < CorrectAnswerTexs.Count)
            {
                CorrectAnswerTex = CorrectAnswerTexs[SelectedLanguage];
            }

            if (WrongAnswerTexs.Count > 0 && SelectedLanguage < WrongAnswerTexs.Count)
            {
                WrongAnswerTex = WrongAnswerTexs[SelectedLanguage];
            }

            if (GetReadyTexs1.Count > 0 && SelectedLanguage < GetReadyTexs1.Count)
            {
                GetReadyTex1 = GetReadyTexs1[SelectedLanguage];
            }

            if (GetReadyTexs2.Count > 0 && SelectedLanguage < GetReadyTexs2.Count)
            {
                GetReadyTex2 = GetReadyTexs2[SelectedLanguage];
            }

            if (LoseTexs.Count > 0 && SelectedLanguage < LoseTexs.Count)
            {
                LoseTex = LoseTexs[SelectedLanguage];
            }
        }
        else
        {
            GameObject.Find("_AllQuestions").SendMessage("Load");
        }
    }

    void OnGUI()
    {
		// Scales the 480x800 design coordinates to the real screen; for example, a 1080x1920
		// screen gives rx = 2.25 and ry = 2.4, so every fixed Rect and layout width below
		// stretches to match.
		float rx = Screen.width / originalWidth;			
		float ry = Screen.height / originalHeight;		
        GUI.matrix = Matrix4x4.TRS(new Vector3(0, 0, 0), Quaternion.identity, new Vector3(rx, ry, 1));
        GUI.depth = depthstart;

        GUI.skin = skinn;

        // Every window uses id 1, and only one flag combination draws at a time, so the screens
        // replace each other in place.
        if (!EnableWindow)
        {
            if (!Options)
            {
                GUI.skin = skinn;
                if (Categories)
                {
                    GUI.Window(1, windowRect, CategoriesWindow, string.Empty);
                }
                else
                {

                    // The "_MoreApps" object is shown only on the main menu and hidden once Play
                    // is pressed.
                    if (Apps != null) { Apps.SetActive(true); }
                    GUILayout.Space(10f);
                    GUILayout.BeginHorizontal();
                    GUILayout.Space(50);

                    GUILayout.Label(string.Empty, Icon);
                    GUILayout.EndHorizontal();

                    GUILayout.FlexibleSpace();
                    GUILayout.Space(25f);
                    GUILayout.BeginHorizontal();
                    if (GUILayout.Button(PlayButtonTex, GUILayout.Width(440), GUILayout.Height(50)))
                    {
                        Options = true;
                        if (Apps != null) { Apps.SetActive(false); }
                    }
                    GUILayout.EndHorizontal();
                    GUILayout.Space(10);
                    GUILayout.Label("___________________________________________", headerstyle);
                }
            }
            else
            {
                GUI.Window(1, windowRect, OptionsWin, string.Empty);
            }
        }
        else
        {
            if (Gameover)
            {
                GUI.Window(1, windowRect, GameOverWin, string.Empty);
            }
            else
            {
                // CorrectAnswer and WrongAnswer are never both set, so at most one feedback window
                // draws; the question window draws only when neither is set.
                if (CorrectAnswer)
                {
                    GUI.Window(1, windowRect, GaveCorrectAnswer, string.Empty);
                }
                if (WrongAnswer)
                {
                    GUI.Window(1, windowRect, GaveWrongAnswer, string.Empty);
                }
                if (!CorrectAnswer && !WrongAnswer)
                {
                    GUI.Window(1, windowRect, Questions, string.Empty);
                }
            }
        }
    }

    private Vector2 scrollInfo = Vector2.zero;
    // Make the contents of the window
    void CategoriesWindow(int windowid)
    {

        // Lists one button per category from ReadQuestions; pressing one fixes the category and
        // starts the game and its timer at once.
        scrollInfo = GUILayout.BeginScrollView(scrollInfo, string.Empty, string.Empty);
        for (int i = 0; i < _AllQuestions.CattegoryAmmount(); i++)
        {
            if (GUILayout.Button(_AllQuestions.RetCategory(i)))
            {
                SelectedCategory = i;
                Debug.Log(SelectedCategory);
                NextQuestion();
                // The timer is started by name so that StopCoroutine("TimeRemaining") elsewhere
                // can stop it.
                SecsLeft = 20;
                StartCoroutine("TimeRemaining");
                EnableWindow = true;
                Categories = false;
            }
        }
        GUILayout.EndScrollView();
        GUILayout.Space(20);

        GUILayout.FlexibleSpace();
        GUILayout.Space(20);
        // OPTIONS goes back to the options window; MENU clears every menu flag and returns to the
        // main menu.
        if (GUILayout.Button("OPTIONS"))
        {
            Options = true;
            Categories = false;
        }
        if (GUILayout.Button("MENU"))
        {
            Categories = false;
            EnableWindow = false;
            Options = false;
        }
        GUILayout.FlexibleSpace();
        GUILayout.Space(20);
    }

    /// <summary>
    /// Stops the timer, clears the current question and works out the winners before showing the
    /// game-over window.
    /// </summary>
    void GameOver()
    {
        StopCoroutine("TimeRemaining");
        Question = string.Empty;
        Answers = new List<string>();
        QuestionId = -1;
        MaxPlayerId = 0;

        // Keeps every player holding the top score so far. Example with scores [30, 50]: i=0 ties
        // itself, so Winners is [1]; i=1 beats 30, so Winners is reset to [2] and MaxPlayerId
        // becomes 1. With [40, 40] the result is [1, 2], which GameOverWin shows as a draw.
        for (int i = 0; i < Players; i++)
        {
            if (CurPoints[i] > CurPoints[MaxPlayerId])
            {
                Winners = new List<int>();
                Winners.Add(i + 1);
                MaxPlayerId = i;
            }
            else if (CurPoints[i] == CurPoints[MaxPlayerId] && !Winners.Contains(i + 1))
            {
                Winners.Add(i + 1);
            }
        }
        Gameover = true;
    }

    /// <summary>
    /// Ticks once a second by restarting itself under its name, so a single
    /// StopCoroutine("TimeRemaining") ends the whole chain. At zero the player loses a life and
    /// either gets a new 20-second question or the game ends.
    /// </summary>
    IEnumerator TimeRemaining()
    {

        yield return new WaitForSeconds(1f);
        SecsLeft--;
        if (SecsLeft > 0)
        {
            StartCoroutine("TimeRemaining");
        }
        else
        {
            Lives[PlayerPlaying]--;
            if (Lives[PlayerPlaying] > 0)
            {
                NextQuestion();
                SecsLeft = 20;
                StartCoroutine("TimeRemaining");
            }
            else {
                GameOver();
            }
        }

    }

    /// <summary>
    /// Shows the correct-answer window for 3 seconds, then awards points and moves on. The timer is
    /// stopped first, so SecsLeft stays at the moment of answering: answering with 14 seconds left
    /// gives 140 points.
    /// </summary>
    IEnumerator isCorrect()
    {
        QuestionReady = false;
        CorrectAnswer = true;

        StopCoroutine("TimeRemaining");
        yield return new WaitForSeconds(3f);
        CurPoints[PlayerPlaying] += SecsLeft * 10;
        NextQuestion(); SecsLeft = 20;
        StartCoroutine("TimeRemaining");
        CorrectAnswer = false;
    }

    /// <summary>
    /// Takes a life at once, so GaveWrongAnswer can tell during the pause whether the player is
    /// out. After 3 seconds it moves to the next question, or ends the game at zero lives.
    /// </summary>
    IEnumerator isWrong()
    {
        QuestionReady = false;
        WrongAnswer = true;
        Lives[PlayerPlaying]--;
        StopCoroutine("TimeRemaining");
        yield return new WaitForSeconds(3f);
        if (Lives[PlayerPlaying] > 0)
        {
            WrongAnswer = false;
            NextQuestion(); SecsLeft = 20;
            StartCoroutine("TimeRemaining");
        }
        else {
            WrongAnswer = false;
            GameOver();
        }
    }

    /// <summary>
    /// Picks a random question not yet in QuestionsAnswered, hands the turn to the next player and
    /// shuffles the answers. In category mode the random index within the category is turned into a
    /// question id by RetQuestionByCatId.
    /// </summary>
    private void NextQuestion()
    {

        int RandomNumber;
        if (SelectedCategory == -1)
        {
            RandomNumber = Random.Range(0, _AllQuestions.QuestionAmmount());
        }
        else {
            int Temp = Random.Range(0, _AllQuestions.QuestionCatAmmount(SelectedCategory));
            RandomNumber = _AllQuestions.RetQuestionByCatId(SelectedCategory, Temp);
        }
        // While unused questions remain, a repeat draw just calls itself to try again. Once the
        // answered count reaches the pool size, the list is cleared and the draw restarts.
        if (QuestionsAnswered.Count < (SelectedCategory == -1 ? _AllQuestions.QuestionAmmount() : _AllQuestions.QuestionCatAmmount(SelectedCategory)))
        {
            if (QuestionsAnswered.Contains(RandomNumber))
            {
                NextQuestion();
            }
            else
            {
                // The turn rotates only when a fresh question is taken. Starting a game with
                // PlayerPlaying = Players puts the first turn on player 0: with 2 players, 2
                // becomes 3, which is past the last index and wraps to 0; with 1 player, 1 is past
                // index 0 and resets to 0.
                if (Players > 1) { PlayerPlaying++; }
                if (PlayerPlaying > CurPoints.Count - 1) { PlayerPlaying = 0; }
                QuestionsAnswered.Add(RandomNumber);
                QuestionId = RandomNumber;

                Question = _AllQuestions.RetQuestion(QuestionId);
                Answers = _AllQuestions.RetAnswers(QuestionId);
                // Ids start as 0, 1 and 2 in the order RetAnswers returns the answers. Each swap
                // moves an answer and its id together, so id 0 keeps marking the correct answer
                // wherever it ends up.
                AnswersId = new List<int>() { 0, 1, 2 };
                for (int i = 0; i < Answers.Count; i++)
                {
                    int random1 = Random.Range(0, Answers.Count);

                    string tmp = Answers[i];
                    int tmpId = AnswersId[i];

                    Answers[i] = Answers[random1];
                    AnswersId[i] = AnswersId[random1];

                    Answers[random1] = tmp;
                    AnswersId[random1] = tmpId;
                }

                QuestionReady = true;
            }
        }
        else
        {
            QuestionsAnswered = new List<int>();
            NextQuestion();
        }
    }

    /// <summary>
    /// Shown during the 3-second pause in isCorrect. With two players it names who goes next, using
    /// the same wrap that NextQuestion will apply.
    /// </summary>
    void GaveCorrectAnswer(int windowid)
    {
        {
            GUI.Label(new Rect(0f, 400f, 480f, 50f), CorrectAnswerTex);
            if (Players > 1)
            {
                int NextPlayer = PlayerPlaying;
                NextPlayer++;
                if (NextPlayer > CurPoints.Count - 1) { NextPlayer = 0; }
                GUI.Label(new Rect(0f, 480f, 480f, 50f), GetReadyTex1 + " " + (NextPlayer + 1) + " " + GetReadyTex2);
            }
        }
    }

    void GaveWrongAnswer(int windowid)
    {
        {
            GUI.Label(new Rect(0f, 400f, 480f, 50f), WrongAnswerTex);
            if (Players > 1)
            {
                int NextPlayer = PlayerPlaying;
                NextPlayer++;
                if (NextPlayer > CurPoints.Count - 1) { NextPlayer = 0; }
                // isWrong has already taken the life, so zero here means this player is out: the
                // loss text is shown instead of the next player's turn.
                if (Lives[PlayerPlaying] > 0)
                {
                    GUI.Label(new Rect(0f, 480f, 480f, 50f), GetReadyTex1 + " " + (NextPlayer + 1) + " " + GetReadyTex2);
                }
                else {
                    GUI.Label(new Rect(0f, 480f, 480f, 50f), GetReadyTex1 + " " + (PlayerPlaying + 1) + " " + LoseTex);
                }
            }
        }
    }

    // Make the contents of the window
    void OptionsWin(int windowid)
    {

        GUILayout.Space(10f);
        // PlayerPrefs.GetInt returns 0 when no high score has been saved yet.
        GUILayout.Label("BEST SCORE : " + PlayerPrefs.GetInt("HighScore"), BestScorestyle);
        GUILayout.Space(10f);
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        GUILayout.Label(PlayersTex, GUILayout.Width(150), GUILayout.Height(30));
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        playerGridInt = GUILayout.SelectionGrid(playerGridInt, PlayersStrings, 2, GUILayout.Height(150));
        GUILayout.Space(10);

        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        GUILayout.Label(LivesTex, GUILayout.Width(150), GUILayout.Height(30));
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();

        lifeGridInt = GUILayout.SelectionGrid(lifeGridInt, LivesStrings, 3, GUILayout.Height(150));
        GUILayout.EndHorizontal();

        GUILayout.Space(10);

        // The start button is disabled while the question source has no questions. GUI.enabled is
        // set back to true after the button so MENU still works.
        if (_AllQuestions.QuestionAmmount() == 0)
        {
            GUI.enabled = false;
        }
        else
        {
            GUI.enabled = true;
        }

        if (GUILayout.Button(StartButtonTex))
        {

            CorrectAnswer = false;
            WrongAnswer = false;
            // Builds fresh score and life lists sized to the chosen player count, each player
            // starting with the selected number of lives.
            CurPoints = new List<int>();

            Lives = new List<int>();

            Players = int.Parse(PlayersStrings[playerGridInt]);

            for (int i = 0; i < Players; i++)
            {
                CurPoints.Add(0);
                Lives.Add(int.Parse(LivesStrings[lifeGridInt]));
            }

            // Setting PlayerPlaying to Players makes NextQuestion's rotation land on player 0.
            PlayerPlaying = Players;
            QuestionsAnswered = new List<int>();
            // When categories exist, play waits for a choice in CategoriesWindow; otherwise the
            // first question and the timer start here.
            if (_AllQuestions.CattegoryAmmount() > 0)
            {
                Categories = true;
            }
            else
            {
                NextQuestion();
                SecsLeft = 20;
                StartCoroutine("TimeRemaining");
                EnableWindow = true;
            }
            Options = false;
        }
        GUI.enabled = true;
        GUILayout.Space(20);
        GUILayout.FlexibleSpace();
        if (GUILayout.Button("MENU"))
        {
            EnableWindow = false;
            Options = false;
        }
        GUILayout.FlexibleSpace();
        GUILayout.Space(20);
    }

    // Make the contents of the window
    void GameOverWin(int windowid)
    {

        // One player: compares the score with the saved high score. The high score is written only
        // when Play Again or Back is pressed, so the comparison shown still uses the old value.
        if (Players == 1)
        {
            if (CurPoints[0] > PlayerPrefs.GetInt("HighScore"))
            {
                GUILayout.Label(NewHighScore1 + " " + CurPoints[0].ToString() + " " + NewHighScore2 + " " + PlayerPrefs.GetInt("HighScore").ToString());
            }
            else
            {
                GUILayout.Label(LessScore1);
                GUILayout.Space(20);
                GUILayout.Label(CurPoints[0].ToString(), BestScorestyle);
                GUILayout.Space(30);
                GUILayout.Label(" " + LessScore2 + " ");
                GUILayout.Space(20);
                GUILayout.Label(PlayerPrefs.GetInt("HighScore").ToString(), BestScorestyle);
                GUILayout.Space(100);
            }

            GUILayout.BeginHorizontal();
            if (GUILayout.Button(PlayAgainButtonTex))
            {
                if (CurPoints[0] > PlayerPrefs.GetInt("HighScore"))
                {
                    PlayerPrefs.SetInt("HighScore", CurPoints[0]);
                }
                // Restarts a one-player game with the same lives setting and category.
                // PlayerPlaying needs no reset, because with one player NextQuestion keeps it at
                // 0.
                CurPoints = new List<int>();

                Lives = new List<int>();

                CurPoints.Add(0);
                Lives.Add(int.Parse(LivesStrings[lifeGridInt]));

                Gameover = false;
                QuestionsAnswered = new List<int>();
                NextQuestion();
                SecsLeft = 20;
                StartCoroutine("TimeRemaining");
                Winners = new List<int>();
            }
            if (GUILayout.Button(BackButtonTex))
            {
                if (CurPoints[0] > PlayerPrefs.GetInt("HighScore"))
                {
                    PlayerPrefs.SetInt("HighScore", CurPoints[0]);
                }
                // Reloads the first scene in the build, which rebuilds this menu from its starting
                // state.
                Application.LoadLevel(0);
            }
            GUILayout.EndHorizontal();
        }
        else
        {

            // Several players: lists each player's score, then the winner, or the tied players
            // when GameOver found more than one.
            for (int i = 0; i < Players; i++)
            {
                GUILayout.Label(ThePlayerTex + " " + (i + 1) + " " + HasTex);
                GUILayout.Space(20);
                GUILayout.Label(CurPoints[i].ToString(), BestScorestyle);
                GUILayout.Space(20);
            }

            if (Winners.Count == 1)
            {
                GUILayout.Label(WinnerTex1 + " " + Winners[0] + " " + WinnerTex2);
                GUILayout.Space(20);
                GUILayout.Label(CurPoints[Winners[0] - 1].ToString(), BestScorestyle);
            }
            else
            {
                string Text = DrawTex1 + " ";
                // Joins tied player numbers with commas and AndTex before the last: [1, 2] gives
                // "1 AND 2", and [1, 2, 3] gives "1,2 AND 3" (with AndTex as the connecting word).
                for (int i = 0; i < Winners.Count; i++)
                {
                    if (i < Winners.Count - 2)
                    {
                        Text += Winners[i] + ",";
                    }
                    else if (i == Winners.Count - 2)
                    {
                        Text += Winners[i] + " " + AndTex + " " + Winners[i + 1];
                    }
                }
                Text += " " + DrawTex2;
                GUILayout.Label(Text);
            }
            GUILayout.BeginHorizontal();
            if (GUILayout.Button(PlayAgainButtonTex))
            {
                QuestionsAnswered = new List<int>();
                CurPoints = new List<int>();
                Lives = new List<int>();

                for (int i = 0; i < Players; i++)
                {
                    CurPoints.Add(0);
                    Lives.Add(int.Parse(LivesStrings[lifeGridInt]));
                }

                Winners = new List<int>();
                // As in OptionsWin, this makes the first turn of the new game go to player 0.
                PlayerPlaying = Players;
                NextQuestion();
                SecsLeft = 20;
                StartCoroutine("TimeRemaining");
                Gameover = false;
            }
            if (GUILayout.Button(BackButtonTex))
            {
                Application.LoadLevel(0);
            }
            GUILayout.EndHorizontal();
        }

    }

    void Questions(int windowid)
    {

        GUILayout.BeginHorizontal();
        if (Players > 1)
        {
            // The multiplayer header names the player whose turn it is; both headers show score,
            // lives and seconds left for the current question.
            GUILayout.Label("SCORE " + PlayerTex + " " + (PlayerPlaying + 1).ToString() + ": " + CurPoints[PlayerPlaying].ToString() + " " + LivesTex + " : " + Lives[PlayerPlaying].ToString() + " " + TimeTex + " : " + SecsLeft.ToString());
        }
        else
        {
            GUILayout.Label("SCORE  : " + CurPoints[0].ToString() + " " + LivesTex + " : " + Lives[PlayerPlaying].ToString() + " " + TimeTex + " : " + SecsLeft.ToString());
        }
        GUILayout.Space(10);
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        GUILayout.Space(10);
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        GUILayout.Space(30);
        // Answer buttons are drawn only while QuestionReady is true, which isCorrect and isWrong
        // clear at once. An answer is correct when its shuffled id is 0.
        if (QuestionReady)
        {
            GUILayout.Label(Question, GUILayout.Height(100));
            GUILayout.Space(10);
            for (int i = 0; i < Answers.Count; i++)
            {
                if (GUILayout.Button(Answers[i], buttonstylequestion, GUILayout.Height(50)))
                {
                    if (AnswersId[i] == 0)
                    {
                        StartCoroutine(isCorrect());
                    }
                    else
                    {
                        StartCoroutine(isWrong());
                    }
                }
            }
        }

        GUILayout.FlexibleSpace();
        // Leaving mid-game stops the timer and returns to the main menu; scores and lives stay
        // until the next start rebuilds them.
        if (GUILayout.Button("MENU", GUILayout.Height(50)))
        {
            StopCoroutine("TimeRemaining");
            EnableWindow = false;
            Options = false;
        }
        GUILayout.FlexibleSpace();
    }
}
