/*
 * Runs a one-screen game in which tapping the player model fetches a news RSS feed and turns its
 * headline into power. A tap on the collider named after the module plus " Player " starts
 * SetSeekStart. That coroutine holds the player's MyWalk flag for the whole download and reads the
 * first item title. A new title is recorded, its words are tallied and power rises by 10, up to
 * 100; a title already seen lowers power by 10, down to 0. MySources and MyWords keep this history
 * until SetItems empties them. GetGameStatus reports power and prompts in English, Chinese or
 * Spanish.
 */
using UnityEngine;

using SimpleJSON;

using System;
using System.IO;
using System.Xml;
using System.Text.RegularExpressions;
using System.Collections;
using System.Collections.Generic;


public class Hermit_MainCamera : GameTemplate_MainCamera
{
    /// <summary>
    /// Power starts at POWER_MAX, and the same POWER_MAX is the score threshold that ends the game
    /// in SetUpdate.
    /// </summary>
    public const int POWER_MIN = 0;
    public const int POWER_MAX = 100;
    public const int POWER_STEP = 10;


    protected GameObject MyPlayer { get; set; }


    protected int MyPower { get; set; }


    /// <summary>
    /// Seen headline titles as keys; each value is an empty array used only to mark the title as
    /// present.
    /// </summary>
    protected JSONClass MySources { get; set; }
    /// <summary>
    /// Maps each lower-case word to an object whose integer "count" holds its appearances across
    /// all new titles.
    /// </summary>
    protected JSONClass MyWords { get; set; }


    protected GameObject MyInfo { get; set; }


    void Start()
    {
        SetStart();
    }


    // Called Once per Frame
    void Update()
    {
        SetUpdate();
    }


    protected override string GetModuleName()
    {
        return GAMEITEM_HERMIT;
    }
    protected override void SetReset()
    {
        Screen.orientation = ScreenOrientation.LandscapeRight;


        SetItems();


        // Stopping every coroutine first, including a fetch still in flight, keeps the tap and
        // timer coroutines from running twice after repeated resets.
        StopAllCoroutines();


        StartCoroutine(SetTapStart());
        StartCoroutine(SetTimerStart());
    }
    protected override void SetGameObjects()
    {
        base.SetGameObjects();


        if (MyPlayer == null)
        {
            MyPlayer = GameObject.Find(GetModuleName() + " Player");
        }


        if (MyInfo == null)
        {
            MyInfo = GameObject.Find(GetModuleName() + " Info Message");
        }
    }
    protected override void SetItems()
    {
        base.SetItems();


        // A reset restores full power and forgets every title and word, so old headlines count as
        // new again.
        MyPower = POWER_MAX;


        MySources = JSONNode.Parse("{}") as JSONClass;
        MyWords = JSONNode.Parse("{}") as JSONClass;


        if (MyBackground != null)
        {
            MyBackground.SetActive(false);
        }


        if (MyGameMessage != null)
        {
            MyGameMessage.GetComponent<GUIText>().color = Color.red;
        }


        if (MyInfo != null)
        {
            GameObject iObject;
            Vector3 iScale;
            Vector3 iPosition;


            iObject = MyInfo;


            iObject.transform.SetParent(MyUI.transform);


            iObject.GetComponent<GUIText>().text = string.Empty;
            iObject.GetComponent<GUIText>().color = Color.red;


            iPosition = iObject.transform.position;
            // GUIText positions are viewport fractions, so this centres the text horizontally at
            // 20% of the screen height.
            iPosition = new Vector3(Vector3.one.x * 0.5f, Vector3.one.y * 0.2f, iPosition.z);
            iObject.transform.position = iPosition;
            if (PlayerPrefs.GetString("langtype").Trim().Equals("english"))
            {
                iObject.GetComponent<GUIText>().font = MyFont;
            }
            // Font size is 5% of the shorter screen side. For example, 1080 px gives 54, and the
            // scale below becomes 1/54.
            iObject.GetComponent<GUIText>().fontSize = (int)(Mathf.Min(Screen.width, Screen.height) * 0.05f);
            iObject.GetComponent<GUIText>().alignment = TextAlignment.Center;
            iObject.GetComponent<GUIText>().anchor = TextAnchor.MiddleCenter;


            iScale = Vector3.one;
            iScale *= 1.0f / iObject.GetComponent<GUIText>().fontSize;
            iObject.transform.localScale = iScale;
        }
    }


    protected override void SetUpdate()
    {
        base.SetUpdate();


        // Compares the inherited score, not MyPower, against POWER_MAX.
        if (MyScore >= POWER_MAX)
        {
            MyGameState = GAMESTATE_ENDED;
        }


        if (MyGameState.Equals(GAMESTATE_PLAYING) == true)
        {
            Vector3 iPosition;


            iPosition = MyMainCamera.transform.position;


            iPosition.z += 10.0f;


            MyPlayer.transform.position = iPosition;
        }
    }


    protected override IEnumerator SetTimerStart()
    {
        yield return null;
    }


    protected override string GetGameStatus()
    {
        string Rdata = string.Empty;


        if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("english"))
        {
            Rdata += string.Format("{0}:{1}%\r\n", "Power", string.Empty + MyPower);
        }
        if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("chinese"))
        {
            Rdata += string.Format("{0}:{1}%\r\n", "力量", string.Empty + MyPower);
        }
        if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("spanish"))
        {
            Rdata += string.Format("{0}:{1}%\r\n", "poder", string.Empty + MyPower);
        }


        if (MyGameState.Trim().Equals(GAMESTATE_ENDED))
        {
            if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("english"))
            {
                Rdata += string.Format("{0}\r\n", "Game Ended. Tap Again.");
            }
            if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("chinese"))
            {
                Rdata += string.Format("{0}\r\n", "比賽結束了。再次點擊。");
            }
            if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("spanish"))
            {
                Rdata += string.Format("{0}\r\n", "Juego terminó. Toque de nuevo.");
            }
        }
        if (MyGameState.Trim().Equals(GAMESTATE_READY))
        {
            if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("english"))
            {
                Rdata += string.Format("{0}\r\n", "Tap to Start.");
            }
            if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("chinese"))
            {
                Rdata += string.Format("{0}\r\n", "點擊開始。");
            }
            if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("spanish"))
            {
                Rdata += string.Format("{0}\r\n", "Toque a Inicio.");
            }
        }


        return (Rdata);
    }


    protected string getXmlItem(string aXmlData)
    {
        string Rdata = string.Empty;


        XmlDocument iXmlDocument = new XmlDocument();
        // With no resolver, external DTDs and entities referenced by the document are not fetched.
        iXmlDocument.XmlResolver = null;
        iXmlDocument.Load(new StringReader(aXmlData));


        // Only the first matching title is used, and with no match the result stays empty.
        // Malformed XML throws XmlException, which SetSeekStart catches.
        string iXPath = @"//item/title";
        XmlNodeList iXmlNodeList = iXmlDocument.SelectNodes(iXPath);
        foreach (XmlNode iXmlNode in iXmlNodeList)
        {
            XmlNode iTextNode = iXmlNode.FirstChild;
            Rdata = string.Format("{0}",iTextNode.InnerText);

            break;
        }


        return (Rdata);
    }


    protected override void SetControlHandle()
    {
        base.SetControlHandle();


        Vector3 iPos = Vector3.zero;


        // A mouse is read only on the frame the button goes down; on touch devices the last touch
        // of the frame wins. With neither, iPos stays at the screen origin.
        if (Input.mousePresent == true)
        {
            if (Input.GetMouseButtonDown(0))
            {
                iPos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
            }
        }
        else
        {
            foreach (Touch iTouch in Input.touches)
            {
                iPos = new Vector3(iTouch.position.x, iTouch.position.y, 0);
            }
        }


        // Needs a Camera on this object. RaycastAll reports every 3D collider along the ray, not
        // just the nearest.
        Ray iRay = GetComponent<Camera>().ScreenPointToRay(iPos);


        RaycastHit[] iRaycastHitAll = Physics.RaycastAll(iRay);
        foreach (RaycastHit iRaycastHit in iRaycastHitAll)
        {
            GameObject iGameObject = iRaycastHit.collider.gameObject;


            if (iGameObject.name.Equals(GetModuleName() + " Player") == true)
            {
                if (MyPlayer.GetComponent<Hermit_Player>().MyWalk == false)
                {
                    StartCoroutine(SetSeekStart());
                }
            }
        }
    }
    protected IEnumerator SetSeekStart()
    {
        // Set before the download so that taps during the wait do not start a second fetch.
        MyPlayer.GetComponent<Hermit_Player>().MyWalk = true;


        WWW iWWW = new WWW("https://news.google.com/news/rss/?ned=us&gl=US&hl=en");
        {
            yield return iWWW;


            string iWWWText = iWWW.text;


            try
            {
                iWWWText = getXmlItem(iWWWText);
            }
            catch (XmlException)
            {
                // On a parse failure the busy flag is released before leaving, so the player can
                // be tapped again.
                MyPlayer.GetComponent<Hermit_Player>().MyWalk = false;
                yield break;
            }


            // A title not seen before is recorded; a repeat only costs power.
            if (MySources[string.Empty + iWWWText] == null)
            {
                MySources[string.Empty + iWWWText] = new JSONArray();


                ArrayList iArrayList = GetWords(iWWWText);


                for (int iCntr = 0; iCntr < iArrayList.Count; iCntr++)
                {
                    if (MyWords[string.Empty + iArrayList[iCntr]] == null)
                    {
                        MyWords[string.Empty + iArrayList[iCntr]] = new JSONClass();


                        MyWords[string.Empty + iArrayList[iCntr]]["count"] = new JSONData(0);
                    }


                    MyWords[string.Empty + iArrayList[iCntr]]["count"].AsInt++;
                }


                // Example: 90 becomes 100 and 100 stays 100. In the repeat branch, 10 becomes 0
                // and 0 stays 0.
                MyPower = Math.Min((MyPower + POWER_STEP), POWER_MAX);


                MyInfo.GetComponent<GUIText>().text = GetInfoText(iWWWText);
            }
            else
            {
                MyPower = Math.Max((MyPower - POWER_STEP), POWER_MIN);
            }
        }


        MyPlayer.GetComponent<Hermit_Player>().MyWalk = false;
        yield return null;
    }
    protected ArrayList GetWords(string aString)
    {
        ArrayList Rdata = new ArrayList();


        string iString = string.Empty + aString;


        // Every non-letter becomes a space and whitespace runs collapse. For example, "Market's
        // Rally!" yields "market", "s" and "rally".
        iString = Regex.Replace(iString, @"[^A-Za-z]", " ");
        iString = Regex.Replace(iString, @"[\s]+", " ");


        string[] iArray = Regex.Split(iString, @"[\s]");


        for (int iCntr = 0; iCntr < iArray.Length; iCntr++)
        {
            iString = iArray[iCntr];
            iString = iString.Trim();
            iString = iString.ToLower();


            // A trailing separator leaves an empty last element; skipping it keeps blanks out of
            // MyWords.
            if (iString.Equals(string.Empty) == true)
            {
                continue;
            }


            Rdata.Add(iString);
        }


        return (Rdata);
    }
    protected string GetInfoText(string aSource)
    {
        string Rdata = string.Empty;


        // Line one is the title cut to 50 characters, with "..." appended even when the title is
        // shorter.
        Rdata = Rdata + aSource.Substring(0, Math.Min(aSource.Length, 50)) + "...\r\n";


        ArrayList iWords = GetSortedWords();


        string iPhrase;


        // 1.iHunTul 2.Gawan 3.Oyu...\r\n
        iPhrase = string.Empty;
        for (int iCntr = 0; iCntr < iWords.Count; iCntr++)
        {
            iPhrase += string.Format("{0}.{1} ", iCntr + 1, iWords[iCntr]);
        }


        // 2.iHunTul 1.Gawan 1.Oyu ...\r\n
        iPhrase = string.Empty;
        // Builds "count.word " pairs in the order returned by GetSortedWords, highest count first.
        for (int iCntr = 0; iCntr < iWords.Count; iCntr++)
        {
            iPhrase += string.Format("{0}.{1} ", MyWords[string.Empty + iWords[iCntr]]["count"].Value, iWords[iCntr]);
        }


        // Line two is also cut to 50 characters, so only the first few pairs appear.
        Rdata = Rdata + iPhrase.Substring(0, Math.Min(iPhrase.Length, 50)) + "...\r\n";


        return (Rdata);
    }
    /// <summary>
    /// Selection sort by count. Each outer pass scans all words, skips those already chosen and
    /// keeps the highest count. Every stored word has a count of at least 1, so n passes add all n
    /// words. Example: {a:1, b:3, c:2} gives b, c, a.
    /// </summary>
    protected ArrayList GetSortedWords()
    {
        ArrayList Rdata = new ArrayList();


        int iCount;


        string iMaxKey;


        foreach (KeyValuePair<string, JSONNode> iKeyValuePair in MyWords)
        {
            iCount = 0;


            iMaxKey = string.Empty;


            if (iKeyValuePair.Key.Equals(iKeyValuePair.Key) == true)
            {

            }


            foreach (KeyValuePair<string, JSONNode> iCandidate in MyWords)
            {
                if (Rdata.Contains(iCandidate.Key) == true)
                {
                    continue;
                }


                // The strict > means that a later key with an equal count never replaces the
                // current best.
                if (MyWords[string.Empty + iCandidate.Key]["count"].AsInt > iCount)
                {
                    iCount = MyWords[string.Empty + iCandidate.Key]["count"].AsInt;


                    iMaxKey = iCandidate.Key;
                }
            }


            if (iMaxKey.Trim().Equals(string.Empty) == false)
            {
                Rdata.Add(iMaxKey);
            }
        }


        return (Rdata);
    }
}
