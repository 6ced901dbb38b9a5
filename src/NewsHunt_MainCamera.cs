/*
 * Runs a letter-hunt round. A coroutine downloads a JSON news feed, picks a random headline and a
 * random word in it, and fills MyAttempts with one '-' per letter of that word. While playing,
 * SetUpdate keeps one target clone alive and chooses which letter of the word that target will
 * show. Taps raycast at the pointer and send SetTargetHit to any target hit, and targets report
 * their letter back through SetAttempt. The round ends when every letter is filled or the timer
 * coroutine reaches GetTimerMax seconds, and GetGameStatus turns the state, timer and attempts
 * into localized status text.
 */
using UnityEngine;
using System.Collections;
using SimpleJSON;

public class NewsHunt_MainCamera : GameTemplate_MainCamera {
    public NewsHunt_MainCamera() : base() {}

    //References
    protected GameObject MyTarget {get;set;}
    protected GameObject MyLayerTargets{get;set;}

    //Attributes
    public JSONArray MyList {get;set;}
    public int MyListIndex {get;set;}

    //Attributes
    protected const char MyNotAttempted = '-';
    /// <summary>
    /// One slot per letter of the chosen word; a slot holds MyNotAttempted until a hit target
    /// supplies the matching letter.
    /// </summary>
    protected char[] MyAttempts;

    /// <summary>
    /// Position within the current word of the letter the next spawned target shows; target clones
    /// read it from this camera in their SetItems.
    /// </summary>
    public int MyCharacterIndex {get;set;}
    /// <summary>
    /// Index of the chosen word among the headline's tokens, split the same way GetToken splits
    /// them.
    /// </summary>
    public int MyTokenIndex {get;set;}
    /// <summary>
    /// Kept so SetUpdate can stop only the timer when the word is completed, leaving the other
    /// coroutines running.
    /// </summary>
    protected Coroutine MyTimerCoroutine {get;set;}

    /// <summary>
    /// Both Split calls use these separators so token indexes agree; with RemoveEmptyEntries,
    /// "Rain, more rain." gives the three tokens Rain, more and rain.
    /// </summary>
    public string[] MyTokenSeparators = new string[] {" ", ",", ".", "-"};

    void Start() {
        //Initialize handlers and values.
        SetStart();
    }

    void Update() {
        SetUpdate();
    }

    //--------

    protected override string GetModuleName() {
        var aResult = string.Empty;
        aResult = GAMEITEM_NEWSHUNT;
        return aResult;
    }

    protected override void SetReset() {
        Screen.orientation = ScreenOrientation.LandscapeLeft;

        //Items
        SetItems();

        // Stopping everything first keeps a restart from running a second timer, tap handler or
        // download alongside the old ones.
        StopAllCoroutines();
        StartCoroutine(SetTapStart());
        // The handle is stored so SetUpdate can stop this timer on its own.
        MyTimerCoroutine = StartCoroutine(SetTimerStart());
        StartCoroutine(SetWebStart());
    }

    protected override void SetGameObjects() {
        base.SetGameObjects();

        if(MyLayerTargets == null) {
            MyLayerTargets = GameObject.Find(string.Format("{0} {1}", GetModuleName(), @"Layer Targets"));
        }

        if(MyTarget == null) {
            MyTarget = GameObject.Find(string.Format("{0} {1}", GetModuleName(), @"Target"));
        }
    }

    protected override void SetItems() {
        base.SetItems();

        // Reset to empty so status text shows no letters until SetWebStart loads a word.
        MyAttempts = new char[]{};

        GameObject aGameObject;
        if(MyLayerTargets != null) {
            aGameObject = MyLayerTargets;
            aGameObject.transform.SetParent(MyStage.transform);
        }

        if(MyTarget != null) {
            aGameObject = MyTarget;
            // The template target sits at the camera's origin; spawned clones move themselves onto
            // the targets layer in their own SetItems.
            aGameObject.transform.SetParent(MyMainCamera.transform);
            aGameObject.transform.localPosition = Vector3.zero;
        }
    }

    //--------

    IEnumerator SetWebStart() {
        string aLink = "http://newsfeed.example/news";

        WWW aWWW;
        string aResponse;
        aWWW = new WWW(aLink);
        yield return aWWW;

        // On success MyList is set only when responseData.feed.entries exists; otherwise it stays
        // null, which keeps a tap from starting the round.
        if (aWWW.error == null) {
            aResponse = aWWW.text;

            JSONClass aJsonClass;
            aJsonClass = JSON.Parse(string.Empty + aResponse) as JSONClass;

            if(aJsonClass[@"responseData"] != null && aJsonClass[@"responseData"][@"feed"] != null && aJsonClass[@"responseData"][@"feed"][@"entries"] != null) {
                MyList = aJsonClass[@"responseData"][@"feed"][@"entries"].AsArray;

                // Random.Range with ints excludes the maximum, so both indexes stay in range: a
                // headline with 3 tokens gives MyTokenIndex 0, 1 or 2.
                MyListIndex = Random.Range(0, MyList.Count);
                MyTokenIndex = Random.Range(0, MyList[MyListIndex]["title"].Value.Split(MyTokenSeparators, System.StringSplitOptions.RemoveEmptyEntries).Length);
                MyAttempts = GetToken().ToCharArray();
                // Every letter starts unattempted; for the word "news" MyAttempts becomes "----".
                for(int i = 0; i < MyAttempts.Length; i++) {
                    MyAttempts[i] = MyNotAttempted;
                }
            }
        }
        else {
            aResponse = aWWW.error;

            // On a download error MyList becomes an empty array rather than null, so the ready
            // state still accepts a tap.
            MyList = JSON.Parse("[]") as JSONArray;
        }
        aWWW.Dispose();

        yield return null;
    }

    //--------

    protected override void SetControlHandle() {
        if(Input.GetButtonDown("Fire1")) {
            if(Event.current.type.Equals(EventType.MouseDown)) {
                // In the ready state a tap starts play only after the download has set MyList.
                if(MyGameState.Trim().Equals(GAMESTATE_READY)) {
                    if(MyList == null) {
                        return;
                    }
                    MyGameState = GAMESTATE_PLAYING;
                    return;
                }

                if(MyGameState.Trim().Equals(GAMESTATE_PLAYING)) {
                    if(Event.current.type.Equals(EventType.MouseDown)) {
                        Camera aCamera;
                        aCamera = MyMainCamera.GetComponent<Camera>();
                        Vector3 aPoint;
                        aPoint = aCamera.ScreenToWorldPoint(Input.mousePosition);
                        RaycastHit2D[] aRaycastHit2Ds;
                        // A cast with zero direction returns every 2D collider overlapping the
                        // tapped world point, so overlapping targets are all hit.
                        aRaycastHit2Ds = Physics2D.RaycastAll((Vector2)aPoint, Vector2.zero, Mathf.Infinity);

                        foreach(RaycastHit2D aRaycastHit2D in aRaycastHit2Ds) {
                            if(aRaycastHit2D.collider == null){
                                continue;
                            }
                            // Only spawned clones match this name; the template itself lacks the
                            // (Clone) suffix.
                            if (aRaycastHit2D.collider.gameObject.name.StartsWith(string.Format("{0} {1}{2}", string.Empty + GetModuleName(), @"Target",@"(Clone)"))) {
                                aRaycastHit2D.collider.gameObject.SendMessage(@"SetTargetHit", SendMessageOptions.DontRequireReceiver);
                            }
                        }
                    }
                    return;
                }

                if(MyGameState.Trim().Equals(GAMESTATE_ENDED)) {
                    SetButtonNext();
                }
            }
        }
    }

    protected override void SetUpdate() {
        base.SetUpdate();
        // Completion is checked before spawning so a finished word stops the timer and ends play
        // in the same frame.
        if(MyGameState.Trim().Equals(GAMESTATE_PLAYING)) {
            if(GetIsCompleted()) {
                StopCoroutine(MyTimerCoroutine);
                MyGameState = GAMESTATE_ENDED;
            }

            SetTargetsSpawn();
        }
    }

    protected override int GetTimerMax() {
        // Round length in seconds; SetTimerStart adds one per second until it reaches this.
        int aResult = 10;
        return aResult;
    }

    protected virtual void SetTargetsSpawn() {
        GameObject target;
        // Only one target exists at a time: while any active clone is found, no new one spawns.
        target = GameObject.Find(string.Empty + string.Format("{0} {1}{2}", string.Empty + GetModuleName(), @"Target",@"(Clone)"));
        if(target != null) {
            return;
        }

        target = (GameObject)Instantiate(MyTarget);
        if(target.GetComponent<NewsHunt_Target>() == null) {
            target.AddComponent<NewsHunt_Target>();
        }

        if(MyList != null) {
            // Set after Instantiate returns; the clone's Start runs later, so its SetItems reads
            // this new index.
            MyCharacterIndex = Random.Range(0, GetToken().Length);
        }
    }


    //--------

    protected virtual bool GetIsCompleted() {
        // Completed means a non-empty word whose slots are all filled, so the attempts string
        // equals the word; an empty word, as from an out-of-range token index, never completes.
        var aResult = false;

        if(MyList == null) {
            return aResult;
        }

        if(GetToken().Length > 0 && GetToken().Equals(new string(MyAttempts))) {
            aResult = true;
        }

        return aResult;
    }

    protected override string GetGameStatus() {
        string aResult = string.Empty;

        // Shows the word with unfilled letters as '-', e.g. "n-w-".
        var aAttempts = new string(MyAttempts);

        // Each language adds its own lines; a preference other than english, chinese or spanish
        // adds nothing for that part.
        if(GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals(@"english")) {
            aResult += string.Format(@"{0}:{1} ", "Time", MyTimer);
            aResult += string.Format(@"{0}:{1}" + "\r\n", "Attempts", aAttempts);
        }

        if(GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals(@"chinese")) {
            aResult += string.Format(@"{0}:{1} ", "時間", MyTimer);
            aResult += string.Format(@"{0}:{1}" + "\r\n", "完成的", aAttempts);
        }

        if(GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals(@"spanish")) {
            aResult += string.Format(@"{0}:{1} ", "Hora", MyTimer);
            aResult += string.Format(@"{0}:{1}" + "\r\n", "Los intentos", aAttempts);
        }

        if(MyGameState.Trim().Equals(GAMESTATE_ENDED)) {
            if(GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals(@"english")) {
                aResult += string.Format(@"{0}" + "\r\n", "Game Ended. Tap Again.");
            }
            if(GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals(@"chinese")) {
                aResult += string.Format(@"{0}" + "\r\n", "比賽結束了。再次點擊。");
            }
            if(GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals(@"spanish")) {
                aResult += string.Format(@"{0}" + "\r\n", "Juego terminó. Toque de nuevo.");
            }

            // On a completed word the headline is shown, cut to its first 50 characters plus
            // "..."; an 80-character title shows characters 0 to 49.
            if(GetIsCompleted()) {
                aResult += string.Format(@"{0}" + "\r\n", string.Empty + MyList[MyListIndex]["title"].Value.Substring(0, Mathf.Min(50, MyList[MyListIndex]["title"].Value.Length)) + "...");
            }
        }

        if((MyGameState.Trim().Equals(GAMESTATE_READY))) {
            if(GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals(@"english")) {
                aResult += string.Format(@"{0}" + "\r\n", "Tap Background to Start.");
            }
            if(GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals(@"chinese")) {
                aResult += string.Format(@"{0}" + "\r\n", "點擊背景啟動。");
            }
            if(GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals(@"spanish")) {
                aResult += string.Format(@"{0}" + "\r\n", "Toque fondo para empezar.");
            }
        }

        if((MyGameState.Trim().Equals(GAMESTATE_READY))) {
            if(GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals(@"english")) {
                aResult += string.Format(@"{0}" + "\r\n", "Goal: Find the news.");
            }
            if(GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals(@"chinese")) {
                aResult += string.Format(@"{0}" + "\r\n", "目的：尋找新聞。");
            }
            if(GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals(@"spanish")) {
                aResult += string.Format(@"{0}" + "\r\n", "Objetivo: Encuentra las noticias.");
            }
        }

        aResult += string.Empty;
        return aResult;
    }

    /// <summary>
    /// Fills the first unattempted slot whose letter equals the first character of aString, and
    /// only that one. For the word "noon" starting at "----", a hit on o gives "-o--" and a second
    /// one "-oo-"; a letter not in the word, or one whose slots are all filled, changes nothing.
    /// </summary>
    public virtual void SetAttempt(string aString) {
        for(int i = 0; i < MyAttempts.Length; i++) {
            if(MyAttempts[i] == MyNotAttempted) {
                if(GetToken()[i].Equals(aString[0])) {
                    MyAttempts[i] = aString[0];
                    break;
                }
            }
        }
    }

    public string GetToken() {
        string aResult = string.Empty;

        if(MyList == null) {
            return aResult;
        }

        // ElementAtOrDefault gives null past the last token, and concatenating with string.Empty
        // turns that into an empty string, so an index past the end yields an empty token instead
        // of throwing.
        aResult = string.Empty + System.Linq.Enumerable.ElementAtOrDefault(MyList[MyListIndex]["title"].Value.Split(MyTokenSeparators, System.StringSplitOptions.RemoveEmptyEntries), MyTokenIndex);
        return aResult;
    }

    protected override IEnumerator SetTimerStart() {
        float aSeconds = 1.0f;

        // Waits first for the started flag, then for the ready state to end, so counting begins
        // only when play does.
        while (!GetMyFlagStarted()) {
            yield return new WaitForEndOfFrame();
        }

        while (MyGameState.Trim().Equals(GAMESTATE_READY)) {
            yield return new WaitForEndOfFrame();
        }

        MyTimer = 0;
        // Counts whole seconds: the loop exits once MyTimer reaches GetTimerMax (10 after ten
        // waits) or as soon as the state leaves playing.
        while (GetMyFlagStarted()) {
            if (MyTimer >= GetTimerMax()) {
                break;
            }

            if(!MyGameState.Trim().Equals(GAMESTATE_PLAYING)) {
                break;
            }

            MyTimer += 1;
            yield return new WaitForSeconds(aSeconds);
        }

        // Whether by timeout or by leaving play, the state ends up as ended.
        MyGameState = GAMESTATE_ENDED;
        yield return null;
    }
}
