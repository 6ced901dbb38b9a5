/*
 * Runs one round of a landscape shooting game from the main camera. It finds scene objects by
 * module-prefixed names, resets the score and object parenting, and moves the game state on taps
 * from ready to playing and on from ended. While playing, each frame it keeps one target clone
 * alive at a screen edge and copies the joypad's pressed buttons into the player's action-state
 * object, which WordName_Player reads in its own update. Projectiles report hits back through
 * SetPointsAdd, and GetGameStatus shows the timer, score and prompts in the preferred language.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

using UnityEngine;
using UnityEngine.UI;

using SimpleJSON;

public partial class WordName_MainCamera : GameTemplate_MainCamera
{
    /// <summary>
    /// Template target; the clones of it are what the player shoots. SetItems parks it under the
    /// camera.
    /// </summary>
    protected GameObject MyTarget { get; set; }
    /// <summary>
    /// Parent for spawned target clones.
    /// </summary>
    protected GameObject MyLayerTargets { get; set; }
    /// <summary>
    /// Joypad instance created by SetJoypad; SetPlayerHandler reads button states from its "Joypad
    /// Controller" child.
    /// </summary>
    protected GameObject MyJoypad { get; set; }

    protected GameObject MyPlayer { get; set; }
    /// <summary>
    /// Score, zeroed by SetItems and changed in this code only through SetPointsAdd, which clamps
    /// it.
    /// </summary>
    public int MyPoints { get; set; }
    // Use this for initialization
    void Start()
    {
        this.SetStart();
    }

    // Update is called once per frame
    void Update()
    {
        this.SetUpdate();
    }

    protected override string GetModuleName()
    {
        // Prefix for every scene-object lookup below and for the clone names matched when spawning
        // and hit testing.
        string rStr = GAMEITEM_WORDNAME;
        return rStr;
    }

    protected override void SetReset()
    {
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        this.SetItems();

        // Stopping first keeps a second reset from leaving earlier tap and timer coroutines
        // running alongside the new ones.
        this.StopAllCoroutines();
        this.StartCoroutine(this.SetTapStart());
        this.StartCoroutine(this.SetTimerStart());
    }

    protected override void SetGameObjects()
    {
        base.SetGameObjects();

        // Each lookup runs only while its field is null, so repeated calls leave found objects
        // alone; a name missing from the scene leaves the field null, which later steps check.
        if(this.MyLayerTargets == null)
        {
            this.MyLayerTargets = GameObject.Find(string.Format("{0} {1}", this.GetModuleName(), "Layer Targets"));
        }
        if(this.MyTarget == null)
        {
            this.MyTarget = GameObject.Find(string.Format("{0} {1}", this.GetModuleName(), "Target"));
        }

        if(this.MyJoypad == null)
        {
            // The joypad is created rather than searched for; subclasses override SetJoypad to
            // skip this.
            this.SetJoypad();
        }

        if(this.MyPlayer == null)
        {
            this.MyPlayer = GameObject.Find(string.Format("{0} {1}", this.GetModuleName(), "Player"));
        }
    }

    protected override void SetItems()
    {
        base.SetItems();

        this.MyPoints = 0;

        GameObject gameObjectLocal;
        // The target layer and the player go under the stage, the player at the stage's local
        // origin, while the template target goes under the camera at its local origin.
        if(this.MyLayerTargets != null)
        {
            gameObjectLocal = this.MyLayerTargets;
            gameObjectLocal.transform.SetParent(this.MyStage.transform);
        }

        Vector3 vector3Local;
        if(this.MyTarget != null)
        {
            gameObjectLocal = this.MyTarget;
            gameObjectLocal.transform.SetParent(this.MyMainCamera.transform);
            vector3Local = Vector3.zero;
            gameObjectLocal.transform.localPosition = vector3Local;
        }

        if(this.MyPlayer != null)
        {
            gameObjectLocal = this.MyPlayer;
            gameObjectLocal.transform.SetParent(this.MyStage.transform);
            vector3Local = Vector3.zero;
            gameObjectLocal.transform.localPosition = vector3Local;
        }
    }

    protected override void SetControlHandle()
    {
        // Taps advance the state: ready becomes playing, and in the ended state the tap calls
        // SetButtonNext; each branch returns, so one tap makes at most one transition.
        if(Input.GetButtonDown("Fire1"))
        {
            if (Event.current.type.Equals(EventType.MouseDown))
            {
                if (this.MyGameState.Trim().Equals(GAMESTATE_READY))
                {
                    this.MyGameState = GAMESTATE_PLAYING;
                    return;
                }

                if (this.MyGameState.Trim().Equals(GAMESTATE_PLAYING))
                {
                    if (Event.current.type.Equals(EventType.MouseDown))
                    {
                        RaycastHit2D[] raycastHitsLocal;

                        // A zero direction makes the cast report the colliders lying under the
                        // tapped world point rather than along a ray.
                        Vector2 vector2Local = this.MyMainCamera.GetComponent<Camera>().ScreenToWorldPoint(Input.mousePosition);
                        raycastHitsLocal = Physics2D.RaycastAll(vector2Local, Vector2.zero, Mathf.Infinity);

                        foreach (RaycastHit2D raycastHitLocal in raycastHitsLocal)
                        {
                            if (raycastHitLocal.collider == null)
                            {
                                continue;
                            }

                            if (raycastHitLocal.collider.gameObject.name.StartsWith(string.Format("{0} {1}{2}", string.Empty + this.GetModuleName(), "Target", "(Clone)")))
                            {
                            }
                        }
                    }
                    return;
                }

                if (this.MyGameState.Trim().Equals(GAMESTATE_ENDED))
                {
                    this.SetButtonNext();
                    return;
                }
            }

            return;
        }
    }

    protected override void SetUpdate ()
    {
        // The base update runs first; the player sprite is hidden in every state except playing,
        // where SetPlayerHandler enables it again.
        base.SetUpdate();

        if(this.MyGameState.Trim().Equals(GAMESTATE_PLAYING))
        {
            this.SetTargetsSpawn();
            this.SetPlayerHandler();
        }
        else
        {
            GameObject gameObjectLocal = this.MyPlayer;
            if(gameObjectLocal != null)
            {
                gameObjectLocal.GetComponent<SpriteRenderer>().enabled = false;
            }
        }
    }

    protected override int GetTimerMax()
    {
        // Maximum value handed to the base template's timer for this module.
        int rInt = 10;
        return rInt;
    }

    protected virtual void SetTargetsSpawn()
    {
        // Unity names an instance "<original>(Clone)", so this finds a live clone of the template
        // target; while one exists it only turns 1 degree per frame about its own forward axis and
        // no new target spawns. Once a projectile destroys it, the lookup fails and a fresh one is
        // made.
        GameObject gameObjectNext = GameObject.Find(string.Empty + string.Format("{0} {1}{2}", string.Empty + this.GetModuleName(), "Target", "(Clone)"));
        if(gameObjectNext != null)
        {
            gameObjectNext.transform.RotateAround(gameObjectNext.transform.position, gameObjectNext.transform.forward, 1f);
            return;
        }

        GameObject gameObjectClone;

        Vector3 vector3Local;
        int intSwitch = 1;

        // Range(0, 2) on ints excludes 2, so the side is picked with equal odds: 0 flips to the
        // left edge (-1), 1 keeps the right edge.
        if(UnityEngine.Random.Range(0, 2) == 0)
        {
            intSwitch = -1;
        }

        gameObjectClone = GameObject.Instantiate(this.MyTarget) as GameObject;

        // The clone is fitted to the screen first and then shrunk to a tenth of that size.
        this.SetSpriteScreenFit(gameObjectClone);
        gameObjectClone.transform.localScale *= 0.1f;

        gameObjectClone.transform.SetParent(this.MyLayerTargets.transform);
        // Worked example: background centred at (0,0,0), 20 wide and 8 tall, intSwitch -1: x = 0 +
        // 20*0.5*-1 = -10, y = 0 + 1 + a random value up to 2, z = -1. The target appears at an
        // edge, slightly above centre, in front of the background.
        vector3Local = this.MyBackground.transform.position;
        vector3Local = new Vector3(//
            vector3Local.x + (this.MyBackground.GetComponent<SpriteRenderer>().bounds.size.x * 0.5f * intSwitch), //
            vector3Local.y + 1f + UnityEngine.Random.Range(0f, this.MyBackground.GetComponent<SpriteRenderer>().bounds.size.y * 0.25f), //
            vector3Local.z - 1f//
            );

        gameObjectClone.transform.position = vector3Local;

        // Hides the renderer of the clone's "Id" child; making the collider a trigger means
        // projectile contacts arrive as trigger events.
        gameObjectClone.transform.Find("Id").gameObject.GetComponent<Renderer>().enabled = false;
        if(gameObjectClone.GetComponent<BoxCollider2D>() != null)
        {
            gameObjectClone.GetComponent<BoxCollider2D>().isTrigger = true;
        }
    }

    protected virtual void SetPlayerHandler()
    {
        GameObject gameObjectLocal;
        ArrayList arrayListLocal;

        gameObjectLocal = this.MyPlayer;
        if(gameObjectLocal != null)
        {
            if(!gameObjectLocal.GetComponent<SpriteRenderer>().enabled)
            {
                gameObjectLocal.GetComponent<SpriteRenderer>().enabled = true;
            }
        }

        gameObjectLocal = this.MyJoypad.transform.Find("Joypad Controller").gameObject;
        if(gameObjectLocal != null)
        {
            // Each frame every action key is added while its button is in the pressed list and
            // removed otherwise, so the player's object mirrors the buttons currently held.
            arrayListLocal = gameObjectLocal.GetComponent<Joypad_Controller>().GetButtonsStates();

            if(arrayListLocal.Contains("Left"))
            {
                this.MyPlayer.GetComponent<WordName_Player> ().MyActionStates.Add("Left", "Left");
            }
            else
            {
                this.MyPlayer.GetComponent<WordName_Player> ().MyActionStates.Remove("Left");
            }

            if(arrayListLocal.Contains("Right"))
            {
                this.MyPlayer.GetComponent<WordName_Player> ().MyActionStates.Add("Right", "Right");
            }
            else
            {
                this.MyPlayer.GetComponent<WordName_Player> ().MyActionStates.Remove("Right");
            }

            if(arrayListLocal.Contains("A"))
            {
                this.MyPlayer.GetComponent<WordName_Player> ().MyActionStates.Add("A", "A");
            }
            else
            {
                this.MyPlayer.GetComponent<WordName_Player> ().MyActionStates.Remove("A");
            }

            if(arrayListLocal.Contains("B"))
            {
                this.MyPlayer.GetComponent<WordName_Player> ().MyActionStates.Add("B", "B");
            }
            else
            {
                this.MyPlayer.GetComponent<WordName_Player> ().MyActionStates.Remove("B");
            }
        }
    }

    public void SetPointsAdd (int aPoints)
    {
        // The sum is clamped into 0..GetScoreMax(); for example, 5 points plus -10 gives 0, never
        // a negative score.
        this.MyPoints = Mathf.Clamp (this.MyPoints + aPoints, 0, this.GetScoreMax ());
    }

    protected override string GetGameStatus ()
    {
        // The three language blocks are independent ifs, and a preferred language matching none of
        // them leaves the string empty. Example for English with timer 7 and 30 points: "Time:7
        // Score:30" followed by CRLF.
        string rStr = string.Empty;
        if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("english"))
        {
            rStr += string.Format ("{0}:{1} ", "Time", this.MyTimer);
            rStr += string.Format ("{0}:{1}\r\n", "Score", this.MyPoints);
        }
        if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("chinese"))
        {
            rStr += string.Format ("{0}:{1} ", "時間", this.MyTimer);
            rStr += string.Format ("{0}:{1}\r\n", "得分", this.MyPoints);
        }
        if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("spanish"))
        {
            rStr += string.Format ("{0}:{1} ", "Hora", this.MyTimer);
            rStr += string.Format ("{0}:{1}\r\n", "Puntuación", this.MyPoints);
        }

        // Prompt lines are appended only in the ended and ready states.
        if (this.MyGameState.Trim().Equals(GAMESTATE_ENDED))
        {
            if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("english"))
            {
                rStr += string.Format ("{0}\r\n", "Game Ended. Tap Again.");
            }
            if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("chinese"))
            {
                rStr += string.Format ("{0}\r\n", "比賽結束了。再次點擊。");
            }
            if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("spanish"))
            {
                rStr += string.Format ("{0}\r\n", "Juego terminó. Toque de nuevo.");
            }
        }

        if (this.MyGameState.Trim().Equals(GAMESTATE_READY))
        {
            if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("english"))
            {
                rStr += string.Format ("{0}\r\n", "Tap to Start.");
            }
            if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("chinese"))
            {
                rStr += string.Format ("{0}\r\n", "點擊開始。");
            }
            if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("spanish"))
            {
                rStr += string.Format ("{0}\r\n", "Toque a Inicio.");
            }
        }

        return rStr;
    }

    protected virtual void SetJoypad()
    {
        // Passes DestroyByPrefix the name Unity gives instances of this prefab, then instantiates
        // a new one loaded from "Joypad/Joypad Prefab" in Resources.
        MiniArcadeThree_MainCamera.DestroyByPrefix("Joypad Prefab" + "(Clone)");
        this.MyJoypad = Instantiate(Resources.Load("Joypad/" + "Joypad Prefab", typeof(GameObject))) as GameObject;
    }
}
