/*
 * Runs a tap-the-target round. One target at a time appears at a random point in the camera view
 * and shrinks each frame until it is removed, and then SetTargetSpawn places a new one. SetReset
 * clears round state and starts the tap, timer and list coroutines. SetListStart fetches a JSON
 * list, and SetImageStart downloads one texture per kept entry, counting each finished download in
 * MyImagesLoaded. Until every download has reported, targets use random solid colours; after that
 * they show a random downloaded image and carry its index in a hidden "Id" text, which
 * SetOnlineConfigScoreAdd turns into points when SetControlHandle registers a hit.
 */
using UnityEngine;
using System.IO;
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

public class ShootShoot_MainCamera : GameTemplate_MainCamera
{

#region ShootShoot simple Components

    /// <summary>
    /// Template object: each spawn restyles it, then clones it, so the template itself is never the
    /// object that gets shot.
    /// </summary>
    protected GameObject MyTarget{ get; set; }
    protected GameObject MyLayerTargets{ get; set; }
    /// <summary>
    /// Textures for the kept list entries, in the same order as MyTargetList; null until
    /// SetListStart receives a list.
    /// </summary>
    protected Texture2D[] MyTexture2Ds{ get; set; }
    /// <summary>
    /// Counts finished image downloads, whether or not they succeeded; SetTargetSpawn uses images
    /// only once this equals MyTexture2Ds.Length.
    /// </summary>
    protected int MyImagesLoaded{ get; set; }
    /// <summary>
    /// Entries whose gsx$status text is empty, in list order, so index i matches MyTexture2Ds[i]
    /// and the number written into a target's Id.
    /// </summary>
    protected ArrayList MyTargetList{ get; set; }
    /// <summary>
    /// Side length in pixels that every target texture is rescaled to.
    /// </summary>
    protected const int IMAGE_SIDELENGTH = 100;
    public const int SCORE_MAX = 1000;

#endregion

#region Monobehaviour Methods

    public ShootShoot_MainCamera ()
    {
    }

	void Start ()
	{
        SetStart();
	}
	
	void Update ()
	{
        SetUpdate();
	}

#endregion

#region ShootShoot methods

    protected override string GetModuleName()
    {
        return GAMEITEM_SHOOTSHOOT;
    }

    /// <summary>
    /// Old tap, timer and download coroutines are stopped before fresh ones start, so a previous
    /// round cannot keep advancing MyTimer or add to MyImagesLoaded after SetItems has zeroed it.
    /// </summary>
    protected override void SetReset()
    {
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        SetItems ();

        StopAllCoroutines ();
        StartCoroutine(SetTapStart());
        StartCoroutine(SetTimerStart());
        StartCoroutine (SetListStart ());
    }

    /// <summary>
    /// Each lookup runs only while its field is null, so repeated calls keep the first object
    /// found; names take the form "&lt;module&gt; Target".
    /// </summary>
    protected override void SetGameObjects()
    {
        base.SetGameObjects ();

        if (MyLayerTargets == null) {
            MyLayerTargets = GameObject.Find (string.Format ("{0} {1}", GetModuleName (), "Layer Targets"));
        }
        if (MyTarget == null) {
            MyTarget = GameObject.Find (string.Format ("{0} {1}", GetModuleName (), "Target"));
        }        
    }

    /// <summary>
    /// Clearing the textures and the loaded count makes SetTargetSpawn fall back to coloured
    /// squares until the new list's downloads have all reported.
    /// </summary>
    protected override void SetItems()
    {
        base.SetItems ();

        MyTexture2Ds = null;
        MyImagesLoaded = 0;
        MyTargetList = new ArrayList ();

        if (MyLayerTargets != null) {
            MyLayerTargets.transform.SetParent (MyStage.transform);
        }
    }

    /// <summary>
    /// Called every frame while playing, and keeps at most one live target. If a clone exists, its
    /// x and y scale drop by 0.005 and it is destroyed once x falls below 0.01; from scale 1 that
    /// takes about 198 frames. No new target is made in a frame that found a clone.
    /// </summary>
    protected virtual void SetTargetSpawn()
    {
        GameObject aTarget, aStage2;
        Vector2 aPivot;
        Texture2D aTexture2D;
        Color aColour;

        aStage2 = GameObject.Find (string.Format ("{0} {1}", GetModuleName(), "Target(Clone)"));
        if (aStage2 != null) {
            Vector3 aVector3 = aStage2.transform.localScale;
            aVector3.x -= 0.005f;
            aVector3.y -= 0.005f;
            aStage2.transform.localScale = aVector3;

            if (aStage2.transform.localScale.x < 0.01f) {
                Destroy (aStage2);
            }
            return;
        }

        if (MyTarget != null) {
            aTarget = MyTarget;
            aPivot = Vector2.one * 0.5f;
            aTexture2D = new Texture2D (2, 2);

            aColour = Color.white;
            aColour = new Color (UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value);
            // A 2x2 texture of one random colour is stretched to IMAGE_SIDELENGTH square, giving a
            // plain coloured target.
            aTexture2D.SetPixels(new Color[] { aColour, aColour,aColour,aColour});
            TextureScale.Bilinear (aTexture2D, IMAGE_SIDELENGTH, IMAGE_SIDELENGTH);

            string aId = string.Empty;
            // Images are used only after every download has reported. aId keeps the chosen index
            // as text so it can be written to the clone's Id and later matched in
            // SetOnlineConfigScoreAdd; a download that failed leaves its 2x2 placeholder, which
            // can still be picked.
            if ((MyTexture2Ds != null) && (MyTexture2Ds.Length > 0) && (MyTexture2Ds.Length == MyImagesLoaded)) {
                aId = string.Empty + UnityEngine.Random.Range (0, MyTexture2Ds.Length);
                aTexture2D = MyTexture2Ds [int.Parse (aId)];
                // The chosen texture is rescaled in place on each spawn that uses it.
                TextureScale.Bilinear (aTexture2D, IMAGE_SIDELENGTH, IMAGE_SIDELENGTH);
            }

            Rect aRect = new Rect (0, 0, aTexture2D.width, aTexture2D.height);
            aTarget.GetComponent<SpriteRenderer> ().sprite = Sprite.Create (aTexture2D, aRect, aPivot);

            // Parenting the template to the camera at local zero and then back to its old parent
            // moves it to the camera's world position, because SetParent keeps world position by
            // default.
            aStage2 = aTarget.transform.parent.gameObject;
            aTarget.transform.SetParent (MyMainCamera.transform);
            aTarget.transform.localPosition = Vector3.zero;
            aTarget.transform.SetParent (aStage2.transform);

            // A kinematic body and a solid box collider let the point raycast in SetControlHandle
            // hit the clone, which copies both components.
            if (aTarget.GetComponent<Rigidbody2D> () == null) {
                aTarget.AddComponent<Rigidbody2D> ();
            }
            aTarget.GetComponent<Rigidbody2D> ().isKinematic = true;
            if (aTarget.GetComponent<BoxCollider2D> () == null) {
                aTarget.AddComponent<BoxCollider2D> ();
            }
            aTarget.GetComponent<BoxCollider2D> ().isTrigger = false;

            // The template's Id is blanked and hidden, so the clone of a coloured target carries
            // an empty Id and scores SCORE_STEP.
            aTarget.transform.Find("Id").gameObject.GetComponent<TextMesh>().text = string.Empty;
            aTarget.transform.Find("Id").gameObject.GetComponent<Renderer>().enabled = false;

            // Instantiate gives the copy a "(Clone)" suffix, which both the Find at the top of
            // this method and the hit test in SetControlHandle match on.
            aStage2 = GameObject.Instantiate (aTarget) as GameObject;
            aStage2.transform.SetParent (MyLayerTargets.transform);

            Vector3 aVector = Vector3.zero;
            // Only z is kept from the world origin's viewport point. x and y become random values
            // from 0 to 1, so the target lands anywhere in view at the origin's depth.
            aVector = MyMainCamera.GetComponent<Camera>().WorldToViewportPoint (aVector);
            aVector = new Vector3 (UnityEngine.Random.Range (0f, 1f), UnityEngine.Random.Range (0f, 1f), aVector.z);
            aVector = MyMainCamera.GetComponent<Camera>().ViewportToWorldPoint (aVector);

            aStage2.transform.position = aVector;

            if (!aId.Trim().Equals (string.Empty)) {
                aStage2.transform.Find ("Id").gameObject.GetComponent<TextMesh> ().text = string.Empty + aId;
            }
        }
    }

    /// <summary>
    /// In READY, a tap only starts play. In PLAYING, a zero-direction RaycastAll acts as a point
    /// test at the tap's world position, and only the first target clone found is scored and
    /// destroyed. In ENDED, a tap calls SetButtonNext.
    /// </summary>
    protected override void SetControlHandle()
    {
        if (Input.GetButtonDown("Fire1") == true) {
            if (Event.current.type.Equals (EventType.MouseDown) == true) {
                if (MyGameState.Trim ().Equals (GAMESTATE_READY) == true) {
                    MyGameState = GAMESTATE_PLAYING;
                    return;
                }

                if (MyGameState.Trim ().Equals (GAMESTATE_PLAYING) == true) {
                    if (Event.current.type.Equals (EventType.MouseDown) == true) {
                        Vector3 aPosition = MyMainCamera.GetComponent<Camera>().ScreenToWorldPoint (Input.mousePosition);

                        RaycastHit2D[] aRaycastHit2DAll = Physics2D.RaycastAll (aPosition, Vector3.zero, Mathf.Infinity);

                        foreach (var aRaycastHit2D in aRaycastHit2DAll) {
                            if (aRaycastHit2D.collider == null) {
                                continue;
                            }
                            if (aRaycastHit2D.collider.gameObject.name.StartsWith (string.Format ("{0} {1}", GetModuleName (), "Target(Clone)")) == true) {
                                // The collider is disabled before the zero-delay Destroy so the
                                // target cannot be hit again before Unity removes it at the end of
                                // the frame.
                                aRaycastHit2D.collider.gameObject.GetComponent<BoxCollider2D>().enabled = false;
                                SetOnlineConfigScoreAdd(aRaycastHit2D.collider.gameObject);
                                Destroy(aRaycastHit2D.collider.gameObject, 0f);
                                break;
                            }
                        }
                    }
                    return;
                }

                if (MyGameState.Trim ().Equals (GAMESTATE_ENDED) == true) {
                    SetButtonNext ();
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Waits for the start flag, then for play to leave READY, then adds one to MyTimer per second
    /// until it reaches GetTimerMax or the flag clears. Either way the state ends as ENDED; with a
    /// maximum of 60, the round lasts about 60 seconds after the first tap.
    /// </summary>
    protected override IEnumerator SetTimerStart()
    {
        float aSeconds = 1f;

        while (GetMyFlagStarted () == false) {
            yield return new WaitForEndOfFrame ();
        }
        while (MyGameState.Trim ().Equals (GAMESTATE_READY) == true) {
            yield return new WaitForEndOfFrame ();
        }

        MyTimer = 0;
        while (GetMyFlagStarted () == true) {
            if (MyTimer >= GetTimerMax ()) {
                break;
            }
            MyTimer++;
            yield return new WaitForSeconds (aSeconds);
        }
        MyGameState = GAMESTATE_ENDED;
        yield return null;
    }

    protected override void SetUpdate()
    {
        base.SetUpdate ();

        // Targets spawn and shrink only in PLAYING, so they freeze in READY and ENDED.
        if (MyGameState.Trim().Equals (GAMESTATE_PLAYING) == true) {
            SetTargetSpawn ();
        }
    }

    /// <summary>
    /// Fetches the same list and starts SetImageStart for one random entry's gsx$link into the
    /// given texture. Entries are not filtered by gsx$status, and MyTargetList is left untouched.
    /// </summary>
    protected IEnumerator SetListStart1(Texture2D aTexture2D)
    {
        string aLink = "https://targets.example/list";
        WWW aWWW = new WWW (aLink);
        yield return aWWW;

        string aResponse; 
        JSONArray aJsonArray;
        if (aWWW.error == null) {
            aResponse = aWWW.text;
            JSONClass aJsonClass = JSON.Parse (string.Empty + aResponse) as JSONClass;
            aJsonArray = aJsonClass ["feed"] ["entry"].AsArray;
            StartCoroutine (SetImageStart (aTexture2D, aJsonArray [UnityEngine.Random.Range(0, aJsonArray.Count)]["gsx$link"]["$t"].Value));
        } else {
            aResponse = aWWW.error;
            aJsonArray = JSON.Parse ("[]") as JSONArray;
        }

        aWWW.Dispose ();
        yield return null;
    }

    /// <summary>
    /// Same download as SetImageStart, but MyImagesLoaded is not increased.
    /// </summary>
    protected IEnumerator SetImageStart1(Texture2D aTexture2D, string aLink)
    {
        WWW aWWW = new WWW (aLink);
        yield return aWWW;

        // The texture is loaded only when some bytes arrived, so an empty reply leaves it as it
        // was.
        if (aWWW.bytesDownloaded > 0) {
            aWWW.LoadImageIntoTexture (aTexture2D);
        }

        aWWW.Dispose ();
        yield return null;
    }

    /// <summary>
    /// The reply is read as an object whose feed.entry holds an array, and any entry with a
    /// non-empty gsx$status is skipped. Kept entries go into MyTargetList and their gsx$link into
    /// aList in the same order. On a request error nothing is loaded, MyTexture2Ds stays null, and
    /// targets stay coloured.
    /// </summary>
    protected IEnumerator SetListStart()
    {
        string aLink = "https://targets.example/list";
        WWW aWWW = new WWW (aLink);
        yield return aWWW;

        string aResponse; 
        JSONArray aJsonArray;
        if (aWWW.error == null) {
            aResponse = aWWW.text;
            JSONClass aJsonClass = JSON.Parse (string.Empty + aResponse) as JSONClass;
            aJsonArray = aJsonClass ["feed"] ["entry"].AsArray;

            ArrayList aList = new ArrayList ();

            MyTargetList = new ArrayList ();
            for (int i = 0; i < aJsonArray.Count; i++) {
                if (aJsonArray [i] ["gsx$status"] ["$t"].Value.Trim().Equals(string.Empty) == false) {
                    continue;
                }
                MyTargetList.Add(aJsonArray[i]);
                aList.Add (aJsonArray [i] ["gsx$link"] ["$t"].Value);
            }

            // A 2x2 placeholder is created for each link so the downloads can fill it in place;
            // they run side by side and may finish in any order.
            MyTexture2Ds = new Texture2D[aList.Count];
            for (int i = 0; i < aList.Count; i++) {
                MyTexture2Ds [i] = new Texture2D (2, 2);
                StartCoroutine (SetImageStart (MyTexture2Ds[i], aList[i] as string));
            }
        } else {
            aResponse = aWWW.error;
            aJsonArray = JSON.Parse ("[]") as JSONArray;
        }

        aWWW.Dispose ();
        yield return null;
    }

    /// <summary>
    /// Builds the status text only for "english" or "chinese"; any other language gives an empty
    /// string. In English it reads "Time:&lt;timer&gt;/&lt;max&gt; Score:&lt;score&gt;", followed
    /// by an end prompt in ENDED, or by the start and goal lines in READY.
    /// </summary>
    protected override string GetGameStatus()
    {
        string aGameStatus = string.Empty;

        if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("english")) {
            aGameStatus += string.Format ("{0}:{1}/{2} ", "Time", MyTimer, GetTimerMax ());
            aGameStatus += string.Format ("{0}:{1}\r\n", "Score", MyScore);
        }
        if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("chinese")) {
            aGameStatus += string.Format ("{0}:{1}/{2} ", "時間", MyTimer, GetTimerMax ());
            aGameStatus += string.Format ("{0}:{1}\r\n", "得分", MyScore);
        }

        if (MyGameState.Trim ().Equals (GAMESTATE_ENDED) == true) {
            if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("english")) {
                aGameStatus += string.Format ("{0}\r\n", "Game Ended. Tap Again.");
            }
            if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("chinese")) {
                aGameStatus += string.Format ("{0}\r\n", "比賽結束了。再次點擊。");
            }
        }

        if (MyGameState.Trim ().Equals (GAMESTATE_READY) == true) {
            if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("english")) {
                aGameStatus += string.Format ("{0}\r\n", "Tap to Start.");
            }
            if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("chinese")) {
                aGameStatus += string.Format ("{0}\r\n", "點擊開始。");
            }
        }

        if (MyGameState.Trim ().Equals (GAMESTATE_READY) == true) {
            if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("english")) {
                aGameStatus += string.Format ("{0}\r\n", "Goal: Tap on Targets.");
            }
            if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("chinese")) {
                aGameStatus += string.Format ("{0}\r\n", "目標：輕觸點擊。");
            }
        }

        return aGameStatus;
    }

    protected IEnumerator SetImageStart(Texture2D aTexture2D, string aLink)
    {
        WWW aWWW = new WWW (aLink);
        yield return aWWW;

        if (aWWW.bytesDownloaded > 0) {
            aWWW.LoadImageIntoTexture (aTexture2D);
        }
        // The count rises for every finished request, failed ones included, so SetTargetSpawn's
        // all-loaded test becomes true even when some images never arrived.
        MyImagesLoaded++;

        aWWW.Dispose ();
        yield return null;
    }

    protected override int GetScoreMax()
    {
        int aValue = ShootShoot_MainCamera.SCORE_MAX;
        return aValue;
    }

    /// <summary>
    /// Compares the hit target's Id text with each index of MyTargetList and adds the matching
    /// entry's gsx$points; an empty or unmatched Id adds SCORE_STEP. The sum is clamped between
    /// SCORE_MIN and GetScoreMax(): a score of 980 plus an entry worth 50 becomes 1000.
    /// </summary>
    protected virtual void SetOnlineConfigScoreAdd(GameObject aGameObject)
    {
        if (aGameObject == null) {
            return;
        }

        for (int i = 0; i < MyTargetList.Count; i++) {
            if (aGameObject.transform.Find ("Id").gameObject.GetComponent<TextMesh> ().text.Trim ().Equals (string.Empty + i) == true) {
                MyScore = Mathf.Clamp (MyScore + (MyTargetList [i] as JSONClass) ["gsx$points"] ["$t"].AsInt, SCORE_MIN, GetScoreMax());
                return;
            }
        }
        MyScore = Mathf.Clamp (MyScore + SCORE_STEP, SCORE_MIN, GetScoreMax());
    }

    /// <summary>
    /// Alternative status: the base status text plus the goal line while READY.
    /// </summary>
    protected string GetGameStatus2()
    {
        string aGameStatus = base.GetGameStatus ();

        if (MyGameState.Trim ().Equals (GAMESTATE_READY) == true) {
            if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("english")) {
                aGameStatus += string.Format ("{0}\r\n", "Goal: Tap on Targets.");
            }
            if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("chinese")) {
                aGameStatus += string.Format ("{0}\r\n", "目標：輕觸點擊。");
            }
        }

        return aGameStatus;
    }

    #endregion
}
