/*
 * Controls one piece on the board grid: its power meter, its attack or defend target, and how a
 * click starts moving it. GetPlayerSpawn builds a piece from a template, colouring it by side and
 * giving it a sword or shield icon. SetReset fills its power and starts a once-per-second loop
 * that, while the game state is playing, lowers or raises the power of an adjacent target.
 * SetUpdate redraws the power bar each frame, destroys the piece at zero power and lets machine
 * pieces pick a target and step next to it. A human click clones the held marker that
 * BandOfBandits_PlayerHeld then drags and drops.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Runtime;

public class BandOfBandits_Player : BandOfBandits_MainCamera //Doubles as means of making a player move
{
	public const string ROLETYPE_OFFENSE    = "attacker"; //Passed in as aRoleType for a player that lowers the power of the adjacent player it targets
	public const string ROLETYPE_DEFENSE    = "defender"; //Passed in as aRoleType for a player that raises the power of the adjacent player it targets
	public const string LOCATIONTYPE_HOME   = "home"; //Passed in as aLocationType for a player coloured blue
	public const string LOCATIONTYPE_AWAY   = "away"; //Passed in as aLocationType for a player coloured red
	public const string PLAYERTYPE_MACHINE  = "machine"; //Passed in as aPlayerType if the player is controlled by a script
	public const string PLAYERTYPE_HUMAN    = "human"; //Passed in as aPlayerType if the player is being controlled by mouse or touch

	/// <summary>
	/// Starting and maximum power. SetItems refills to it, and both SetAttacked and SetDefended
	/// clamp to it.
	/// </summary>
	private int POWER_MAX = 10;
    /// <summary>
    /// Power change applied on each one-second tick of SetTimerStart.
    /// </summary>
    private int POWER_INCREMENT = 1;
	
	public BandOfBandits_Player()
	{

	}

	public GameObject MyRole { get; set; } //Reference to the GameObject named "role" in the hierarchy
	/// <summary>
	/// Kept private, so it changes only through SetItems, SetAttacked and SetDefended. SetUpdate
	/// reads it for the bar width and for removal.
	/// </summary>
	private int MyPowerValue { get; set; }
	public string MyLocationType { get; set; } //Should be in two states: "home" or "away"
	public string MyPlayerType { get; set; } //Should be in two states: "machine" representing a machine player or "human" representing a human player
	public string MyRoleType { get; set; } //Should be in two states: "attacker" representing a player that decreases a remote player's power or "defender" representing a player that increases a local player's power
	public GameObject MyPower { get; set; } //Reference to the GameObject named "power" in the hierarchy

	private GameObject MyPlayerHeld { get; set; } //Reference to the GameObject named "Player Held" in the hierarchy

	public GameObject MyPlayerTarget { get; set; } //The attack or defend target of this player
	private GameObject MyTarget { get; set; } //Reference to the GameObject named "target" in the hierarchy



	void Start()
	{
		SetStart();
	}

	void Update()
	{
		SetUpdate();
	}

	protected override void SetReset()
	{
		SetItems();
		// Stopping existing coroutines first keeps a reset from leaving an earlier tick loop
		// running beside the new one, which would apply power changes twice per second.
		StopAllCoroutines();
		StartCoroutine(SetTimerStart());
	}

	protected override void SetItems()
	{
		SetGameObjects();
		// Power restarts full, so the bar is drawn at its widest until the first tick.
		MyPowerValue = POWER_MAX;
		if(MyPower != null)
		{
			MyPower.GetComponent<SpriteRenderer>().color = new Color(Color.yellow.r, Color.yellow.g, Color.yellow.b, 0.75f);
		}
		if(MyTarget != null)
		{
			// The target marker stays hidden until SetUpdate finds a MyPlayerTarget.
			MyTarget.transform.Find ("sprite").gameObject.GetComponent<SpriteRenderer>().enabled = false;
		}
	}

	/// <summary>
	/// Each lookup runs only while its field is null, so repeated resets reuse references already
	/// found. The role, power and target lookups search this piece's own children, while the camera
	/// and the held marker are found scene-wide by their module-prefixed names.
	/// </summary>
	protected override void SetGameObjects()
	{
		if(MyMainCamera == null)
		{
			MyMainCamera = GameObject.Find(string.Format("{0} {1}", GetModuleName(), "Main Camera"));
		}
		
		if(MyRole == null)
		{
			MyRole = this.gameObject.transform.Find(string.Format("{0}", "role")).gameObject;
		}
		if(MyPower == null)
		{
			MyPower = this.gameObject.transform.Find(string.Format("{0}", "power")).gameObject;
		}
		if(MyPlayerHeld == null)
		{
			MyPlayerHeld = GameObject.Find(string.Format("{0} {1}", GetModuleName(), "Player Held"));
		}
		if(MyTarget == null)
		{
			MyTarget = this.gameObject.transform.Find(string.Format("{0}", "target")).gameObject;
		}
	}

	protected override void SetControlHandle()
	{
		// Machine pieces ignore the pointer and move through SetMachinePlayerTarget instead.
		if(!MyPlayerType.Equals(PLAYERTYPE_HUMAN))
		{
			return;
		}

		Vector2  wMousePosition;
		RaycastHit2D[] wRaycastHit2D;
		
		GameObject wPlayerHeld;
		Vector3 wUpdated;
		string wGameState = MyMainCamera.GetComponent<BandOfBandits_MainCamera>().GetGameState();
		if(wGameState == null)
		{
			return;
		}

		// Only a fresh press, while the state is team selection or playing, can pick a piece up.
		if(Input.GetButtonDown("Fire1") && Event.current.type.Equals(EventType.MouseDown))
		{
			ArrayList wGameStates = new ArrayList(); wGameStates.Add(GAMESTATE_PLAYERTEAM); wGameStates.Add(GAMESTATE_PLAYING);
			if(wGameStates.Contains(wGameState.Trim()))
			{
				wMousePosition = MyMainCamera.GetComponent<Camera>().ScreenToWorldPoint(Input.mousePosition);
				// A zero-direction ray returns every 2D collider under the pointer. The piece's
				// clickable collider sits on its sprite child (added in GetPlayerSpawn), so a hit
				// counts when the collider's parent is this piece.
				wRaycastHit2D  = Physics2D.RaycastAll(wMousePosition, Vector3.zero);
				foreach(RaycastHit2D wItem in wRaycastHit2D)
				{
					if(wItem.collider == null){ continue; }
					if(wItem.collider.gameObject.transform.parent == null){ continue; }
					if(wItem.collider.gameObject.transform.parent.gameObject.Equals(this.gameObject))
					{
						// The clone of the scene's held marker is placed 0.1 lower in z than the
						// piece and records this piece as MyPlayerOrigin for the drop logic. The
						// break stops a second clone from being made when several colliders
						// overlap.
						wPlayerHeld = Instantiate(MyPlayerHeld);
						wUpdated = wItem.collider.gameObject.transform.parent.gameObject.transform.position;
						wUpdated.z += -0.1f;
						wPlayerHeld.transform.position = wUpdated;
						if(wPlayerHeld.GetComponent<BandOfBandits_PlayerHeld>() == null)
						{
							wPlayerHeld.AddComponent<BandOfBandits_PlayerHeld>();
						}
						wPlayerHeld.GetComponent<BandOfBandits_PlayerHeld>().MyPlayerOrigin = this.gameObject; //The player that is currently clicked on

						break;
					}
				}
			}
		}
	}

	protected override string GetGameStatus()
	{
		string wReturn = string.Empty;
		return wReturn;
	}

	protected override void SetUpdate()
	{
		if(MyMainCamera == null)
		{
			return;
		}

		if(MyMainCamera.GetComponent<BandOfBandits_MainCamera>().GetGameState().Equals(GAMESTATE_PLAYING))
		{
			Vector3 wUpdated;
			wUpdated = MyPower.transform.localScale;
			// Bar width is power times 0.5, so full power 10 gives an x scale of 5 and power 4
			// gives 2; the y and z scales are kept.
			wUpdated.x = MyPowerValue/Vector3.one.x;
			wUpdated.x *= 0.5f;
			MyPower.transform.localScale = wUpdated;

			if(MyPowerValue <= 0)
			{
				// Removal happens only here, in the frame after a tick drains power to 0 while
				// playing.
				Destroy(this.gameObject);
			}

			if(MyTarget != null)
			{
				GameObject wTarget = MyTarget;
				if(MyPlayerTarget != null)
				{
					wTarget.transform.Find ("sprite").gameObject.GetComponent<SpriteRenderer>().enabled = true;
					Color wColor = wTarget.transform.Find ("sprite").gameObject.GetComponent<SpriteRenderer>().color;
					// Alpha steps by 0.1 per frame and wraps through the modulo (0.95 becomes
					// 0.05), so the marker blinks while a target is held.
					wColor.a = (wColor.a + 0.1f)%1f;
					wTarget.transform.Find ("sprite").gameObject.GetComponent<SpriteRenderer>().color = wColor;
					// The marker is turned to face the target piece, using its current up
					// direction as the hint.
					wTarget.transform.LookAt(MyPlayerTarget.transform, wTarget.transform.up);
				}
				else
				{
					wTarget.transform.Find("sprite").gameObject.GetComponent<SpriteRenderer>().enabled = false;
				}
			}

			// A machine piece without a target tries to pick one every frame until
			// SetMachinePlayerTarget finds a target cell with a free neighbour.
			if(MyPlayerType.Equals(PLAYERTYPE_MACHINE) && MyPlayerTarget == null)
			{
				SetMachinePlayerTarget();
			}
		}
	}
	
	
	
	protected override IEnumerator SetTimerStart()
	{
		float wMySecondsStart = 1f;
		// Polls once per frame until play starts, then ticks once per second. The loop ends as
		// soon as the state leaves playing, and only SetReset starts it again.
		while(!MyMainCamera.GetComponent<BandOfBandits_MainCamera>().GetGameState().Trim().Equals(GAMESTATE_PLAYING))
		{
			yield return new WaitForEndOfFrame();
		}
		
		while(MyMainCamera.GetComponent<BandOfBandits_MainCamera>().GetGameState().Trim().Equals(GAMESTATE_PLAYING))
		{
			if(MyPlayerTarget != null)
			{
				// A piece targeting itself, or a target that is no longer in an adjacent cell, has
				// its target cleared instead of acted on. GetPlayerCell gives null for a piece off
				// the grid.
				if(MyPlayerTarget != this.gameObject)
				{
					if(MyMainCamera.GetComponent<BandOfBandits_MainCamera>().GetGridCurrent().GetComponent<BandOfBandits_Grid>().IsAdjacentCells(MyPlayerTarget.GetComponent<BandOfBandits_Player>().GetPlayerCell(), this.gameObject.GetComponent<BandOfBandits_Player>().GetPlayerCell()))
                    {
                        // Example: an attacker beside a piece at power 10 lowers it by 1 each
                        // second, so that piece reaches 0 and is removed after ten ticks unless a
                        // defender adds power.
                        if(MyRoleType.Equals(ROLETYPE_OFFENSE))
						{
                            MyPlayerTarget.GetComponent<BandOfBandits_Player>().SetAttacked();
                        }

                        if(MyRoleType.Equals(ROLETYPE_DEFENSE))
						{
                            MyPlayerTarget.GetComponent<BandOfBandits_Player>().SetDefended();
					    }
					}
					else
					{
						MyPlayerTarget = null;
					}
				}
				else
				{
					MyPlayerTarget = null;
				}
			}

			yield return new WaitForSeconds(wMySecondsStart);
		}
		yield return null;
	}

	void OnTriggerEnter(Collider aCollider)
	{

	}

	public static GameObject GetPlayerSpawn(GameObject aPlayer, string aLocationType, string aRoleType, string aPlayerType, GameObject aMainCamera)
    {
		// Builds a new piece from a template. The returned piece is not yet parented to any grid
		// cell.
		GameObject wReturn = Instantiate(aPlayer); //The player who is becoming the offense or defense
		if(wReturn.GetComponent<BandOfBandits_Player>() == null)
		{
			wReturn.AddComponent<BandOfBandits_Player>();
		}
		wReturn.GetComponent<BandOfBandits_Player>().MyLocationType = aLocationType;
		if(aLocationType.Equals(LOCATIONTYPE_AWAY)) //If aLocationType is "away", the player is coloured red
        {
			wReturn.transform.Find ("sprite").gameObject.GetComponent<SpriteRenderer>().color = Color.red;
        }
        if(aLocationType.Equals(LOCATIONTYPE_HOME)) //If aLocationType is "home", the player is coloured blue
        {
			wReturn.transform.Find ("sprite").gameObject.GetComponent<SpriteRenderer>().color = Color.blue;
        }

		Vector3 wUpdated;
		wUpdated = wReturn.transform.Find ("sprite").localScale;
		// The sprite grows fivefold and gets a BoxCollider2D, so the pointer raycasts in
		// SetControlHandle and in PlayerHeld can hit it.
		wUpdated *= 5;
		wReturn.transform.Find ("sprite").localScale = wUpdated;
		if(wReturn.transform.Find ("sprite").gameObject.GetComponent<BoxCollider2D>() == null)
		{
			wReturn.transform.Find ("sprite").gameObject.AddComponent<BoxCollider2D>();
		}

		wReturn.GetComponent<BandOfBandits_Player>().MyPlayerType = aPlayerType;
		wReturn.GetComponent<BandOfBandits_Player>().MyRoleType = aRoleType;
		if(aRoleType.Equals(ROLETYPE_DEFENSE))
		{
			// Icons load from a Resources folder. A role other than the two constants keeps the
			// template's icon.
			wReturn.transform.Find("role").gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load("icon_shield", typeof(Sprite)) as Sprite;
		}
		if(aRoleType.Equals(ROLETYPE_OFFENSE))
		{
			wReturn.transform.Find("role").gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load("icon_sword", typeof(Sprite)) as Sprite;
		}
		wUpdated = wReturn.transform.Find("role").localScale;
		wUpdated.x *= 2.5f;
		// The role icon is enlarged 2.5 times and its y scale is negated, which flips it
		// vertically.
		wUpdated.y *= -2.5f;
		wReturn.transform.Find("role").localScale = wUpdated;

		wUpdated = wReturn.transform.position;
		// Z is set one unit below the camera's z; x and y stay at the template's position.
		wUpdated.z = aMainCamera.transform.position.z - 1f;
		wReturn.transform.position = wUpdated;
		return wReturn;
	}

	public void SetAttacked()
	{
        MyPowerValue = Mathf.Clamp(MyPowerValue - POWER_INCREMENT, 0, POWER_MAX);
    }

	public void SetDefended()
	{
        // A piece at power 1 or less cannot be healed, so one at 0 still gets removed. Otherwise 5
        // becomes 6, and 10 stays 10 because of the clamp.
        if(MyPowerValue <= POWER_INCREMENT)
		{
            return;
        }

        MyPowerValue = Mathf.Clamp(MyPowerValue + POWER_INCREMENT, 0, POWER_MAX);
    }

	public void SetMachinePlayerTarget()
	{
		// Attackers choose among human-controlled pieces, and defenders among machine ones.
		string wPlayerType = PLAYERTYPE_HUMAN;
		if(MyRoleType.Equals(ROLETYPE_OFFENSE))
		{
			wPlayerType = PLAYERTYPE_HUMAN;
		}
		if(MyRoleType.Equals(ROLETYPE_DEFENSE))
		{
			wPlayerType = PLAYERTYPE_MACHINE;
		}

		ArrayList wPlayerCells = MyMainCamera.GetComponent<BandOfBandits_MainCamera>().GetGridCurrent().GetComponent<BandOfBandits_Grid>().GetPlayerCellList(wPlayerType);
		// Shuffling makes the first cell a random pick. Its occupant is the first child of that
		// cell's container.
		wPlayerCells = MiniArcadeThree_MainCamera.GetShuffledList(wPlayerCells);
		
		GameObject wTargetCell = wPlayerCells[0] as GameObject;
		MyPlayerTarget = wTargetCell.transform.Find("container").GetChild(0).gameObject;

		ArrayList wCells = MyMainCamera.GetComponent<BandOfBandits_MainCamera>().GetGridCurrent().GetComponent<BandOfBandits_Grid>().GetAdjacentCellList(wTargetCell);
		Vector3 wUpdated;
		// Walks backwards so RemoveAt does not shift entries still to be checked. Only the empty
		// neighbours of the target cell remain.
		for(int i = wCells.Count - 1; i >= 0; i--)
		{
			if((wCells[i] as GameObject).GetComponent<BandOfBandits_GridCell>().IsCellOccupied())
			{
				wCells.RemoveAt(i);
			}
		}
		
		if(wCells.Count <= 0)
		{
			// With every neighbour taken, the target is dropped and SetUpdate retries on the next
			// frame.
			MyPlayerTarget = null;
            return;
		}
		
		wCells = MiniArcadeThree_MainCamera.GetShuffledList(wCells);
		// The piece moves into a random free neighbour's container and is centred at local x and y
		// 0 with its z kept. This makes it adjacent to its target for the next tick.
		this.gameObject.transform.SetParent((wCells[0] as GameObject).transform.Find("container"));
        wUpdated = this.gameObject.transform.localPosition;
        wUpdated.x = 0f;
        wUpdated.y = 0f;
        this.gameObject.transform.localPosition = wUpdated;
    }

	/// <summary>
	/// Returns the grid cell holding this piece. Its parent must be named container, and the
	/// grandparent's name must start with the module's Grid Cell prefix followed by a space;
	/// anything else gives null.
	/// </summary>
	private GameObject GetPlayerCell()
	{
		GameObject wReturn = null;
		if(this.gameObject.transform.parent == null)
		{
			return wReturn;
		}

		if(!this.gameObject.transform.parent.gameObject.name.Trim().Equals("container"))
		{
			return wReturn;
		}

		if(this.gameObject.transform.parent.parent == null)
		{
			return wReturn;
		}

		if(!this.gameObject.transform.parent.parent.gameObject.name.Trim().StartsWith(string.Format("{0} {1} ", GetModuleName(), "Grid Cell")))
		{
			return wReturn;
		}

		wReturn = this.gameObject.transform.parent.parent.gameObject; 

		return wReturn;
	}

}
