/*
 * Runs a spin-and-catch round. A triangular base at the stage centre rotates while the game is in
 * PLAYING, and each tap reverses its spin and catches a coloured target under the tap. SetItems
 * prepares the base, the ball template and three target clones named by colour. SetUpdate then
 * turns the base and calls SetBalls, which respawns any missing red, green or blue ball and lets
 * physics act on the balls only while playing.
 */
using UnityEngine;
using System.IO;
using System;
using System.Collections;
using SimpleJSON;

public class TripodSpinning_MainCamera : GameTemplate_MainCamera{

#region TripodSpinning simple Components

    protected GameObject MyTarget{ get; set; }
    protected GameObject MyLayerTargets{ get; set; }
    protected GameObject MyBase{ get; set; }
    protected GameObject MyBall{ get; set; }
    /// <summary>
    /// Spin sign of the base: 0 before the first tap, then 1 or -1, flipped by each tap in PLAYING
    /// and reset to 0 in ENDED.
    /// </summary>
    protected int MyDirection{ get; set; }
    public const int SCORE_MAX = 1000;
    /// <summary>
    /// Colour suffixes used in both target and ball names; SetItems and SetBalls loop over them in
    /// the same red, green, blue order.
    /// </summary>
    public const string COLOURTYPE_RED = "red";
    public const string COLOURTYPE_GREEN = "green";
    public const string COLOURTYPE_BLUE = "blue";

    #endregion

#region Monobehaviour Methods

    public TripodSpinning_MainCamera ()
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

#region TripodSpinning methods

    protected override string GetModuleName()
    {
        return GAMEITEM_TRIPODSPINNING;
    }

    /// <summary>
    /// Old coroutines are stopped before new ones start, so an earlier round's timer does not run
    /// alongside the new one.
    /// </summary>
    protected override void SetReset()
    {
        Screen.orientation = ScreenOrientation.Portrait;
        SetItems ();

        StopAllCoroutines ();
        StartCoroutine(SetTapStart());
        StartCoroutine(SetTimerStart());
    }

    protected override void SetGameObjects()
    {
        base.SetGameObjects ();

        if (MyLayerTargets == null) {
            MyLayerTargets = GameObject.Find (string.Format ("{0} {1}", GetModuleName (), "Layer Targets"));
        }
        if (MyTarget == null) {
            MyTarget = GameObject.Find (string.Format ("{0} {1}", GetModuleName (), "Target"));
        }
        if (MyBase == null) {
            MyBase = GameObject.Find (string.Format ("{0} {1}", GetModuleName (), "Base"));
        }
        if (MyBall == null) {
            MyBall = GameObject.Find (string.Format ("{0} {1}", GetModuleName (), "Ball"));
        }        
   }

    protected override void SetItems()
    {
        base.SetItems ();

        // The direction starts at 0, so the base stays still until the first tap sets it to 1.
        MyDirection = 0;

        GameObject aGameObject;

        if (MyLayerTargets != null) {
            aGameObject = MyLayerTargets;
            aGameObject.transform.SetParent (MyStage.transform);
        }

        if (MyBase != null) {
            aGameObject = MyBase;
            aGameObject.transform.SetParent (MyStage.transform);
            Vector3 aVector3 = Vector3.zero;
            aGameObject.transform.localPosition = aVector3;
            // The "Triangle" texture is rescaled in place to a square of the shorter screen side,
            // then made into a centre-pivoted sprite and fitted to the screen.
            Texture2D aTexture2D = Resources.Load ("Triangle", typeof(Texture)) as Texture2D;
            int anInt = (int)(MiniArcadeThree_MainCamera.GetShorterScreenSideLength() * 1f);
            aVector3 = MyMainCamera.GetComponent<Camera> ().WorldToScreenPoint (MyBackground.GetComponent<SpriteRenderer> ().bounds.size);
            TextureScale.Bilinear (aTexture2D, anInt, anInt);
            Rect aRect = new Rect (0, 0, aTexture2D.width, aTexture2D.height);
            Vector2 aVector2 = Vector2.one * 0.5f;
            aGameObject.GetComponent<SpriteRenderer>().sprite = Sprite.Create (aTexture2D, aRect, aVector2);
            SetSpriteScreenFit (aGameObject);

            // A kinematic body keeps the base from being pushed by physics, while the solid
            // polygon collider lets balls collide with it.
            if (aGameObject.GetComponent<Rigidbody2D> () == null) {
                aGameObject.AddComponent<Rigidbody2D> ();
            }
            aGameObject.GetComponent<Rigidbody2D> ().isKinematic = true;
            if (aGameObject.GetComponent<PolygonCollider2D>() == null) {
                aGameObject.AddComponent<PolygonCollider2D> ();
            }
            aGameObject.GetComponent<PolygonCollider2D>().isTrigger = false;
        }

        if (MyBall != null) {
            aGameObject = MyBall;
            // The ball template is moved to the camera's position, and its sprite is rebuilt from
            // its own texture with a centre pivot.
            aGameObject.transform.SetParent (MyMainCamera.transform);
            Vector3 aVector3 = Vector3.zero;
            aGameObject.transform.localPosition = aVector3;
            Texture2D aTexture2D = aGameObject.GetComponent<SpriteRenderer> ().sprite.texture;
            Rect aRect = new Rect (0, 0, aTexture2D.width, aTexture2D.height);
            Vector2 aVector2 = Vector2.one * 0.5f;
            aGameObject.GetComponent<SpriteRenderer>().sprite = Sprite.Create (aTexture2D, aRect, aVector2);

            if (aGameObject.GetComponent<Rigidbody2D> () == null) {
                aGameObject.AddComponent<Rigidbody2D> ();
            }
            aGameObject.GetComponent<Rigidbody2D> ().isKinematic = true;
            aGameObject.GetComponent<Rigidbody2D> ().isKinematic = false;
        }

        if (MyTarget != null) {
            aGameObject = MyTarget;
            aGameObject.transform.SetParent (MyMainCamera.transform);
            Vector3 aVector3 = Vector3.zero;
            aGameObject.transform.localPosition = aVector3;
            GameObject aTarget;

            string aName = string.Format ("{0} {1}", GetModuleName (), "Target");
            MiniArcadeThree_MainCamera.DestroyByPrefix (string.Empty + aName);

            string[] someStrings = { COLOURTYPE_RED, COLOURTYPE_GREEN, COLOURTYPE_BLUE };
            foreach (var aString in someStrings) {
                // Each clone is named "<module> Target <colour>", matching the space-ended prefix
                // that SetControlHandle tests, and gets a TripodSpinning_Target if it lacks one.
                aTarget = GameObject.Instantiate (aGameObject) as GameObject;
                aTarget.name = string.Format ("{0} {1}", string.Empty + aName, string.Empty + aString);
                if (aTarget.GetComponent<TripodSpinning_Target> () == null) {
                    aTarget.AddComponent<TripodSpinning_Target> ();
                }
            }
        }
    }

    /// <summary>
    /// The first tap in READY starts play and sets the direction to 1. In PLAYING every tap flips
    /// the direction, hit or miss, and then a zero-direction RaycastAll tests the tap point and
    /// calls SetCatch on the first target found. In ENDED the direction is zeroed and SetButtonNext
    /// is called.
    /// </summary>
    protected override void SetControlHandle()
    {
        if (Input.GetButtonDown("Fire1") == true) {
            if (Event.current.type.Equals (EventType.MouseDown) == true) {
                if (MyGameState.Trim ().Equals (GAMESTATE_READY) == true) {
                    MyGameState = GAMESTATE_PLAYING;

                    if (MyDirection == 0) {
                        MyDirection = 1;
                    }
                    return;
                }

                if (MyGameState.Trim ().Equals (GAMESTATE_PLAYING) == true) {
                    if (Event.current.type.Equals (EventType.MouseDown) == true) {
                        MyDirection = -1 * MyDirection;
                        Vector3 aPosition = MyMainCamera.GetComponent<Camera>().ScreenToWorldPoint (Input.mousePosition);

                        RaycastHit2D[] aRaycastHit2DAll = Physics2D.RaycastAll (aPosition, Vector3.zero, Mathf.Infinity);

                        foreach (var aRaycastHit2D in aRaycastHit2DAll) {
                            if (aRaycastHit2D.collider == null) {
                                continue;
                            }
                            // The prefix ends with a space, so the three colour clones match but
                            // the template named "<module> Target" does not.
                            if (aRaycastHit2D.collider.gameObject.name.StartsWith (string.Format ("{0} {1} ", GetModuleName (), "Target")) == true) {
                                aRaycastHit2D.collider.gameObject.GetComponent<TripodSpinning_Target>().SetCatch ();
                                break;
                            }
                        }
                    }
                    return;
                }

                if (MyGameState.Trim ().Equals (GAMESTATE_ENDED) == true) {
                    MyDirection = 0;
                    SetButtonNext ();
                    return;
                }
            }
        }
    }

    protected override int GetScoreMax()
    {
        int aValue = TripodSpinning_MainCamera.SCORE_MAX;
        return aValue;
    }

    protected override void SetUpdate()
    {
        base.SetUpdate ();

        if (MyBase != null) {
            GameObject aGameObject = MyBase;
            if (MyGameState.Trim().Equals (GAMESTATE_PLAYING) == true) {
                // MyDirection times 100 gives degrees per second: at 60 frames per second that is
                // about 1.67 degrees per frame, a full turn in 3.6 seconds. The position is then
                // forced back to the world origin.
                float aDegree = MyDirection * 100f * Time.deltaTime;
                aGameObject.transform.RotateAround (aGameObject.transform.position, aGameObject.transform.forward, aDegree);
                aGameObject.transform.position = Vector3.zero;
            }
        }

        // Runs in every state, so missing balls are respawned even before play starts.
        SetBalls ();
    }

    protected override int GetTimerMax()
    {
        // Caps the round timer at 100 for this game.
        int anInt = 100;
        return anInt;
    }

    /// <summary>
    /// Looks up each ball by the name "&lt;module&gt; Ball &lt;colour&gt;". A missing one, whether
    /// on the first frame or after a ball destroyed itself offscreen, is cloned from MyBall and
    /// placed 0.75 above the stage origin. It is then turned about the world origin by 0, 120 or
    /// 240 degrees, so the three start a third of a turn apart, and is coloured and given a
    /// TripodSpinning_Ball.
    /// </summary>
    protected virtual void SetBalls()
    {
        GameObject aGameObject;
        string aString;
        Vector3 aVector3;
        Color aColour;

        string[] someStrings = { COLOURTYPE_RED, COLOURTYPE_GREEN, COLOURTYPE_BLUE };
        foreach (var aItem in someStrings) {
            aString = string.Empty + string.Format ("{0} {1} {2}", GetModuleName (), "Ball", aItem);
            aGameObject = GameObject.Find (string.Empty + aString);
            if (aGameObject == null) {
                aGameObject = GameObject.Instantiate (MyBall) as GameObject;
                aGameObject.name = string.Empty + aString;
                aGameObject.transform.SetParent (MyStage.transform);
                aVector3 = Vector3.zero;
                aVector3.y = 0.75f;
                aGameObject.transform.localPosition = aVector3;
                aColour = aGameObject.GetComponent<SpriteRenderer> ().color;
                if (aItem.Trim ().Equals (COLOURTYPE_RED) == true) {
                    aColour = Color.red;
                    aGameObject.transform.RotateAround (Vector3.zero, aGameObject.transform.forward, 0f);
                }
                if (aItem.Trim ().Equals (COLOURTYPE_GREEN) == true) {
                    aColour = Color.green;
                    aGameObject.transform.RotateAround (Vector3.zero, aGameObject.transform.forward, 120f);
                }
                if (aItem.Trim ().Equals (COLOURTYPE_BLUE) == true) {
                    aColour = Color.blue;
                    aGameObject.transform.RotateAround (Vector3.zero, aGameObject.transform.forward, 240f);
                }
                aGameObject.GetComponent<SpriteRenderer> ().color = aColour;

                if (aGameObject.GetComponent<TripodSpinning_Ball> () == null) {
                    aGameObject.AddComponent<TripodSpinning_Ball> ();
                }
            }

            if (aGameObject != null) {
                // Balls are dynamic only in PLAYING and kinematic otherwise, so gravity and
                // collision responses act on them only during play.
                if (MyGameState.Trim ().Equals (GAMESTATE_PLAYING) == true) {
                    if (aGameObject.GetComponent<Rigidbody2D> ().isKinematic == true) {
                        aGameObject.GetComponent<Rigidbody2D> ().isKinematic = false;
                    }
                } else {
                    if (aGameObject.GetComponent<Rigidbody2D> ().isKinematic == false) {
                        aGameObject.GetComponent<Rigidbody2D> ().isKinematic = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Variant that applies the same PLAYING-dependent kinematic switch to every object found with
    /// the prefix "&lt;module&gt; Ball(Clone) ", skipping null items; it never creates balls.
    /// </summary>
    protected virtual void SetBalls1()
    {
        ArrayList aList = MiniArcadeThree_MainCamera.GetGameObjectsByPrefix (string.Format ("{0} {1}{2} ", GetModuleName (), "Ball", "(Clone)"));

        GameObject aGameObject;
        for (int i = 0; i < aList.Count; i++) {
            if (aList [i] != null) {
                aGameObject = aList [i] as GameObject;
                if (MyGameState.Trim().Equals (GAMESTATE_PLAYING) == true){
                    if (aGameObject.GetComponent<Rigidbody2D>().isKinematic == true) {
                        aGameObject.GetComponent<Rigidbody2D>().isKinematic = false;
                    }
                } else {
                    if (aGameObject.GetComponent<Rigidbody2D>().isKinematic == false) {
                        aGameObject.GetComponent<Rigidbody2D>().isKinematic = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Base status plus the goal line while READY, in "english" or "chinese" only.
    /// </summary>
    protected override string GetGameStatus()
    {
        string aGameStatus = string.Empty + base.GetGameStatus ();

        if (MyGameState.Trim ().Equals (GAMESTATE_READY) == true) {
            if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("english")) {
                aGameStatus += string.Format ("{0}\r\n", "Goal: Tap on Targets.");
            }
            if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("chinese")) {
                aGameStatus += string.Format ("{0}\r\n", "目標：輕觸點擊。");
            }
        }

        aGameStatus += string.Empty;

        return aGameStatus;
    }

    #endregion
}
