/*
 * Controls one fighter on the stage. Each instance is tagged playertype_a or playertype_b by the
 * camera and places itself once that tag appears. Every frame it clamps itself to the background,
 * runs a simple jump arc and feeds animator parameters. While the camera reports playing, it
 * walks, jumps and shoots from the action-state keys written from the joypad; the non-selected
 * player instead jumps or shoots at random every two seconds through SetTimerStart. Because the
 * class derives from the camera class, several overrides here keep camera behaviour such as joypad
 * creation, player cloning and tap handling from running on a player.
 */
using UnityEngine;
using System;
using System.Collections;

public class HanamichiVersusSakuragi_Player : HanamichiVersusSakuragi_MainCamera
{
    /// <summary>
    /// Type tags; the camera compares them with the static MySelectedPlayer to pick the
    /// joypad-driven player.
    /// </summary>
    public const string PLAYERTYPE_A = "playertype_a";
    public const string PLAYERTYPE_B = "playertype_b";
    /// <summary>
    /// Keys of MyActionStates; the camera writes a key, with its own name as value, while the
    /// matching button is held.
    /// </summary>
    public const string ACTIONSTATE_LEFT = "actionstate_left";
    public const string ACTIONSTATE_RIGHT = "actionstate_right";
    public const string ACTIONSTATE_UP = "actionstate_up";
    public const string ACTIONSTATE_DOWN = "actionstate_down";
    public const string ACTIONSTATE_A = "actionstate_a";
    public const string ACTIONSTATE_B = "actionstate_b";
    /// <summary>
    /// Integer directions double as signs: MyDirection multiplies localScale.x and the start
    /// offset, and MyJumpDirection is added to x during a jump.
    /// </summary>
    public const int DIRECTION_LEFT = -1;
    public const int DIRECTION_RIGHT = 1;
    public const int DIRECTION_NONE = 0;
    /// <summary>
    /// String jump phases held in MyJumpState: up while rising, down while falling, null when
    /// grounded.
    /// </summary>
    public const string DIRECTION_UP = "direction_up";
    public const string DIRECTION_DOWN = "direction_down";
    public const string DIRECTION_NULL = "direction_null";
    /// <summary>
    /// Jump peak above the background's centre y, which serves as ground level.
    /// </summary>
    public const float OFFSET_JUMPHEIGHTMAX = 4f;

    /// <summary>
    /// Held actions keyed by the ACTIONSTATE constants; a missing key reads as null, which is how
    /// SetUpdate and SetJump tell that a button is up.
    /// </summary>
    public SimpleJSON.JSONClass MyActionStates
    {
        get;
        set;
    }

    public int MyDirection
    {
        get;
        set;
    }

    public string MyPlayerType
    {
        get;
        set;
    }

    /// <summary>
    /// True when y is at or below the background's centre y; input-driven walking, jumping and
    /// shooting all require it.
    /// </summary>
    public bool MyGrounded
    {
        get;
        set;
    }

    protected Animator MyAnimator
    {
        get;
        set;
    }

    /// <summary>
    /// Last clamped y, passed to the animator as aVerticalMovement.
    /// </summary>
    private float MyVerticalMovement
    {
        get;
        set;
    }

    /// <summary>
    /// Set true when a left or right key is held while grounded, and false when neither is held;
    /// while airborne with a key held, it keeps its last value.
    /// </summary>
    private bool MyHorizontalMovement
    {
        get;
        set;
    }

    public int MyJumpDirection
    {
        get;
        set;
    }

    public string MyJumpState
    {
        get;
        set;
    }

    public bool IsShooting
    {
        get;
        set;
    }

    public int MyPoints
    {
        get;
        set;
    }

    /// <summary>
    /// Guards the one-time placement in SetUpdate, which waits until MyPlayerType is set.
    /// </summary>
    bool MyInitRun
    {
        get;
        set;
    }

	// Use this for initialization
	void Start () {
        SetStart();
	}

    // Update is called once per frame
    void Update()
    {
        SetUpdate();
    }//End void

    protected override void SetItems()
    {
        SetGameObjects();

        // Starts from an empty JSON object so every action reads as released; jump and shooting
        // state are cleared as well.
        MyActionStates =
            SimpleJSON.JSONNode.Parse("{}")
            as SimpleJSON.JSONClass;

        MyHorizontalMovement = false;
        MyJumpDirection = DIRECTION_NONE;
        MyJumpState = DIRECTION_NULL;
        IsShooting = false;
        MyPoints = 0;

        MyInitRun = false;
        if (gameObject != null)
        {
            GameObject aGameObject=gameObject;
            // The object is renamed to include its type, for example the module name, Player, then
            // playertype_b.
            aGameObject.name = string.Format("{0} {1} {2}", GetModuleName(), "Player",aGameObject.GetComponent<HanamichiVersusSakuragi_Player>().MyPlayerType);
            aGameObject.transform.Find("lowerbody").gameObject.SetActive(true);
        }//End if
    }//End void

    /// <summary>
    /// Sets the game objects.
    /// </summary>
    protected override void SetGameObjects()
    {
        // Does not call the base version, so a player never creates a joypad or clones players. It
        // only looks up the camera, stage and background by module-prefixed name, each only while
        // unset.
        if (MyMainCamera == null)
        {
            MyMainCamera = GameObject.Find(string.Format("{0} {1}", GetModuleName(), "Main Camera"));
        }
        if (MyStage == null)
        {
            MyStage = GameObject.Find(string.Format("{0} {1}", GetModuleName(), "Stage"));
        }
        if (MyBackground == null)
        {
            MyBackground = GameObject.Find(string.Format("{0} {1}", GetModuleName(), "Background"));
        }
    }//End void

    /// <summary>
    /// Sets the control handle.
    /// </summary>
    protected override void SetControlHandle()
    {
    }//End void

    /// <summary>
    /// Sets the status.
    /// </summary>
    /// <returns>The status.</returns>
    protected override string GetGameStatus()
    {
        // Returns an empty status, replacing the camera's language text for player instances.
        string aString = string.Empty;
        return aString;
    }//End void

    protected override void SetUpdate()
    {
        // Runs the inherited camera update against this instance's own state before the player
        // logic.
        base.SetUpdate();

        if (!MyInitRun)
        {
            // Until the camera assigns a type, the whole update returns here, skipping clamping
            // and input too, and setup retries next frame.
            if(MyPlayerType==null)
            {
                return;
            }//End if
            MyInitRun = true;
            GameObject aGameObject=gameObject;

            aGameObject.GetComponent<HanamichiVersusSakuragi_Player>().MyDirection = HanamichiVersusSakuragi_Player.DIRECTION_RIGHT;
            if (aGameObject.GetComponent<HanamichiVersusSakuragi_Player>().MyPlayerType.Trim().Equals
                (HanamichiVersusSakuragi_Player.PLAYERTYPE_B))
            {
                aGameObject.GetComponent<HanamichiVersusSakuragi_Player>().MyDirection = HanamichiVersusSakuragi_Player.DIRECTION_LEFT;
            }//End if
            aGameObject.transform.SetParent(MyStage.transform);
            Vector3 aPos = Vector3.zero;
            // Start x is direction times -2. Type A, facing right, starts at local x -2, and type
            // B, facing left, starts at 2; both sit at z -1 and quarter scale, so they begin
            // facing each other.
            aPos.x += aGameObject.GetComponent<HanamichiVersusSakuragi_Player>().MyDirection * -2f;
            aPos.z -= 1f;
            aGameObject.transform.localPosition = aPos;
            aPos = Vector3.one;
            aPos *= 0.25f;
            aGameObject.transform.localScale = aPos;

            // Type B swaps its body parts to the sprites whose names end in _w from the same
            // sheet, matched by exact trimmed name; a part whose sprite is not found keeps its
            // current one.
            if (aGameObject.GetComponent<HanamichiVersusSakuragi_Player>().MyPlayerType.Trim().Equals
                (HanamichiVersusSakuragi_Player.PLAYERTYPE_B))
            {
                Sprite[] aSprites = Resources.LoadAll<Sprite>("spritesheet_sakuragihanamichi");
                foreach (Sprite aSprite in aSprites)
                {
                    if (aSprite.name.Trim().Equals("lowerbody_w"))
                    {
                        aGameObject.transform.Find("lowerbody").gameObject.GetComponent<SpriteRenderer>().sprite = aSprite;
                    }//End if
                    if (aSprite.name.Trim().Equals("upperleg_w_r"))
                    {
                        aGameObject.transform.Find("lowerbody/upperleg_r").gameObject.GetComponent<SpriteRenderer>().sprite = aSprite;
                    }//End if
                    if (aSprite.name.Trim().Equals("upperleg_w_l"))
                    {
                        aGameObject.transform.Find("lowerbody/upperleg_l").gameObject.GetComponent<SpriteRenderer>().sprite = aSprite;
                    }//End if
                    if (aSprite.name.Trim().Equals("upperbody_w"))
                    {
                        aGameObject.transform.Find("lowerbody/upperbody").gameObject.GetComponent<SpriteRenderer>().sprite = aSprite;
                    }//End if
                }//End For each
            }//End if
        }//End if

        GameObject aPlayer = gameObject;
        if (aPlayer != null)
        {
            Vector3 aPos = aPlayer.transform.position;

            // Position is clamped to the background's rendered bounds, centre plus or minus half
            // the size; for example, a background centred at x 0 and 20 wide keeps x within -10 to
            // 10.
            aPos.x = Mathf.Clamp(aPos.x,
                MyBackground.transform.position.x + MyBackground.GetComponent<Renderer>().bounds.size.x * -0.5F,
                MyBackground.transform.position.x + MyBackground.GetComponent<Renderer>().bounds.size.x * 0.5F);

            aPos.y = Mathf.Clamp(aPos.y,
                MyBackground.transform.position.y + MyBackground.GetComponent<Renderer>().bounds.size.y * -0.5F,
                MyBackground.transform.position.y + MyBackground.GetComponent<Renderer>().bounds.size.y * 0.5F);
            aPlayer.transform.position = aPos;

            MyVerticalMovement = aPos.y;

            // Ground is the background's centre y, not its lower edge.
            if (aPos.y <= MyBackground.transform.position.y)
            {
                MyGrounded = true;
            }//End if
            else
            {
                MyGrounded = false;
            }//End if

            if (!MyGrounded)
            {
                aPos = aPlayer.transform.position;
                // While rising, the player moves toward peak height at up to 10 units per second.
                // Reaching the peak switches the phase to down, and it then moves back toward
                // ground at the same speed. At 50 frames per second each frame moves 0.2 units, so
                // the 4-unit rise takes about 20 frames.
                if (MyJumpState.Equals(DIRECTION_UP))
                {
                    aPos.y = MyBackground.transform.position.y + OFFSET_JUMPHEIGHTMAX;
                    float aSmooth = Time.deltaTime * 10f;
                    aPlayer.transform.position = Vector3.MoveTowards(aPlayer.transform.position, aPos, aSmooth);
                }//End if
                if (aPlayer.transform.position.y >= MyBackground.transform.position.y + OFFSET_JUMPHEIGHTMAX)
                {
                    MyJumpState = DIRECTION_DOWN;
                }//End if
                if (MyJumpState.Equals(DIRECTION_DOWN))
                {
                    aPos.y = MyBackground.transform.position.y;
                    float aSmooth = Time.deltaTime * 10f;
                    aPlayer.transform.position = Vector3.MoveTowards(aPlayer.transform.position, aPos, aSmooth);
                }//End if
                // A jump started with left or right held drifts toward a point one unit to that
                // side, at most 2 units per second.
                if (MyJumpDirection == DIRECTION_LEFT)
                {
                    aPos.x += DIRECTION_LEFT;
                    float aSmooth = Time.deltaTime * 2f;
                    aPlayer.transform.position = Vector3.MoveTowards(aPlayer.transform.position, aPos, aSmooth);
                }//End if
                if (MyJumpDirection == DIRECTION_RIGHT)
                {
                    aPos.x += DIRECTION_RIGHT;
                    float aSmooth = Time.deltaTime * 2f;
                    aPlayer.transform.position = Vector3.MoveTowards(aPlayer.transform.position, aPos, aSmooth);
                }//End if
            }//End if
            else
            {
                // Landing clears jump direction and phase, so the next jump starts fresh.
                MyJumpDirection = DIRECTION_NONE;
                MyJumpState = DIRECTION_NULL;
            }//End if

            if (IsShooting)
            {
                Animator aAnimator = gameObject.GetComponent<Animator>();
                if (aAnimator != null)
                {
                    // The projectile launches once the shoot animation in layer 0 is at least
                    // halfway, normalized time 0.5. The child is looked up by module name,
                    // Projectile and this player's type.
                    if (Animator.StringToHash("Base Layer.character_shoot") == aAnimator.GetCurrentAnimatorStateInfo(0).fullPathHash)
                    {
                        if (aAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.5f)
                        {
                            if (aPlayer.transform.Find(GetModuleName() + " Projectile " + MyPlayerType) != null)
                            {
                                GameObject aProj = aPlayer.transform.Find(GetModuleName() + " Projectile " + MyPlayerType).gameObject;
                                if (aProj != null)
                                {
                                    aProj.SetActive(true);
                                    aProj.GetComponent<HanamichiVersusSakuragi_Projectile>().IsLaunched = true;
                                }//End if
                            }//End if
                        }//End if
                    }//End if
                }//End if
            }//End if
        }//End if

        if (MyMainCamera != null)
        {
			// The game state is read from the camera object's component, not from this instance,
			// so both players follow the camera's state.
			if (MyMainCamera.GetComponent<HanamichiVersusSakuragi_MainCamera> ().GetGameState () != null) 
			{
                if (MyMainCamera.GetComponent<HanamichiVersusSakuragi_MainCamera>().GetGameState().Trim().Equals
				    (GAMESTATE_PLAYING))
				{
					GameObject aLowerBody = transform.Find ("lowerbody").gameObject;
					
					if (aLowerBody != null) {
						if (!aLowerBody.activeSelf) {
							aLowerBody.SetActive (true);
						}//End if
						
						// A key holds a value only while its button is held. Walking happens only
						// on the ground, at up to 2 units per second toward a point one unit
						// aside; with both keys held, the two steps cancel out.
						if (MyActionStates [ACTIONSTATE_LEFT] == null && MyActionStates [ACTIONSTATE_RIGHT] == null) {
							MyHorizontalMovement = false;
						}//End if
						else if (MyGrounded) {
							MyHorizontalMovement = true;

							if (MyActionStates [ACTIONSTATE_LEFT].Value.Trim ().Equals (ACTIONSTATE_LEFT)) {
								Vector3 aPos = gameObject.transform.position;
								aPos.x += DIRECTION_LEFT;
								float aSmooth = Time.deltaTime * 2f;
								gameObject.transform.position = Vector3.MoveTowards (gameObject.transform.position, aPos, aSmooth);
							}//End if
							if (MyActionStates [ACTIONSTATE_RIGHT].Value.Trim ().Equals (ACTIONSTATE_RIGHT)) {
								Vector3 aPos = gameObject.transform.position;
								aPos.x += DIRECTION_RIGHT;
								float aSmooth = Time.deltaTime * 2f;
								gameObject.transform.position = Vector3.MoveTowards (gameObject.transform.position, aPos, aSmooth);
							}//End if
						}//End if
						// Jumping and shooting from keys also require being grounded. SetJump
						// lifts the player just above ground, so the grounded test fails from the
						// next frame and the arc begins.
						if (MyActionStates [ACTIONSTATE_B] != null && MyGrounded) {
							SetJump ();
						}//End if

						if (MyActionStates [ACTIONSTATE_A] != null && MyGrounded) {
							SetShooting ();
						}//End if

						if (!MyBackground.GetComponent<SpriteRenderer> ().bounds.Contains (gameObject.transform.position)) {
							Vector3 aPos = gameObject.transform.position;
							aPos.x = MyBackground.GetComponent<SpriteRenderer> ().bounds.center.x;
							aPos.y = MyBackground.GetComponent<SpriteRenderer> ().bounds.center.y;
						}//End if
					}//End if

					Animator aAnimator = gameObject.GetComponent<Animator> ();
					if (aAnimator != null) {
						// Animator parameters are refreshed every playing frame from the values
						// computed above.
						aAnimator.SetFloat ("aVerticalMovement", MyVerticalMovement);
						aAnimator.SetBool ("aGrounded", MyGrounded);
						aAnimator.SetBool ("aHorizontalMovement", MyHorizontalMovement);
						aAnimator.SetBool ("aShooting", IsShooting);

						if (Animator.StringToHash ("Base Layer.character_jump") == aAnimator.GetCurrentAnimatorStateInfo (0).fullPathHash) {
						}//End if
					}//End if
				}//End if
				else {
					// Outside playing, the lower body, which holds the other body parts as
					// children, is hidden.
					GameObject aLowerBody = transform.Find ("lowerbody").gameObject;
					if (aLowerBody != null) {
						if (aLowerBody.activeSelf) {
							aLowerBody.SetActive (false);
						}//End if
					}//End if
				}//End if
			}//End if
        }//End if
    }//End void

    protected override IEnumerator SetTimerStart()
    {
        // Only the non-selected player runs this loop, which replaces the inherited timer
        // coroutine. It waits frame by frame for the camera, then for a non-null state, then for
        // playing.
        if (MyPlayerType != MySelectedPlayer)
        {
            while (MyMainCamera == null)
            {
                yield return null;
            }//End while
			while (MyMainCamera.GetComponent<HanamichiVersusSakuragi_MainCamera>().GetGameState() == null)
			{
				yield return null;
			}//End while
			while (!MyMainCamera.GetComponent<HanamichiVersusSakuragi_MainCamera>().GetGameState().Equals(GAMESTATE_PLAYING))
			{
				yield return null;
			}//End while
			while (MyMainCamera.GetComponent<HanamichiVersusSakuragi_MainCamera>().GetGameState().Equals(GAMESTATE_PLAYING))
            {
                // Range with int bounds excludes the upper one, so it gives 0 or 1: 0 shoots and 1
                // jumps, followed by a 2-second wait. The loop ends when the camera leaves
                // playing.
                int aInt = UnityEngine.Random.Range(0, 2);
                if (aInt % 2 == 0)
                {
                    SetShooting();
                }//End if
                else
                {
                    SetJump();
                }//End if
                yield return new WaitForSeconds(2f);
            }//End while
        }//End if
        yield return null;
    }//End void

    /// <summary>
    /// Raises the trigger enter2 d event.
    /// </summary>
    /// <param name="aCollider2D">Collider2 d.</param>
    void OnTriggerEnter2D(Collider2D aCollider2D)
    {
    }//End void

    /// <summary>
    /// Sets the points update.
    /// </summary>
    public void SetPointsUpdate(int aPoints)
    {
        // Only the selected player changes the camera's score: a negative amount deducts, a
        // positive one adds, and zero does nothing. The size of the amount is not used.
        if (MyPlayerType == MySelectedPlayer)
        {
            if (aPoints < 0)
            {
                MyMainCamera.GetComponent<HanamichiVersusSakuragi_MainCamera>().SetScoreDeduct();
            }//End if
            if (aPoints > 0)
            {
                MyMainCamera.GetComponent<HanamichiVersusSakuragi_MainCamera>().SetScoreAdd();
            }//End if
        }//End if
    }//End void

    /// <summary>
    /// Sets the shooting.
    /// </summary>
    private void SetShooting()
    {
        // A shot starts only if none is in progress.
        if (!IsShooting)
        {
            IsShooting = true;
            // The template child is activated just for the copy because Instantiate keeps the
            // source's active state. The clone therefore starts active, while the template goes
            // back to inactive.
            gameObject.transform.Find(GetModuleName() + " Projectile").gameObject.SetActive(true);
            GameObject aProj = GameObject.Instantiate(gameObject.transform.Find(GetModuleName() + " Projectile").gameObject) as GameObject;
            gameObject.transform.Find(GetModuleName() + " Projectile").gameObject.SetActive(false);
            aProj.transform.SetParent(gameObject.transform);
            Vector3 aPos = Vector3.one;
            // Local scale 1 under the player lets the clone inherit the player's quarter scale and
            // mirrored x.
            aProj.transform.localScale = aPos;
            if (aProj.GetComponent<HanamichiVersusSakuragi_Projectile>() == null)
            {
                aProj.AddComponent<HanamichiVersusSakuragi_Projectile>();
            }//End if
            // MyParent links the projectile back to the player that fired it.
            aProj.GetComponent<HanamichiVersusSakuragi_Projectile>().MyParent = gameObject;
        }//End if
    }//End void

    /// <summary>
    /// Sets the jump.
    /// </summary>
    private void SetJump()
    {
        GameObject aGameObject = gameObject;
        
        if (aGameObject != null)
        {
            Vector3 aPos = gameObject.transform.position;
            // Lifting 0.1 above ground makes the next frame see the player as airborne, which
            // starts the rise.
            aPos.y = MyBackground.transform.position.y + .1f;
            gameObject.transform.position = aPos;
            
            MyJumpState = DIRECTION_UP;
            
            // Right is tested last, so with both keys held the jump drifts right. With neither
            // held, the direction keeps its value, which grounded frames reset to none.
            if (MyActionStates[ACTIONSTATE_LEFT] != null)
            {
                MyJumpDirection = DIRECTION_LEFT;
            }//End if
            
            if (MyActionStates[ACTIONSTATE_RIGHT] != null)
            {
                MyJumpDirection = DIRECTION_RIGHT;
            }//End if
        }//End if
    }//End Void
}//End Class
