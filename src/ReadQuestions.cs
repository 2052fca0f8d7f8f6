/*
 * Loads quiz questions, answers and categories from XML. It picks one text from three sources: a
 * download from URL, a copy cached in PlayerPrefs under "QuestionTxt", or the bundled doc asset.
 * Load or AssignUrl starts ChooseLoading, which waits up to about 8 seconds for the download.
 * ChooseLoading then hands one text to LoadQuestionsAndAnswers, which caches it, parses it and
 * appends to the lists that the public getters read by index.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class ReadQuestions : MonoBehaviour
{
    public string URL;
    public TextAsset doc;

    /// <summary>
    /// Each inner list holds three entries: index 0 comes from the CorrectAnswer attribute, and
    /// indexes 1 and 2 come from Answer1 and Answer2.
    /// </summary>
    private readonly List<List<string>> _Answers = new List<List<string>>();

    private readonly List<string> _Questions = new List<string>();
    private readonly List<string> _QuestionsCat = new List<string>();
    /// <summary>
    /// Entry i holds the indexes into _Questions of questions whose category is _QuestionsCat[i].
    /// </summary>
    private readonly List<List<int>> _QuestionsByCat = new List<List<int>>();

    private void AssignUrl(string newUrl)
    {
        URL = newUrl;
        StartCoroutine(ChooseLoading());
    }

    private void Load()
    {
        StartCoroutine(ChooseLoading());
    }

    private System.Collections.IEnumerator ChooseLoading()
    {
        var www = new WWW(URL);
        var WaitTime = 8f;

        // Polls every 0.1 s. If WaitTime is still above zero afterward, the loop ended because the
        // request finished.
        while (!www.isDone && WaitTime > 0)
        {
            yield return new WaitForSeconds(0.1f);
            WaitTime -= 0.1f;
        }

        if (WaitTime > 0)
        {
            // When nothing is cached, the bundled doc is used even if the download succeeded, so a
            // download only replaces text that is already cached.
            if (PlayerPrefs.GetString("QuestionTxt") != string.Empty)
            {
                if (www.error == null)
                {
                    var OnlineText = www.text;
                    // An empty or too short body, with no room for the declaration check, keeps the cache.
                    if (OnlineText.Length > 2 && OnlineText != PlayerPrefs.GetString("QuestionTxt")) LoadQuestionsAndAnswers(OnlineText);
                    else LoadQuestionsAndAnswers(PlayerPrefs.GetString("QuestionTxt"));
                }
                else LoadQuestionsAndAnswers(PlayerPrefs.GetString("QuestionTxt"));
            }
            else LoadQuestionsAndAnswers(doc.text);
        }
        else if (PlayerPrefs.GetString("QuestionTxt") != string.Empty)
            LoadQuestionsAndAnswers(PlayerPrefs.GetString("QuestionTxt"));
        else LoadQuestionsAndAnswers(doc.text);
    }

    public int CattegoryAmmount()
    {
        return _QuestionsCat.Count;
    }

    public int QuestionCatAmmount(int Categoryid)
    {
        // Throws for a Categoryid outside the list, unlike RetCategory, which returns an empty
        // string.
        return _QuestionsByCat[Categoryid].Count;
    }

    public int QuestionAmmount()
    {
        return _Questions.Count;
    }

    public string RetCategory(int id)
    {
        if (_QuestionsCat.Count > id) return _QuestionsCat[id];
        return string.Empty;
    }

    public int RetQuestionByCatId(int Categoryid, int id)
    {
        return _QuestionsByCat[Categoryid][id];
    }

    public string RetQuestion(int id)
    {
        if (_Questions.Count > id) return _Questions[id];
        return string.Empty;
    }

    public List<string> RetAnswers(int id)
    {
        // Returns a copy, so callers can reorder or change it without altering the stored answers.
        if (_Answers.Count > id) return new List<string>(_Answers[id]);
        return new List<string>();
    }

    private void LoadQuestionsAndAnswers(string XmlString)
    {
        // The text is cached before parsing, so text that fails to parse stays cached and is
        // chosen again on the next load. The lists are appended to and never cleared, so each
        // completed load adds to what is already held.
        PlayerPrefs.SetString("QuestionTxt", XmlString);

        var XmlData = new XmlDocument();
        XmlData.XmlResolver = null;

        // Strips the leading chunk only when characters 1 and 2 are '<?', which means one
        // character comes before the declaration. Text that starts with '<?' at index 0 is passed
        // to LoadXml unchanged.
        if (XmlString[1] == '<' && XmlString[2] == '?')
        {
            var symbol = new[] {'>'};
            var Part = XmlString.Split(symbol);
            XmlString = string.Empty;
            for (var cnt = 1; cnt < Part.Length; cnt++)
            {
                if (cnt < Part.Length - 1) XmlString = XmlString + Part[cnt] + ">";
                else XmlString += Part[cnt];
            }
        }

        XmlData.LoadXml(XmlString);
        var questions = XmlData.DocumentElement.SelectNodes("//@Question");
        var correctAns = XmlData.DocumentElement.SelectNodes("//@CorrectAnswer");
        var wrongAns1 = XmlData.DocumentElement.SelectNodes("//@Answer1");
        var wrongAns2 = XmlData.DocumentElement.SelectNodes("//@Answer2");
        var category = XmlData.DocumentElement.SelectNodes("//@Category");

        // The question count drives the loop, and the answer attributes are read at the same
        // index, so every question needs all three.
        for (var cnt = 0; cnt < questions.Count; cnt++)
        {
            _Questions.Add(questions[cnt].Value);
            var answers = new List<string>();
            answers.Add(" ");
            answers.Add(" ");
            answers.Add(" ");

            _Answers.Add(answers);
            _Answers[_Answers.Count - 1][0] = correctAns[cnt].Value;
            _Answers[_Answers.Count - 1][1] = wrongAns1[cnt].Value;
            _Answers[_Answers.Count - 1][2] = wrongAns2[cnt].Value;

            // Categories are recorded only when some Category attribute exists, and then every
            // question needs one.
            if (category.Count > 0)
            {
                if (!_QuestionsCat.Contains(category[cnt].Value))
                {
                    _QuestionsCat.Add(category[cnt].Value);
                    _QuestionsByCat.Add(new List<int>());
                }
                // With categories A, B, A, _QuestionsCat becomes [A, B] and _QuestionsByCat
                // becomes [[0, 2], [1]].
                _QuestionsByCat[_QuestionsCat.IndexOf(category[cnt].Value)].Add(cnt);
            }
        }
    }
}
