/*
 * Drives a two-player side-view fighting stage from the camera object. It clones a scene template
 * player into two copies tagged playertype_a and playertype_b and creates an on-screen joypad.
 * Each frame while playing, it copies the joypad's held buttons into the selected player's action
 * states and turns both players to face each other. Music follows the game state: an opening theme
 * loops while ready, and an ending theme loops once ended, when projectiles are also cleared and
 * the background becomes a splash image. Taps move the state from ready to playing, and from ended
 * on through SetButtonNext. The player class derives from this one, so its overrides replace much
 * of this behaviour on player instances.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(AudioSource))]
public class HanamichiVersusSakuragi_MainCamera:GameTemplate_MainCamera{
    /// <summary>
    /// Joypad instance made by SetJoypad; SetPlayerHandler reads its child named Joypad Controller
    /// for the held buttons.
    /// </summary>
    protected GameObject MyJoypad
    {
        get;
        set;
    }
    /// <summary>
    /// Scene template found by name in SetGameObjects. MyPlayerA and MyPlayerB are both clones of
    /// it, and SetItems parks the template on the stage at local z -10 and quarter scale.
    /// </summary>
    protected GameObject MyPlayer
    {
        get;
        set;
    }
    /// <summary>
    /// Static, so every instance reads the same value, including the player components that derive
    /// from this class. SetItems sets it to playertype_a. SetPlayerHandler, SetTimerStart and
    /// SetPointsUpdate compare player types against it to tell the joypad-driven player from the
    /// other one.
    /// </summary>
    public static string MySelectedPlayer
    {
        get;
        set;
    }

    /// <summary>
    /// Clone tagged playertype_a in SetItems; SetPlayerHandler drives it unless the selected type
    /// is playertype_b.
    /// </summary>
    protected GameObject MyPlayerA
    {
        get;
        set;
    }

    /// <summary>
    /// Clone tagged playertype_b, which the player setup places at local x 2 facing left.
    /// </summary>
    protected GameObject MyPlayerB
    {
        get;
        set;
    }

	// Use this for initialization
	void Start () {
        SetStart();
	}

    // Update is called once per frame
	void Update () {
        SetUpdate();
	}

    /// <summary>
    /// The module name prefixes every object name looked up or built here; for example, the
    /// template player is found as the module name followed by " Player".
    /// </summary>
    protected override string GetModuleName()
    {
        string aString = GAMEITEM_HANAMICHIVERSUSSAKURAGI;
        return aString;
    }

    /// <summary>
    /// Rebuilds items and restarts both coroutines. StopAllCoroutines comes first so a repeated
    /// reset does not leave an older tap or timer coroutine running beside the new ones.
    /// </summary>
    protected override void SetReset()
    {
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        SetItems();
        StopAllCoroutines();
        StartCoroutine(SetTapStart());
        StartCoroutine(SetTimerStart());
    }//End void

    /// <summary>
    /// Sets the game objects.
    /// </summary>
    protected override void SetGameObjects()
    {
        base.SetGameObjects();
        // SetJoypad destroys earlier joypad clones before creating one, so it runs only when this
        // instance holds no joypad.
        if (MyJoypad == null)
        {
            SetJoypad();
        }
        if (MyPlayer == null)
        {
            MyPlayer = GameObject.Find(string.Empty + string.Format("{0} {1}", GetModuleName(), "Player"));
        }
        // Each clone is made only while its slot is empty, so calling this again does not pile up
        // copies. With no template found, neither clone exists and SetItems skips them.
        if (MyPlayerA == null && MyPlayer != null)
        {
            MyPlayerA = GameObject.Instantiate(MyPlayer) as GameObject;
        }
        if (MyPlayerB == null && MyPlayer != null)
        {
            MyPlayerB = GameObject.Instantiate(MyPlayer) as GameObject;
        }
    }//End void

    protected override void SetItems()
    {
        base.SetItems();
        // Resetting the selection here makes the playertype_a clone the joypad-driven one after
        // every reset.
        MySelectedPlayer = "playertype_a";
        SetGameObjects();
        if (MyPlayer != null)
        {
            GameObject aGameObject = MyPlayer;
            // The template is parented to the stage at local z -10 and shrunk to a quarter of its
            // size.
            aGameObject.transform.SetParent(MyStage.transform);
            Vector3 aPos = Vector3.zero;
            aPos.z = -10f;
            aGameObject.transform.localPosition = aPos;
            aPos = Vector3.one;
            aPos *= 0.25f;
            aGameObject.transform.localScale = aPos;
        }
        if (MyPlayerA != null)
        {
            GameObject aGameObject = MyPlayerA;
            // The component is added only when missing, and the type is set right after. The
            // player's own SetUpdate waits for a non-null type before its one-time placement, so
            // that setup can then finish.
            if (aGameObject.GetComponent<HanamichiVersusSakuragi_Player>() == null)
            {
                aGameObject.AddComponent<HanamichiVersusSakuragi_Player>();
            }
            aGameObject.GetComponent<HanamichiVersusSakuragi_Player>().MyPlayerType = "playertype_a";
        }
        if(MyPlayerB!=null)
        {
            GameObject aGameObject = MyPlayerB;
            if (aGameObject.GetComponent<HanamichiVersusSakuragi_Player>() == null)
            {
                aGameObject.AddComponent<HanamichiVersusSakuragi_Player>();
            }
            aGameObject.GetComponent<HanamichiVersusSakuragi_Player>().MyPlayerType = "playertype_b";
        }
    }//End void

    /// <summary>
    /// Sets the control handle.
    /// </summary>
    protected override void SetControlHandle()
    {
        // A tap counts only when Fire1 went down this frame and the current GUI event is a mouse
        // press.
        if (Input.GetButtonDown("Fire1"))
        {
            if (Event.current.type.Equals(EventType.mouseDown))
            {
                if (MyGameState.Trim().Equals(GAMESTATE_READY))
                {
                    MyGameState = GAMESTATE_PLAYING;
                }//End if
                else if (MyGameState.Trim().Equals(GAMESTATE_PLAYING))
                {
                    if (Event.current.type.Equals(EventType.mouseDown))
                    {
                        RaycastHit2D[] aHitsAll;
                        // The tap is converted to world space and cast with a zero direction, so
                        // RaycastAll reports colliders under that point. Hits without a collider
                        // are skipped, and names are matched against the module's cloned target
                        // prefix.
                        Vector3 aPosition = MyMainCamera.GetComponent<Camera>().ScreenToWorldPoint(Input.mousePosition);
                        aHitsAll = Physics2D.RaycastAll(aPosition, Vector3.zero, Mathf.Infinity);
                        foreach (RaycastHit2D aHit in aHitsAll)
                        {
                            if (aHit.collider == null)
                            {
                                continue;
                            }
                            if (aHit.collider.gameObject.name.StartsWith(string.Format("{0} {1}{2}", string.Empty + GetModuleName(), "Target", "(Clone)")))
                            {

                            }//End if
                        }//End For each
                    }//End if
                }//End if
                else if (MyGameState.Trim().Equals(GAMESTATE_ENDED))
                {
                    SetButtonNext();
                }//End if
            }//End if
        }//End if
    }//End void

    /// <summary>
    /// Sets the update.
    /// </summary>
    protected override void SetUpdate()
    {
        base.SetUpdate();
        if (MyGameState != null)
        {
            // An AudioSource is added if the required one is missing, so the GetComponent calls
            // below find one.
            if (gameObject.GetComponent<AudioSource>() == null)
            {
                gameObject.AddComponent<AudioSource>();
            }
            if (MyGameState.Equals(GAMESTATE_READY))
            {
                gameObject.GetComponent<AudioSource>().loop = true;
                // The clip is reassigned every frame, but Play is called only when nothing is
                // playing, so the looping theme is not restarted each frame.
                gameObject.GetComponent<AudioSource>().clip = 
                    Resources.Load("sakuragihanamichi_openingtheme", typeof(AudioClip)) as AudioClip;
                if (!gameObject.GetComponent<AudioSource>().isPlaying)
                {
                    gameObject.GetComponent<AudioSource>().Play();
                }
            }//End if
            else if (MyGameState.Equals(GAMESTATE_ENDED))
            {
                gameObject.GetComponent<AudioSource>().loop = true;
                gameObject.GetComponent<AudioSource>().clip = 
                    Resources.Load("sakuragihanamichi_endingtheme", typeof(AudioClip)) as AudioClip;
                if (!gameObject.GetComponent<AudioSource>().isPlaying)
                {
                    gameObject.GetComponent<AudioSource>().Play();
                }
            }//End if
            else
            {
                // Any state other than ready or ended, such as playing, silences the music.
                if (gameObject.GetComponent<AudioSource>().isPlaying)
                {
                    gameObject.GetComponent<AudioSource>().Stop();
                }
            }//End if
            if (MyGameState.Trim().Equals(GAMESTATE_PLAYING))
            {
                // Player input is copied into action states before facing is recomputed, both once
                // per frame while playing.
                this.SetPlayerHandler();
                this.SetPlayersDirection();
            }//End if
            if (MyGameState.Trim().Equals(GAMESTATE_ENDED))
            {
				// Projectiles are removed by their shared name prefix so none stay on screen after
				// the game ends.
				MiniArcadeThree_MainCamera.DestroyByPrefix(GetModuleName() + " Projectile ");
                Vector2 aVect=Vector2.one*0.5f;
                GameObject aGameObject = MyBackground;
                Texture2D aTexture2D = Resources.Load("sakuragihanamichi_splash", typeof(Texture)) as Texture2D;
                // The splash sprite is built only when the background has none or shows a
                // different texture, compared by texture name. This way Sprite.Create and the
                // screen fit run once rather than every frame; the pivot is the centre (0.5, 0.5).
                if (aGameObject.GetComponent<SpriteRenderer>().sprite == null || aGameObject.GetComponent<SpriteRenderer>().sprite.texture.name != aTexture2D.name)
                {
                    Rect aRect = new Rect(0f, 0f, aTexture2D.width, aTexture2D.height);
                    aGameObject.GetComponent<SpriteRenderer>().sprite = Sprite.Create(aTexture2D, aRect, aVect);
                    SetSpriteScreenFit(aGameObject);
                }//End if
            }//End if
        }//End if
    }//End void

    /// <summary>
    /// Timer maximum handed to the inherited timer logic, which decides its unit.
    /// </summary>
    protected override int GetTimerMax()
    {
        int anInt = 10;
        return anInt;
    }//End void

    /// <summary>
    /// Sets the player handler.
    /// </summary>
    protected virtual void SetPlayerHandler()
    {
        // Without a selected type there is no joypad-driven player, so no action states are
        // written.
        if (MySelectedPlayer == null)
        {
            return;
        }//End if
        ArrayList aButtonStates;
        GameObject aJoypadController = MyJoypad.transform.Find("Joypad Controller").gameObject;
        if (aJoypadController != null)
        {
            aButtonStates = aJoypadController.GetComponent<Joypad_Controller>().GetButtonsStates();
            GameObject aPlayer = MyPlayerA;
            // Player A is the default; only a trimmed value equal to playertype_b selects player
            // B.
            if (MySelectedPlayer.Trim().Equals("playertype_b"))
            {
                aPlayer = MyPlayerB;
            }//End if
            if (aPlayer == null)
            {
                return;
            }//End if
            if (aPlayer.GetComponent<HanamichiVersusSakuragi_Player>() == null)
            {
                return;
            }//End if
            // Each of the six buttons is mirrored into the key with the matching action name:
            // added while held, removed otherwise. After this call the keys present match exactly
            // the buttons currently held, and the player tests each key for null.
            if (aButtonStates.Contains("Left"))
            {
                aPlayer.GetComponent<HanamichiVersusSakuragi_Player>().MyActionStates.Add("actionstate_left", "actionstate_left");
            }//End if
            else
            {
                aPlayer.GetComponent<HanamichiVersusSakuragi_Player>().MyActionStates.Remove("actionstate_left");
            }//End if
            if (aButtonStates.Contains("Right"))
            {
                aPlayer.GetComponent<HanamichiVersusSakuragi_Player>().MyActionStates.Add("actionstate_right", "actionstate_right");
            }//End if
            else
            {
                aPlayer.GetComponent<HanamichiVersusSakuragi_Player>().MyActionStates.Remove("actionstate_right");
            }//End if
            if (aButtonStates.Contains("Up"))
            {
                aPlayer.GetComponent<HanamichiVersusSakuragi_Player>().MyActionStates.Add("actionstate_up", "actionstate_up");
            }//End if
            else
            {
                aPlayer.GetComponent<HanamichiVersusSakuragi_Player>().MyActionStates.Remove("actionstate_up");
            }//End if
            if (aButtonStates.Contains("Down"))
            {
                aPlayer.GetComponent<HanamichiVersusSakuragi_Player>().MyActionStates.Add("actionstate_down", "actionstate_down");
            }//End if
            else
            {
                aPlayer.GetComponent<HanamichiVersusSakuragi_Player>().MyActionStates.Remove("actionstate_down");
            }//End if
            if (aButtonStates.Contains("A"))
            {
                aPlayer.GetComponent<HanamichiVersusSakuragi_Player>().MyActionStates.Add("actionstate_a", "actionstate_a");
            }//End if
            else
            {
                aPlayer.GetComponent<HanamichiVersusSakuragi_Player>().MyActionStates.Remove("actionstate_a");
            }//End if
            if (aButtonStates.Contains("B"))
            {
                aPlayer.GetComponent<HanamichiVersusSakuragi_Player>().MyActionStates.Add("actionstate_b", "actionstate_b");
            }//End if
            else
            {
                aPlayer.GetComponent<HanamichiVersusSakuragi_Player>().MyActionStates.Remove("actionstate_b");
            }//End if
        }//End if
    }//End void

    /// <summary>
    /// Sets the status.
    /// </summary>
    /// <returns>The status.</returns>
    protected override string GetGameStatus()
    {
        // Status text is assembled per language, and each language test is its own if, so any
        // preference other than english, chinese or spanish gives an empty string. Example in
        // english while ready, with timer 10 and score 0: "Time:10 Score:0", a line break, then
        // "Tap to Start."
        string aString = string.Empty;
        if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("english"))
        {
            aString += string.Format("{0}:{1} ", "Time", MyTimer);
            aString += string.Format("{0}:{1}\r\n", "Score", MyScore);
        }//End if
        if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("chinese"))
        {
            aString += string.Format("{0}:{1} ", "時間", MyTimer);
            aString += string.Format("{0}:{1}\r\n", "得分", MyScore);
        }//End if
        if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("spanish"))
        {
            aString += string.Format("{0}:{1} ", "Hora", MyTimer);
            aString += string.Format("{0}:{1}\r\n", "Puntuación", MyScore);
        }//End if
        // The closing line depends on state: ended asks for another tap, ready asks for a first
        // tap, and playing adds nothing.
        if (MyGameState.Trim().Equals(GAMESTATE_ENDED))
        {
            if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("english"))
            {
                aString += string.Format("{0}\r\n", "Game Ended. Tap Again.");
            }//End if
            if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("chinese"))
            {
                aString += string.Format("{0}\r\n", "比賽結束了。再次點擊。");
            }//End if
            if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("spanish"))
            {
                aString += string.Format("{0}\r\n", "Juego terminó. Toque de nuevo.");
            }//End if
        }//End if
        if (MyGameState.Trim().Equals(GAMESTATE_READY))
        {
            if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("english"))
            {
                aString += string.Format("{0}\r\n", "Tap to Start.");
            }//End if
            if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("chinese"))
            {
                aString += string.Format("{0}\r\n", "點擊開始。");
            }//End if
            if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("spanish"))
            {
                aString += string.Format("{0}\r\n", "Toque a Inicio.");
            }//End if
        }//End if
        return aString;
    }//End void

    /// <summary>
    /// Sets the joypad.
    /// </summary>
    protected virtual void SetJoypad()
    {
        // Earlier joypad clones are removed by name before a new one is loaded from Resources.
        MiniArcadeThree_MainCamera.DestroyByPrefix("Joypad Prefab(Clone)");
        this.MyJoypad=GameObject.Instantiate(Resources.Load("Joypad/Joypad Prefab", typeof(GameObject))) as GameObject;
        Vector3 aPos = this.MyJoypad.transform.position;
        // Only z is changed, putting the joypad 5 units along z from the camera; its x and y stay
        // as the prefab set them.
        aPos.z = this.MyMainCamera.transform.position.z + 5f;
        this.MyJoypad.transform.position = aPos;
    }//End Void

    /// <summary>
    /// Sets the players direction.
    /// </summary>
    private void SetPlayersDirection()
    {
        // Facing needs both players; if either is missing, nothing changes.
        if(MyPlayerA==null||MyPlayerB==null)
        {
            return;
        }//End if
        Vector3 aPos;
        // Whoever is further left faces right (+1) and the other faces left (-1). Equal x falls to
        // the else branch, so A faces left and B right. The sign goes onto localScale.x, mirroring
        // the sprite: with A at x -2, B at 2 and scale 0.25, A gets 0.25 and B gets -0.25.
        if(MyPlayerA.transform.position.x<MyPlayerB.transform.position.x)
        {
            foreach(GameObject aPlayer in new GameObject[]{MyPlayerA,MyPlayerB})
            {
                if (aPlayer.Equals(MyPlayerA))
                {
                    aPlayer.GetComponent<HanamichiVersusSakuragi_Player>().MyDirection = HanamichiVersusSakuragi_Player.DIRECTION_RIGHT;
                }//End if
                if (aPlayer.Equals(MyPlayerB))
                {
                    aPlayer.GetComponent<HanamichiVersusSakuragi_Player>().MyDirection = HanamichiVersusSakuragi_Player.DIRECTION_LEFT;
                }//End if
                aPos = aPlayer.transform.localScale;
                // Abs keeps the magnitude, so repeated flips only change the sign and never
                // compound.
                aPos.x = Mathf.Abs(aPos.x) * aPlayer.GetComponent<HanamichiVersusSakuragi_Player>().MyDirection;
                aPlayer.transform.localScale = aPos;
            }//End For each
        }//End if
        else
        {
            foreach (GameObject aPlayer in new GameObject[] { MyPlayerA, MyPlayerB })
            {
                if (aPlayer.Equals(MyPlayerA))
                {
                    aPlayer.GetComponent<HanamichiVersusSakuragi_Player>().MyDirection = HanamichiVersusSakuragi_Player.DIRECTION_LEFT;
                }//End if
                if (aPlayer.Equals(MyPlayerB))
                {
                    aPlayer.GetComponent<HanamichiVersusSakuragi_Player>().MyDirection = HanamichiVersusSakuragi_Player.DIRECTION_RIGHT;
                }//End if
                aPos = aPlayer.transform.localScale;
                aPos.x = Mathf.Abs(aPos.x) * aPlayer.GetComponent<HanamichiVersusSakuragi_Player>().MyDirection;
                aPlayer.transform.localScale = aPos;
            }//End For each
        }//End if
    }//End void
}//End Class
