/*
 * Keeps a quiz question bank in memory and lets the user edit it through Unity's immediate-mode
 * GUI. Each question has three answers and an optional category. Start runs Load once, which reads
 * an XML file under the data path into parallel lists. OnGUI uses _Show to switch between an entry
 * form and a list view, where questions can be edited and categories renamed. Save writes the
 * whole file again from those lists.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System.Collections.Generic;
public class Questions : MonoBehaviour {
	/// <summary>
	/// _Questions, _Answers and _Edit share one index per question, and _Answers[i] holds the
	/// correct answer first, then the two others.
	/// </summary>
	List<string> _Questions = new List<string>();
	List<List<string>> _Answers = new List<List<string>>();
	List<bool> _Edit = new List<bool>();
	/// <summary>
	/// _QuestionsCat is either empty or lined up with _Questions by index, which is why every read
	/// of it is guarded by Count &gt; 0.
	/// </summary>
	List<string> _QuestionsCat = new List<string>();
	List<string> _Categories = new List<string>();
	/// <summary>
	/// _CategoriesChange is a copy of _Categories taken when the list view opens; its text fields
	/// are applied only by Save Changes.
	/// </summary>
	List<string> _CategoriesChange = new List<string>();
	string Question = string.Empty;
	string Answer1 = string.Empty;
	string Answer2 = string.Empty;
	string RightAnswer = string.Empty;
	string NewCategory = string.Empty;
	/// <summary>
	/// SelectedCategory is shared by the form picker and every per-question picker, so moving one
	/// moves the others.
	/// </summary>
	int SelectedCategory = 0;
	Vector2 ScrollInfo;
	bool _Show;
	// Use this for initialization
	void Start () {
		// Load runs as a coroutine because it waits on the WWW read with yield.
		StartCoroutine(Load());
	}
	void OnGUI(){
		if(_Show == true){
			if(GUILayout.Button("BACK")){
				_Show = false;
			}
			if(_Categories.Count > 0){
				for(int a=0;a < _CategoriesChange.Count; a++){
					_CategoriesChange[a] = GUILayout.TextField(_CategoriesChange[a]);
				}
				
				if(GUILayout.Button("Save Changes")){
					Debug.Log("Save");
					// Each question is renamed once, by the old name it matches, before _Categories
					// takes the new names; a new name that equals a later old name is not renamed again.
					for(int b=0; b < _QuestionsCat.Count; b++){
						for(int a=0;a < _Categories.Count; a++){
							if(_QuestionsCat[b] == _Categories[a]){
								_QuestionsCat[b] = _CategoriesChange[a];
								break;
							}
						}
					}
					for(int a=0;a < _Categories.Count; a++){
						_Categories[a] = _CategoriesChange[a];
					}
				}
			}
			ScrollInfo = GUILayout.BeginScrollView(ScrollInfo);
			for(int a =0; a< _Questions.Count;a++){
				GUILayout.BeginVertical();
				// The toggle switches each row between editable fields and read-only labels.
				_Edit[a] = GUILayout.Toggle(_Edit[a], string.Empty);
				if(_Edit[a] == true){
					// The arrows wrap around: with three categories, "<" from 0 gives 2 and ">"
					// from 2 gives 0. The choice is written straight into _QuestionsCat[a].
					if(_QuestionsCat.Count > 0){
						GUILayout.BeginHorizontal();
						if(GUILayout.Button("<")){
							SelectedCategory --;
							if(SelectedCategory < 0){
								SelectedCategory = _Categories.Count -1;
							}
							_QuestionsCat[a] = _Categories[SelectedCategory];
						}
						// This label shows the shared selection, which need not be this question's
						// current category.
						GUILayout.Label(_Categories[SelectedCategory]);
						if(GUILayout.Button(">")){
							SelectedCategory++;
							if(SelectedCategory > _Categories.Count -1){
								SelectedCategory = 0;
							}
							_QuestionsCat[a] = _Categories[SelectedCategory];
						}
						GUILayout.EndHorizontal();
					}
					_Questions[a] = GUILayout.TextField(_Questions[a],GUILayout.MaxWidth(250f));
					_Answers[a][0] = GUILayout.TextField(_Answers[a][0],GUILayout.MaxWidth(250f));
					_Answers[a][1] = GUILayout.TextField(_Answers[a][1],GUILayout.MaxWidth(250f));
					_Answers[a][2] = GUILayout.TextField(_Answers[a][2],GUILayout.MaxWidth(250f));
					GUILayout.Label(string.Empty);
				}else{
					if(_QuestionsCat.Count > 0){
						GUILayout.Label("CATEGORY:"+_QuestionsCat[a],GUILayout.MaxWidth(250f));
					}
					GUILayout.Label("E:"+_Questions[a],GUILayout.MaxWidth(250f));
					GUILayout.Label("A1:"+_Answers[a][0],GUILayout.MaxWidth(250f));
					GUILayout.Label("A2:"+_Answers[a][1],GUILayout.MaxWidth(250f));
					GUILayout.Label("A3:"+_Answers[a][2],GUILayout.MaxWidth(250f));
					GUILayout.Label(string.Empty);
				}
				GUILayout.EndVertical();
			}
			GUILayout.EndScrollView();
		}else{
		// These buttons sit at fixed offsets from the bottom-right corner, stacked 30 pixels
		// apart.
		if(GUI.Button(new Rect(Screen.width - 130, Screen.height -30, 120, 20),"ADD QUESTION")){
			// All four fields must be non-empty. Otherwise the click does nothing and the typed
			// text stays.
			if(Question != string.Empty && RightAnswer != string.Empty && Answer1 != string.Empty && Answer2 != string.Empty){
				_Questions.Add(Question);
				List<string> NewAnswer = new List<string>();
				NewAnswer.Add(RightAnswer);
				NewAnswer.Add (Answer1);
				NewAnswer.Add (Answer2);
				_Answers.Add (NewAnswer);
				// A category is recorded only when categories exist, so _QuestionsCat stays empty
				// for an uncategorized bank.
				if(_Categories.Count > 0){
					_QuestionsCat.Add(_Categories[SelectedCategory]);
				}
				_Edit.Add(false);
				Question = string.Empty;
				RightAnswer = string.Empty;
				Answer1 = string.Empty;
				Answer2 = string.Empty;
			}
		}

		if(GUI.Button(new Rect(Screen.width - 130, Screen.height -60, 120, 20),"SAVE")){
			Save();
		}

		if(GUI.Button(new Rect(Screen.width - 130, Screen.height -90, 120, 20),"SEE QUESTION")){
			// A fresh copy means list-view edits leave _Categories untouched until Save Changes.
			_CategoriesChange = new List<string>();
			for(int a=0; a < _Categories.Count;a++){
				_CategoriesChange.Add(_Categories[a]);
			}
			_Show = true;
		}
		
		GUILayout.BeginVertical();
		if(_Categories.Count > 0){
			GUILayout.BeginHorizontal();
			if(GUILayout.Button("<")){
				SelectedCategory --;
				if(SelectedCategory < 0){
					SelectedCategory = _Categories.Count -1;
				}
			}
			GUILayout.Label(_Categories[SelectedCategory]);
			if(GUILayout.Button(">")){
				SelectedCategory++;
				if(SelectedCategory > _Categories.Count -1){
					SelectedCategory = 0;
				}
			}
			GUILayout.EndHorizontal();
		}
		NewCategory = GUILayout.TextField(NewCategory);
		if(GUILayout.Button("ADD CATEGORY")){
			if(NewCategory != string.Empty){
				// When the first category is added to a bank that already has questions, every
				// question gets it so _QuestionsCat lines up with _Questions. Later categories are
				// appended without touching any question.
				if(_Categories.Count == 0 && _Questions.Count > 0){
					for(int a=0; a < _Questions.Count; a++){
						_QuestionsCat.Add(NewCategory);
					}
				}
				_Categories.Add(NewCategory);
			}
		}
		GUILayout.Label("QUESTION");
		Question = GUILayout.TextArea(Question,GUILayout.MaxWidth(250f),GUILayout.MinHeight(100f));
		GUILayout.Label("CORRECT ANSWER");
		RightAnswer = GUILayout.TextArea(RightAnswer,GUILayout.MaxWidth(250f));
		GUILayout.Label("OTHERS ANSWERS");
		Answer1 = GUILayout.TextArea(Answer1,GUILayout.MaxWidth(250f));
		Answer2 = GUILayout.TextArea(Answer2,GUILayout.MaxWidth(250f));

		
		
		GUILayout.EndVertical();
		}
	}

	IEnumerator Load()
	{
		// Save writes to the same file name.
		WWW www = new WWW("file://" + Application.dataPath + "/Quenstions.xml");
		yield return www;
		// On a read error nothing is loaded and every list stays empty.
		if (www.error == null) {
			string XmlString = www.text;
			XmlDocument XmlData = new XmlDocument ();
			XmlData.XmlResolver = null;
			// Splitting on '>' and rejoining from Part[1] drops everything up to the first '>'.
			// For example, "<?xml ...?><Questions>...</Questions>" becomes
			// "<Questions>...</Questions>". The last part gets no '>' added because it is whatever
			// followed the final one.
			char[] _split = {'>'};
			string[] Part = XmlString.Split(_split);
			XmlString = string.Empty;
			int cnt =1;
			while(cnt < Part.Length){
				if(cnt < Part.Length -1){
					XmlString = XmlString+Part[cnt]+">";
				}else{
					XmlString += Part[cnt];
				}
				cnt++;
			}
			XmlData.LoadXml(XmlString);
			XmlElement root = XmlData.DocumentElement;
			// Each child element becomes one entry whatever its name. The answer slots start as a
			// single space, so an absent answer attribute leaves " ".
			foreach (XmlNode thisnodeElem in root.ChildNodes) {
				List<string> NewLine = new List<string>();
				NewLine.Add(" ");
				NewLine.Add(" ");
				NewLine.Add(" ");
				_Answers.Add(NewLine);
				_Edit.Add(false);
				Debug.Log(thisnodeElem.Name);
				// Attributes are matched by name, so their order in the file does not matter.
				foreach(XmlAttribute thisnodeAttr in thisnodeElem.Attributes) {
					Debug.Log(thisnodeAttr.Value);
					if(thisnodeAttr.Name == "Question"){
						_Questions.Add(thisnodeAttr.Value);

					}
					if(thisnodeAttr.Name == "CorrectAnswer"){
						_Answers[_Answers.Count-1][0] = thisnodeAttr.Value;
						
					}
					if(thisnodeAttr.Name == "Answer1"){
						_Answers[_Answers.Count-1][1] = thisnodeAttr.Value;
						
					}
					if(thisnodeAttr.Name == "Answer2"){
						_Answers[_Answers.Count-1][2] = thisnodeAttr.Value;
						
					}
					// Categories are collected in first-seen order, skipping names already
					// present.
					if(thisnodeAttr.Name == "Category"){
						_QuestionsCat.Add(thisnodeAttr.Value);
						if(_Categories.Contains(thisnodeAttr.Value) == false){
							_Categories.Add(thisnodeAttr.Value);
						}
					}
				}
			}
		}
	}

	void Save(){
		XmlDocument xmlDoc = new XmlDocument();
		XmlDeclaration xmldecl;
		xmldecl=xmlDoc.CreateXmlDeclaration("1.0",null,null);
		xmldecl.Encoding = "UTF-8";
		xmlDoc.AppendChild (xmldecl);
		XmlNode root = xmlDoc.CreateElement ("Questions");
		xmlDoc.AppendChild (root);
		for(int a=0; a< _Questions.Count; a++){
			// Element names carry the index, but Load ignores element names.
			XmlNode question = xmlDoc.CreateElement("Erwtisi"+a);
			XmlAttribute _Question = xmlDoc.CreateAttribute ("Question");
			XmlAttribute _CorrectAnswer = xmlDoc.CreateAttribute ("CorrectAnswer");
			XmlAttribute _Answer1 = xmlDoc.CreateAttribute ("Answer1");
			XmlAttribute _Answer2 = xmlDoc.CreateAttribute ("Answer2");
			// The Category attribute is written only when _QuestionsCat has entries.
			if(_QuestionsCat.Count > 0){
				XmlAttribute _Category = xmlDoc.CreateAttribute ("Category");
				_Category.Value = _QuestionsCat[a];
				question.Attributes.Append(_Category);
			}
			_Question.Value = _Questions[a];
			_CorrectAnswer.Value = _Answers[a][0];
			_Answer1.Value = _Answers[a][1];
			_Answer2.Value = _Answers[a][2];
			question.Attributes.Append(_Question);
			question.Attributes.Append(_CorrectAnswer);
			question.Attributes.Append(_Answer1);
			question.Attributes.Append(_Answer2);
			root.AppendChild(question);
		}
		// This overwrites the file that Load reads on the next start.
		xmlDoc.Save (Application.dataPath+"/Quenstions.xml");
	}
}
