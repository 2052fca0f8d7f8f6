// Does the engine's part for the quiz scripts: builds the game scene or the editor scene as the engine would load it,
// runs frames, shows the GUI of each frame as numbered text lines and takes typed clicks.
using System;
using System.IO;
using UnityEngine;

public static class Scenes
{
    public const int AppId = 1;

    public static string Folder
    {
        get { return AppContext.BaseDirectory; }
    }

    /// <summary>
    /// The game scene: the question bank, the menu, the question of the day and its button, the other apps.
    /// questionsUrl is the bank's language URL, or empty for none.
    /// </summary>
    public static void Game(string bank, string questionsUrl, string appsUrl)
    {
        ReadQuestions questions = new GameObject("_AllQuestions").AddComponent<ReadQuestions>();
        questions.doc = new TextAsset(bank);
        questions.URL = string.Empty;

        MainMenu menu = new GameObject("MainMenu").AddComponent<MainMenu>();
        menu.SelectedLanguage = 0;
        if (questionsUrl != string.Empty)
        {
            menu.LanuageURLS.Add(questionsUrl);
        }

        Daily daily = new GameObject("Daily").AddComponent<Daily>();
        new GameObject("DailyQuestionButton").AddComponent<DailyQuestionButton>().Daily = daily.gameObject;

        // Last, so that the app list, which comes a few frames after the rest, numbers its controls after theirs.
        MoreAppsScript apps = new GameObject("_MoreApps").AddComponent<MoreAppsScript>();
        apps.MoreAppUrl = appsUrl;
        apps.AppId = AppId;

        Engine.Levels[0] = () => Game(bank, questionsUrl, appsUrl);
    }

    /// <summary>
    /// The editor scene: Questions reads and writes Quenstions.xml in folder.
    /// </summary>
    public static void Editor(string folder)
    {
        Application.dataPath = Path.GetFullPath(folder);
        new GameObject("Questions").AddComponent<Questions>();
    }
}

/// <summary>
/// Stands for the game scene's button of the question of the day: shown while the Daily object is active.
/// </summary>
public class DailyQuestionButton : MonoBehaviour
{
    public GameObject Daily;

    void OnGUI()
    {
        if (Daily.activeSelf && GUILayout.Button("ΕΡΩΤΗΣΗ ΤΗΣ ΗΜΕΡΑΣ"))
        {
            Daily.SendMessage("ActivateWindow");
        }
    }
}

public static class Program
{
    public static void Main(string[] args)
    {
        string scene = args.Length > 0 ? args[0] : "game";
        string questionsUrl = Setting(args, "--questions", string.Empty);
        string appsUrl = Setting(args, "--apps", "file://" + Path.Combine(Scenes.Folder, "apps.xml"));
        string prefs = Setting(args, "--prefs", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "QuizPlayerPrefs"));
        string data = Setting(args, "--data", Directory.GetCurrentDirectory());

        Engine.Reset(Path.Combine(prefs, "PlayerPrefs.json"));
        if (scene == "editor")
        {
            Scenes.Editor(data);
        }
        else
        {
            Scenes.Game(File.ReadAllText(Path.Combine(Scenes.Folder, "Quenstions.xml")), questionsUrl, appsUrl);
        }

        Engine.Frame();
        while (true)
        {
            Console.WriteLine("----");
            for (int i = 0; i < Engine.Controls.Count; i++)
            {
                Console.WriteLine(i + " " + Engine.Controls[i]);
            }
            Console.Write("> ");
            string line = Console.ReadLine();
            if (line == null || line.Trim() == "quit")
            {
                return;
            }
            string[] words = line.Split(' ', 2);
            int control;
            if (words[0] == "wait" && words.Length == 2)
            {
                Engine.Wait(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
                continue;
            }
            if (int.TryParse(words[0], out control))
            {
                if (words.Length == 2)
                {
                    Engine.Type(control, words[1]);
                }
                else
                {
                    Engine.Click(control);
                }
            }
            Engine.Frame();
        }
    }

    private static string Setting(string[] args, string name, string fallback)
    {
        int at = Array.IndexOf(args, name);
        return at >= 0 && at + 1 < args.Length ? args[at + 1] : fallback;
    }
}
