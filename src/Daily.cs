/*
 * Shows one question per calendar day in a full-screen IMGUI window, and keeps the chosen question
 * across sessions through PlayerPrefs. Awake records today's date and calls CheckDate, which
 * clears the stored question id when the saved day, month or year differs, and otherwise
 * deactivates this object. ActivateWindow draws a random id when it has been cleared, stamps the
 * date, loads that question and shuffles its answers. It then turns on the window that OnGUI draws
 * through DailyQuestion.
 */
using System;
using UnityEngine;

public class Daily :MonoBehaviour {

    private GameObject DailyButton;
    private ReadQuestions _AllQuestions;
    private bool EnableWindow;

    public int TodayDay = DateTime.Today.Day;       //Uppdateras
    public int TodayMonth = DateTime.Today.Month; //Uppdateras
    public int TodayYear = DateTime.Today.Year;  //Uppdateras	
    string Question = string.Empty;
    System.Collections.Generic.List<string> Answers = new System.Collections.Generic.List<string>();
    /// <summary>
    /// Holds each answer's position in the list returned by RetAnswers, and is kept aligned with
    /// Answers through the shuffle.
    /// </summary>
    System.Collections.Generic.List<int> AnswersId = new System.Collections.Generic.List<int>();

    Rect windowRect;

    private void Awake()
    {
        DailyButton = GameObject.Find("DailyQuestionButton");

        TodayDay = DateTime.Today.Day;
        TodayMonth = DateTime.Today.Month;
        TodayYear = DateTime.Today.Year;
        CheckDate();

        _AllQuestions = GameObject.Find("_AllQuestions").GetComponent<ReadQuestions>();
        windowRect = new Rect(0, 0, Screen.width, Screen.height);
    }


    /// <summary>
    /// Checkar om det är ny dag, och om det är ny dag sätter den QuestionId till -1
    /// </summary>
    private void CheckDate()
    {
        // A difference in any one of the three parts counts as a new day. GetInt returns 0 for a
        // missing key, so on a first run the day never matches and the id is reset.
        if (TodayDay != PlayerPrefs.GetInt("Day"))
        {
            PlayerPrefs.SetInt("QuestionId", -1);
        }
        else if (TodayMonth != PlayerPrefs.GetInt("Month"))
        {
            PlayerPrefs.SetInt("QuestionId", -1);
        }
        else if (TodayYear != PlayerPrefs.GetInt("Year"))
        {
            PlayerPrefs.SetInt("QuestionId", -1);
        }
        else
        {
            // The stored date matches today, so the day's question is already settled and this
            // object is turned off.
            gameObject.SetActive(false);
        }
    }

    private void AssignDate()
    {
        PlayerPrefs.SetInt("Day", TodayDay);
        PlayerPrefs.SetInt("Month", TodayMonth);
        PlayerPrefs.SetInt("Year", TodayYear);
    }

    private void ActivateWindow()
    {
        if (_AllQuestions.QuestionAmmount() > 0)
        {
            if (PlayerPrefs.GetInt("QuestionId") == -1)       //Om det är nytt QuestionId, Slumpa Id
            {
                // Range with int arguments excludes the maximum, so with 4 questions the id is 0
                // to 3.
                PlayerPrefs.SetInt("QuestionId", UnityEngine.Random.Range(0, _AllQuestions.QuestionAmmount()));
                AssignDate();
            }
            Question = _AllQuestions.RetQuestion(PlayerPrefs.GetInt("QuestionId"));
            Answers = _AllQuestions.RetAnswers(PlayerPrefs.GetInt("QuestionId"));
            AnswersId = new System.Collections.Generic.List<int> { 0, 1, 2 };

            // Each position swaps with a random one, moving the answer and its id together so
            // AnswersId still shows which original answer is displayed.
            for (int x = 0; x < Answers.Count; x++)
            {
                int y = UnityEngine.Random.Range(0, Answers.Count);
                string temp = Answers[x];
                int temp2 = AnswersId[x];
                Answers[x] = Answers[y];
                AnswersId[x] = AnswersId[y];
                Answers[y] = temp;
                AnswersId[y] = temp2;
            }
            EnableWindow = true;
            DailyButton.SetActive(false);
        }
    }

    private void OnGUI()
    {
        if (EnableWindow)
        {
            GUI.Window(1, windowRect, DailyQuestion, string.Empty);
        }
    }
    
    void DailyQuestion(int windowid)
    {
        // Nothing is drawn while the id is still -1.
        if (PlayerPrefs.GetInt("QuestionId") > -1)
        {
            GUILayout.Label(Question, GUILayout.Height(50));
            for (int i = 0; i < Answers.Count; i++)
            {
                if (GUILayout.Button(Answers[i], GUILayout.Height(50)))
                {
                    if (AnswersId[i] == 0)
                    {
                        EnableWindow = false;
                    }
                    else
                    {
                        EnableWindow = false;
                    }
                }
            }
        }
    }
}
