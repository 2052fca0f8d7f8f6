/*
 * Downloads an XML list of apps from MoreAppUrl when the component wakes, drops everything up to
 * and including the first '>', and gathers the Name, Link and AppId attributes into three parallel
 * lists. OnGUI scales a fixed 480x800 layout to the screen. Once Check has finished, or at once if
 * no URL is set, it draws a window listing every app whose id differs from AppId, each with a
 * button that opens its link. Update turns one-finger drags into the scroll offset for that list.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class MoreAppsScript : MonoBehaviour
{
    public GUISkin skinn;
    public GUIStyle oTHERqUIZSTYLE;

    private bool EnableWindow;
    /// <summary>
    /// Gates drawing of the window. Check sets it after the download ends, whether or not the
    /// download failed, and Awake sets it directly when there is no URL.
    /// </summary>
    private bool EnableButton;

    // put here the url of where the XML is
    public string MoreAppUrl;

    public int AppId;

    /// <summary>
    /// Given in the 480x800 virtual space that OnGUI's matrix scales, not in screen pixels.
    /// </summary>
    private Rect windowRect = new Rect(0, 340, 480, 460);
    private List<int> AppsId = new List<int>();
    private List<string> AppsLinks = new List<string>();
    private List<string> AppsName = new List<string>();
    private WWW www;
    private Touch touch;
    private Vector2 scrollInfo;

    private void Awake()
    {
        if (MoreAppUrl != string.Empty) StartCoroutine(Check());
        else EnableButton = true;
    }

    //  scroll view 
    private void Update()
    {
        if (Input.touchCount > 0)
        {
            touch = Input.touches[0];
            // Doubles the finger's vertical movement and writes it into the same scrollInfo that
            // OtherApps passes to BeginScrollView.
            if (touch.phase == TouchPhase.Moved) scrollInfo.y += touch.deltaPosition.y * 2;
        }
    }

    private System.Collections.IEnumerator Check()
    {
        www = new WWW(MoreAppUrl);
        yield return www;

        if (www.error == null)
        {
            AppsName = new List<string>();
            AppsLinks = new List<string>();
            AppsId = new List<int>();

            var XmlData = new XmlDocument();
            XmlData.XmlResolver = null;

            var symbol = new[] {'>'};
            var XmlString = www.text;
            // For the text <?xml v?><Apps><A Name="x"/></Apps>, the split gives "<?xml v?",
            // "<Apps", "<A Name="x"/", "</Apps" and "". The loop starts at index 1, so the first
            // chunk is dropped, and every chunk except the last gets its '>' back, which yields
            // <Apps><A Name="x"/></Apps>.
            var Part = XmlString.Split(symbol);
            XmlString = string.Empty;
            for (var cnt = 1; cnt < Part.Length; cnt++)
            {
                if (cnt < Part.Length - 1) XmlString = XmlString + Part[cnt] + ">";
                else XmlString += Part[cnt];
            }

            XmlData.LoadXml(XmlString);
            // Each of these XPath queries collects matching attributes from anywhere in the
            // document, in document order.
            var name = XmlData.DocumentElement.SelectNodes("//@Name");
            var link = XmlData.DocumentElement.SelectNodes("//@Link");
            var ids = XmlData.DocumentElement.SelectNodes("//@AppId");


            // The name count drives the loop, and link and ids are read at the same index, so
            // every app entry needs all three attributes for the lists to line up.
            for (var cnt = 0; cnt < name.Count; cnt++)
            {
                AppsName.Add(name[cnt].Value);
                AppsLinks.Add(link[cnt].Value);
                AppsId.Add(int.Parse(ids[cnt].Value));
            }
        }

        yield return new WaitForSeconds(0.01f);
        // Set even after a failed download, so that OtherApps can show the connection message.
        EnableButton = true;
    }

    private void OnGUI()
    {
        // present rate with reference to (800 x 480)
        // all items do not be lost when resolution is the other
        var widthRatio = Screen.width/480f;
        var heightRatio = Screen.height/800f;
        GUI.matrix = Matrix4x4.TRS(new Vector3(0, 0, 0), Quaternion.identity,
            new Vector3(widthRatio, heightRatio, 1));

        // register skin
        GUI.skin = skinn;
        // show window
        GUILayout.Space(Screen.height/2);
        // OtherApps is the callback that draws the window's contents, and 1 is the window id.
        if (EnableButton) GUI.Window(1, windowRect, OtherApps, string.Empty);
    }

    private void OtherApps(int windowId)
    {
        if (MoreAppUrl != string.Empty)
        {
            // A download that succeeded but held no apps draws nothing.
            if (www.error == null && AppsName.Count > 0)
            {
                scrollInfo = GUILayout.BeginScrollView(scrollInfo, string.Empty, string.Empty);

                for (var cnt = 0; cnt < AppsName.Count; cnt++)
                    if (AppsId[cnt] != AppId)
                    {
                        GUILayout.BeginHorizontal();
                        GUILayout.Label(AppsName[cnt], oTHERqUIZSTYLE, GUILayout.Height(40));
                        if (GUILayout.Button("ΛΗΨΗ", GUILayout.Height(30))) Application.OpenURL(AppsLinks[cnt]);
                        GUILayout.EndHorizontal();
                    }


                GUILayout.EndScrollView();
            }
            else if (www.error != null && MoreAppUrl != string.Empty) GUILayout.Label("NO INTERNET CONNECTION");
        }
    }
}
