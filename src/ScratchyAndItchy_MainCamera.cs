/*
 * Runs a dress-up matching round. One of three roles is chosen at random, and a shuffled row of
 * coloured head and body cards, one pair per role, is laid out. The player must tap the head and
 * body belonging to that role. Tapping a card clones it into the head or body slot and replaces
 * what was there. Each update checks whether both slots hold cards whose hidden role label equals
 * the chosen role, and if so ends the game. The state moves from ready to playing on the first
 * tap, and from ended to the next screen on a later tap. Status text is built in English, Chinese
 * or Spanish.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using SimpleJSON;

public class ScratchyAndItchy_MainCamera : GameTemplate_MainCamera
{
    /// <summary>
    /// Role keys double as each card's hidden "Parent Type" label and as the role name shown in the
    /// status text.
    /// </summary>
    public const string ROLEKEY_CHEF = "chef";
    public const string ROLEKEY_DOCTOR = "doctor";
    public const string ROLEKEY_TRADESMAN = "tradesman";
    public const string ROLEHEAD_KEY = "head";
    public const string ROLEBODY_KEY = "body";
    public const string ROLETITLE_KEY = "title";
    public const string ROLECOLOUR_WHITE = "white";
    public const string ROLECOLOUR_CYAN = "cyan";
    public const string ROLECOLOUR_YELLOW = "yellow";
    public const string ROLECOLOUR_RED = "red";

    #region -> PUBLIC METHODS : PROPERTIES

    #endregion
    #region -> PRIVATE METHODS : PROPERTIES

    private GameObject MyTarget { get; set; }
    private GameObject MyRoleHead { get; set; }
    private GameObject MyRoleBody { get; set; }

    /// <summary>
    /// The chosen role. It is emptied in SetItems and set in SetGameInit, and IsGameCompleted
    /// compares slot cards against it.
    /// </summary>
    private string MyRoleKey { get; set; }

    #endregion

	void Start () 
    {
        SetStart();
	}
	
	void Update () 
    {
        SetUpdate();
	}

    #region -> PUBLIC METHODS : OVERRIDES

    protected override string GetModuleName()
    {
        string aString = GAMEITEM_SCRATCHYANDITCHY;
        return aString;
    }

    protected override void SetReset()
    {
        // After fixing the orientation, this rebuilds the scene objects and restarts the tap and
        // timer coroutines from a clean slate.
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        SetItems();
        StopAllCoroutines();
        StartCoroutine(SetTapStart());
        StartCoroutine(SetTimerStart());
    }

    /// <summary>
    /// Each reference is looked up by name only while it is still null, so later calls reuse the
    /// cached objects.
    /// </summary>
    protected override void SetGameObjects()
    {
        base.SetGameObjects();

        if(MyTarget == null)
        {
            MyTarget = GameObject.Find(GetModuleName() + " Target");
        }
        if(MyRoleHead == null)
        {
            MyRoleHead = GameObject.Find(GetModuleName() + " Role Head");
        }
        if(MyRoleBody == null)
        {
            MyRoleBody = GameObject.Find(GetModuleName() + " Role Body");
        }
    }

    protected override void SetItems()
    {
        base.SetItems();

        SetGameObjects();

        // An empty role key never matches a card label, so the game cannot complete before
        // SetGameInit picks a role.
        MyRoleKey = string.Empty;

        if(MyBackground != null)
        {
            GameObject aGo = MyBackground;
            if(aGo.GetComponent<BoxCollider2D>() == null)
            {
                aGo.AddComponent<BoxCollider2D>();
            }
        }
        if(MyRoleHead != null)
        {
            GameObject aGo = MyRoleHead;
            // Each slot is parented to the background and placed one unit above it (head) or below
            // it (body), and one unit nearer on z so it draws in front.
            aGo.transform.SetParent(MyBackground.transform);
            Vector3 aPos = MyBackground.transform.position;
            aPos.y += 1f;
            aPos.z += -1f;
            aGo.transform.position = aPos;
        }
        if(MyRoleBody != null)
        {
            GameObject aGo = MyRoleBody;
            aGo.transform.SetParent(MyBackground.transform);
            Vector3 aPos = MyBackground.transform.position;
            aPos.y += -1f;
            aPos.z += -1f;
            aGo.transform.position = aPos;
        }
        if(MyTarget != null)
        {
            // MyTarget is the template that SetGameInit clones for every card, so everything
            // configured here carries over to each card.
            GameObject aGo = MyTarget;

            Vector2 aAnchor = Vector2.one * 0.5f;

            // A 4x4 texture needs 16 pixels, hence 16 white entries.
            Texture2D aTexture = new Texture2D(4, 4);
            Color aColour = Color.white;
            aTexture.SetPixels(new Color[] { aColour, aColour, aColour, aColour, aColour, aColour, aColour, aColour,
                                             aColour, aColour, aColour, aColour, aColour, aColour, aColour, aColour });
            // Cards are half the smaller screen side; on a 1920x1080 screen that is min(960, 540)
            // = 540 pixels square.
            int aTextureSize = Mathf.FloorToInt(
                                Mathf.Min((Screen.width * 0.5f), 
                                          (Screen.height * 0.5f)));
            TextureScale.Bilinear(aTexture, aTextureSize, aTextureSize);
            Rect aRect = new Rect(0, 0, aTexture.width, aTexture.height);
            aGo.GetComponent<SpriteRenderer>().sprite = Sprite.Create(aTexture, aRect, aAnchor);
            // The template stays invisible; SetGameInit enables the renderer on each clone.
            aGo.GetComponent<SpriteRenderer>().enabled = false;

            if(aGo.GetComponent<BoxCollider2D>() == null)
            {
                aGo.AddComponent<BoxCollider2D>();
            }
            aGo.transform.Find("Part Type").GetComponent<TextMesh>().alignment = TextAlignment.Center;
            aGo.transform.Find("Part Type").GetComponent<TextMesh>().anchor = TextAnchor.MiddleCenter;
            aGo.transform.Find("Part Type").GetComponent<TextMesh>().color = Color.black;
            aGo.transform.Find("Part Type").localScale = Vector3.one * 0.5f;
            aGo.transform.Find("Part Type").GetComponent<Renderer>().enabled = true;
            Vector3 aPos = aGo.transform.Find("Part Type").position;
            aPos.z += -1f;
            aGo.transform.Find("Part Type").position = aPos;

            // The role label is hidden, so a card shows only its part name and its colour.
            aGo.transform.Find("Parent Type").GetComponent<Renderer>().enabled = false;
        }
    }

    protected override void SetUpdate()
    {
        base.SetUpdate();

        // Completion is checked only while playing, so the end state is entered once and left only
        // through a tap.
        if(MyGameState.Equals(GAMESTATE_PLAYING) && IsGameCompleted())
        {
            MyGameState = GAMESTATE_ENDED;
        }
    }

    protected override IEnumerator SetTimerStart()
    {
        yield return null;
    }
   
    #endregion

    /// <summary>
    /// Builds one entry per role with a title, a head colour and a body colour: chef white/white,
    /// doctor cyan/cyan, tradesman yellow/red.
    /// </summary>
    private JSONClass GetRoles()

    {
        JSONClass aRoles = JSON.Parse("{}") as JSONClass;

        foreach(string aRoleKey in new string[] { ROLEKEY_CHEF, ROLEKEY_DOCTOR, ROLEKEY_TRADESMAN })
        {
            JSONClass aRole = JSON.Parse("{}") as JSONClass;
            aRole.Add(ROLETITLE_KEY, aRoleKey);
            // Empty placeholders are set first; the matching branch below adds the same key again,
            // and SimpleJSON's Add replaces an existing key.
            aRole.Add(ROLEHEAD_KEY, string.Empty);
            aRole.Add(ROLEBODY_KEY, string.Empty);

            if(aRoleKey.Trim().Equals(ROLEKEY_CHEF))
            {
                aRole.Add(ROLEHEAD_KEY, ROLECOLOUR_WHITE);
                aRole.Add(ROLEBODY_KEY, ROLECOLOUR_WHITE);
            }
            if(aRoleKey.Trim().Equals(ROLEKEY_DOCTOR))
            {
                aRole.Add(ROLEHEAD_KEY, ROLECOLOUR_CYAN);
                aRole.Add(ROLEBODY_KEY, ROLECOLOUR_CYAN);
            }
            if(aRoleKey.Trim().Equals(ROLEKEY_TRADESMAN))
            {
                aRole.Add(ROLEHEAD_KEY, ROLECOLOUR_YELLOW);
                aRole.Add(ROLEBODY_KEY, ROLECOLOUR_RED);
            }

            aRoles.Add(aRoleKey, aRole);
        }

        return aRoles;
    }

    protected override void SetControlHandle()
    {
        if(Input.GetButtonDown("Fire1"))
        {
            // Each branch returns, so one tap advances at most one state.
            if(Event.current.type.Equals(EventType.MouseDown))
            {
                if(MyGameState.Trim().Equals(GAMESTATE_READY))
                {
                    MyGameState = GAMESTATE_PLAYING;

                    SetGameInit();
                    return;
                }
                if(MyGameState.Trim().Equals(GAMESTATE_PLAYING))
                {
                    Vector3 aMousePos = MyMainCamera.GetComponent<Camera>().ScreenToWorldPoint(Input.mousePosition);
                    // A zero-direction cast returns every collider under the tap point, so
                    // overlapping cards are all reported.
                    RaycastHit2D[] aHits = Physics2D.RaycastAll((Vector2)aMousePos, Vector2.zero);

                    foreach(RaycastHit2D aHit in aHits)
                    {
                        if(aHit.collider == null)
                        {
                            continue;
                        }

                        // Only clones match the "<module name> Target(Clone)" prefix. Cards
                        // already in a slot are clones of clones and also match, while the hidden
                        // template does not.
                        if(aHit.collider.gameObject.name.StartsWith("" + string.Format("{0} {1}{2}", "" + GetModuleName(), "Target", "(Clone)")))
                        {
                            gameObject.SendMessage("SetTargetHit", aHit.collider.gameObject, SendMessageOptions.DontRequireReceiver);
                        }
                    }
                    return;
                }
                if(MyGameState.Trim().Equals(GAMESTATE_ENDED))
                {
                    SetButtonNext();
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Reads the tapped card's part name to choose the head or body slot. It empties that slot,
    /// then places a fresh clone of the card at the slot's origin. Cards with any other part name
    /// are ignored.
    /// </summary>
    private void SetTargetHit(GameObject aGo)
    {
        if(aGo == null)
        {
            return;
        }

        foreach(string aKey in new string[] { ROLEHEAD_KEY, ROLEBODY_KEY })
        {
            GameObject aParent = MyRoleHead;
            if(aKey.Trim().Equals(ROLEBODY_KEY))
            {
                aParent = MyRoleBody;
            }

            if(aGo.transform.Find("Part Type").GetComponent<TextMesh>().text.Trim().Equals("" + aKey))
            {
                GameObject aClone = Object.Instantiate(aGo) as GameObject;
                // Children are destroyed from the last index down, so removing one does not shift
                // the indices still to visit.
                for(int i = (aParent.transform.childCount-1); i >= 0; i -= 1)
                {
                    Object.Destroy(aParent.transform.GetChild(i).gameObject);
                }
                aClone.transform.SetParent(aParent.transform);
                aClone.transform.localPosition = Vector3.zero;
                // A card is one part only, so the search stops after the first match.
                break;
            }
        }
    }

    /// <summary>
    /// Only one block matches the current state. A language other than the three handled returns an
    /// empty string.
    /// </summary>
    protected override string GetGameStatus()
    {
        string aString = string.Empty;

        if(MyGameState.Trim().Equals(GAMESTATE_PLAYING))
        {
            if(GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("english"))
            {
                aString += string.Format("{0} : {1}\r\n", "Role",
                                                          "" + MyRoleKey);
            }
	        if(GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("chinese"))
	        {
                aString += string.Format("{0} : {1}\r\n", "角色",
                                                          "" + MyRoleKey);
	        }
            if(GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("spanish"))
            {
                aString += string.Format("{0} : {1}\r\n", "Papel",
                                                          "" + MyRoleKey);
            }
        }
        if(MyGameState.Trim().Equals(GAMESTATE_ENDED))
        {
            if(GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("english"))
            {
                aString += string.Format("{0}\r\n", "Game Ended. Tap Again.");
            }
	        if(GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("chinese"))
	        {
                aString += string.Format("{0}\r\n", "比賽結束了。再次點擊。");
	        }
            if(GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("spanish"))
            {
                aString += string.Format("{0}\r\n", "Juego terminó. Toque de nuevo.");
            }
        }
        if(MyGameState.Trim().Equals(GAMESTATE_READY))
        {
            if(GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("english"))
            {
                aString += string.Format("{0}\r\n", "Tap to Start.");
            }
	        if(GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("chinese"))
	        {
                aString += string.Format("{0}\r\n", "點擊開始。");
	        }
            if(GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("spanish"))
            {
                aString += string.Format("{0}\r\n", "Toque a Inicio.");
            }
        }
        return aString;
    }

    /// <summary>
    /// Completion requires both slots to exist and hold at least one child, and requires the first
    /// child's hidden role label to equal MyRoleKey. Any failure stops the loop and returns false.
    /// </summary>
    private bool IsGameCompleted()
    {
        bool aBool = true;
        foreach(GameObject aGo in new GameObject[] { MyRoleHead, MyRoleBody })
        {
            if(aGo == null)
            {
                aBool = false;
                break;
            }

            if(aGo.transform.childCount <= 0)
            {
                aBool = false;
                break;
            }

            if(!aGo.transform.GetChild(0).Find("Parent Type").GetComponent<TextMesh>().text.Trim().Equals(MyRoleKey))
            {
                aBool = false;
                break;
            }
        }
        return aBool;
    }

    private void SetGameInit()
    {
        JSONClass aRoles = GetRoles();

        #region -> Select My Role

        // Unity's integer Random.Range excludes the maximum, so with three roles this picks 0, 1
        // or 2; the loop then walks the enumerator to that position.
        int aRandom = Random.Range(0, aRoles.Count);
        int i = 0;
        IEnumerator aEnumerator = aRoles.GetEnumerator();
        while(aEnumerator.MoveNext())
        {
            if(i == aRandom)
            {
                MyRoleKey = ((KeyValuePair<string, JSONNode>)(aEnumerator.Current)).Key;
                break;
            }
            i += 1;
        }

        #endregion

        i = 0;
        ArrayList aGoList = new ArrayList();

        #region -> Generate Targets

        aEnumerator = aRoles.GetEnumerator();
        while(aEnumerator.MoveNext())
        {
            string aRoleKey = ((KeyValuePair<string, JSONNode>)(aEnumerator.Current)).Key;

            // Three roles times two parts produce six cards, each labelled with its role and part
            // and tinted from the role's colour entry.
            foreach(string aKey in new string[] { ROLEHEAD_KEY, ROLEBODY_KEY } )
            {   
                GameObject aItem = Object.Instantiate(MyTarget) as GameObject;
                aItem.transform.SetParent(MyBackground.transform);

                aItem.transform.Find("Parent Type").GetComponent<TextMesh>().text = aRoleKey;
                aItem.transform.Find("Part Type").GetComponent<TextMesh>().text = "" + aKey;
                aItem.GetComponent<SpriteRenderer>().enabled = true;
                aItem.GetComponent<SpriteRenderer>().color = GetRoleColour(aRoles["" + aRoleKey]["" + aKey].Value);
                Color[] aColours = aItem.GetComponent<SpriteRenderer>().sprite.texture.GetPixels();
                for(int j = 0; j < aColours.Length; j += 1)
                {
                    // The colour is also written into the sprite's texture pixels, not just its
                    // renderer tint.
                    aColours[j] = aItem.GetComponent<SpriteRenderer>().color;
                }
                aItem.GetComponent<SpriteRenderer>().sprite.texture.SetPixels(aColours);

                aGoList.Add(aItem);
                i += 1;
            }
        }

        #endregion

        #region -> Shuffle Targets

        // Fisher–Yates shuffle: position j swaps with a random index from j to the end, so each
        // card lands in a random slot exactly once.
        for(int j = 0; j < aGoList.Count; j += 1)
        {
            GameObject aGo = aGoList[j] as GameObject;
            aRandom = Random.Range(j, aGoList.Count);
            aGoList[j] = aGoList[aRandom];
            aGoList[aRandom] = aGo;
        }

        #endregion

        #region -> Position Targets

        for(int j = 0; j < aGoList.Count; j += 1)
        {
            GameObject aGo = aGoList[j] as GameObject;
            Vector3 aPos = MyBackground.transform.position;
            // Cards sit one width apart, shifted left by half the row's length. With six cards of
            // width w, x runs from -3w (j = 0) to +2w (j = 5) relative to the background.
            aPos.x += (j * (   aGo.GetComponent<SpriteRenderer>().bounds.size.x * 1.0f ) ) - (aGo.GetComponent<SpriteRenderer>().bounds.size.x * aGoList.Count * 0.5f);
            // The background's y is added twice. With the background at the origin, the body slot
            // sits at -1, so the cards sit at -2.
            aPos.y += MyRoleBody.transform.position.y - 1f;
            aGo.transform.position = aPos;
        }
        #endregion
    }

    /// <summary>
    /// Maps a colour name from GetRoles to a Unity colour; any other string, including an empty
    /// one, gives Color.clear.
    /// </summary>
    private Color GetRoleColour(string aString)
    {   
        Color c = Color.clear;

        if(aString.Trim().Equals(ROLECOLOUR_WHITE))
        {   
            c = Color.white;
        }
        if(aString.Trim().Equals(ROLECOLOUR_CYAN))
        {   
            c = Color.cyan;
        }
        if(aString.Trim().Equals(ROLECOLOUR_YELLOW))
        {   
            c = Color.yellow;
        }
        if(aString.Trim().Equals(ROLECOLOUR_RED))
        {   
            c = Color.red;
        }

        return c;
    }
}
