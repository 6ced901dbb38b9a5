/*
 * Runs a board-style team game from the main camera through a string state machine held in
 * MyGameState: ready, pick a side, pick roles for the human players, place them on a grid, play,
 * and ended. SetControlHandle handles clicks. It hit-tests the pointer with a 2D point raycast,
 * matches collider names built from GetModuleName(), and then advances the state. SetUpdate runs
 * each frame to detect the end of play, move each step's UI panel to z 5 or z -5, and spawn the
 * grid and its pieces in the team step. GetGameStatus turns the state into on-screen text in the
 * chosen language, and SetTimerStart counts seconds only once play begins. SetItems and SetUpdate
 * rely on the scene objects that SetGameObjects finds by name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class BandOfBandits_MainCamera : GameTemplate_MainCamera
{
	/// <summary>
	/// State names stored in MyGameState alongside the template's states; clicks move through
	/// location, role and team in that order between ready and playing.
	/// </summary>
	public const string GAMESTATE_PLAYERLOCATION = "playerlocation";
	public const string GAMESTATE_PLAYERROLE = "playerrole";
	public const string GAMESTATE_PLAYERTEAM = "playerteam";
	/// <summary>
	/// Number of humans picked in the role step; reaching it schedules the switch to the team step,
	/// and it also bounds the column of picked pieces.
	/// </summary>
	public const int MAX_TEAMPLAYERS = 5; //fixed.
	public const string ARC_MODE_3D = "00"; //sprites, not 3D.

	public BandOfBandits_MainCamera ()
	{
	}
}

public partial class BandOfBandits_MainCamera : GameTemplate_MainCamera
{
	/// <summary>
	/// Template grid found in the scene; it is only copied, and the live board is its "(Clone)"
	/// instance.
	/// </summary>
	protected GameObject MyGrid { get; set; }

	/// <summary>
	/// Set to "home" or "away" from the tapped location button; it decides when machine pieces are
	/// placed during the team step.
	/// </summary>
	public string MyCurrentPlayerLocation { get; set; }

	protected GameObject MyPlayerLocationUI { get; set; }

	protected GameObject MyPlayerRoleUI { get; set; }

	/// <summary>
	/// Spawned human pieces in pick order; their ToString text is later read to tell whether any
	/// remain. SetItems recreates it empty.
	/// </summary>
	public ArrayList MyHumanPlayers { get; set; }

	public ArrayList MyMachinePlayers { get; set; }

	/// <summary>
	/// Template piece passed to BandOfBandits_Player.GetPlayerSpawn for each human pick.
	/// </summary>
	protected GameObject MyPlayer { get; set; }

	protected GameObject MyPlayerTeamUI { get; set; }
}

public partial class BandOfBandits_MainCamera : GameTemplate_MainCamera
{
	/// <summary>
	/// Both Unity callbacks just forward to the template's hooks, which reach the overridden steps
	/// below.
	/// </summary>
	private void Start()
	{
		SetStart();
	}

	private void Update()
	{
		SetUpdate();
	}
}

public partial class BandOfBandits_MainCamera : GameTemplate_MainCamera
{
	//------------------
	protected override string GetModuleName ()
	{
		// Prefix of every scene object name looked up or matched here, e.g. "<module> Grid" or
		// "<module> PlayerRoleUI home".
		string rItem = GAMEITEM_BANDOFBANDITS;

		return rItem;
	}

	//------------------
	protected override void SetGameObjects ()
	{
		base.SetGameObjects();

		// Each lookup runs only while its field is null, so repeated calls keep the first objects
		// found; a missing object leaves the field null.
		if (MyGrid == null)
		{
			MyGrid = GameObject.Find(string.Format("{0} Grid", this.GetModuleName()));
		}

		if (MyPlayerLocationUI == null)
		{
			MyPlayerLocationUI = GameObject.Find(string.Format("{0} PlayerLocationUI", this.GetModuleName()));
		}

		if (MyPlayerRoleUI == null)
		{
			MyPlayerRoleUI = GameObject.Find(string.Format("{0} PlayerRoleUI", this.GetModuleName()));
		}

		if (MyPlayer == null)
		{
			MyPlayer = GameObject.Find(string.Format("{0} {1}", GetModuleName(), "Player"));
		}

		if (MyPlayerTeamUI == null)
		{
			MyPlayerTeamUI = GameObject.Find(string.Format("{0} PlayerTeamUI", this.GetModuleName()));
		}
	}

	//------------------
	protected override void SetItems ()
	{
		base.SetItems();

		// New lists each time, so pieces picked earlier are no longer tracked after items are set
		// again.
		MyHumanPlayers = new ArrayList();
		MyMachinePlayers = new ArrayList();

		GameObject rObject = null;

		//------------------
		//MyBackground.
		if (MyBackground != null)
		{
			rObject = MyBackground;

			// A collider is what lets the point raycasts in SetControlHandle hit the background;
			// the kinematic body keeps physics from moving it.
			if (rObject.GetComponent<Rigidbody2D>() == null)
			{
				rObject.AddComponent<Rigidbody2D>();
			}
			rObject.GetComponent<Rigidbody2D>().isKinematic = true;

			if (rObject.GetComponent<BoxCollider2D>() == null)
			{
				rObject.AddComponent<BoxCollider2D>();
			}
			rObject.GetComponent<BoxCollider2D>().isTrigger = false;
		}

		Vector3 rNewPos = Vector3.zero;

		//------------------
		//MyPlayerTeamUI.
		if (MyPlayerTeamUI != null)
		{
			rObject = MyPlayerTeamUI;

			// Moves the team confirm button to the bottom-right corner. It converts world to
			// viewport, pins x to 1 and y to 0, converts back to world, then pulls the button in
			// by half its sprite size. For example, a 2-by-1 sprite ends 1 unit left of and 0.5 up
			// from the corner, so it sits fully on screen. The viewport z keeps the button's
			// depth.
			rNewPos = rObject.transform.Find(rObject.name + " " + "button").position;
			rNewPos = MyMainCamera.GetComponent<Camera>().WorldToViewportPoint(rNewPos);
			rNewPos.y = 0.0f;
			rNewPos.x = 1;
			rNewPos = MyMainCamera.GetComponent<Camera>().ViewportToWorldPoint(rNewPos);
			rNewPos.x += ((-0.5f) * rObject.transform.Find(rObject.name + " " + "button").gameObject.GetComponent<SpriteRenderer>().bounds.size.x);
			rNewPos.y += ((+0.5f) * rObject.transform.Find(rObject.name + " " + "button").gameObject.GetComponent<SpriteRenderer>().bounds.size.y);

			rObject.transform.Find(rObject.name + " " + "button").position = rNewPos;
		}

		//------------------
		//MyGameMessage.
		if (MyGameMessage != null)
		{
			rObject = MyGameMessage;

			rNewPos = rObject.transform.localPosition;
			// Vector3.one.y is 1, so the message sits at local y 0.5.
			rNewPos.y = Vector3.one.y * 0.5f;
			rObject.transform.localPosition = rNewPos;
		}
	}

	//------------------
	protected override void SetReset ()
	{
		base.SetReset();

		// Applied after the base reset, so this orientation wins over anything the template sets
		// there.
		Screen.orientation = ScreenOrientation.Landscape;
	}

	//------------------
	protected override void SetUpdate ()
	{
		base.SetUpdate();

		//------------------
		if (IsGameEnded() == true)
		{
			MyGameState = GAMESTATE_ENDED;
		}

		//------------------
		if (MyGameState.Equals(GAMESTATE_PLAYERLOCATION) == true)
		{
			Vector3 rPos = MyPlayerLocationUI.transform.localPosition;
			rPos.z = 5;
			MyPlayerLocationUI.transform.localPosition = rPos;
		}
		else
		{
			Vector3 rPos = MyPlayerLocationUI.transform.localPosition;
			rPos.z = -5;
			MyPlayerLocationUI.transform.localPosition = rPos;
		}

		//------------------
		if (MyGameState.Equals(GAMESTATE_PLAYERROLE) == true)
		{
			Vector3 rPos = MyPlayerRoleUI.transform.localPosition;
			rPos.z = 5;
			MyPlayerRoleUI.transform.localPosition = rPos;
		}
		else
		{
			Vector3 rPos = MyPlayerRoleUI.transform.localPosition;
			rPos.z = -5;
			MyPlayerRoleUI.transform.localPosition = rPos;
		}

		//------------------
		if (MyGameState.Equals(GAMESTATE_PLAYERTEAM) == true)
		{
			//------------------
			SetGridSpawn();

			//------------------
			if (MyCurrentPlayerLocation.Equals("away") == true && MyMachinePlayers != null && MyMachinePlayers.Count <= 0)
			{
				GetGridCurrent().GetComponent<BandOfBandits_Grid>().SetGridMachine();
			}

			// Human pieces are placed whenever the grid reports none on it.
			if (GetGridCurrent().GetComponent<BandOfBandits_Grid>().IsHumanOnGrid() == false)
			{
				GetGridCurrent().GetComponent<BandOfBandits_Grid>().SetGridHuman();
			}

			//------------------
			Vector3 rPos = MyPlayerTeamUI.transform.localPosition;
			rPos.z = 5;
			MyPlayerTeamUI.transform.localPosition = rPos;
		}
		else
		{
			Vector3 rPos = MyPlayerTeamUI.transform.localPosition;
			rPos.z = -5;
			MyPlayerTeamUI.transform.localPosition = rPos;
		}

		//------------------
		if (MyGameState.Equals(GAMESTATE_PLAYING) == true)
		{
		}
	}

	//------------------
	protected override void SetControlHandle ()
	{
		// Clicks are ignored until a state exists.
		if (MyGameState == null)
		{
			return;
		}

		//------------------
		if (Input.GetButtonDown("Fire1") == true && Event.current.type == EventType.MouseDown)
		{
			//------------------
			if (MyGameState.Trim().Equals(GAMESTATE_READY) == true)
			{
				// The checks below are not else-branches, so this same click is then tested as a
				// location pick; it changes the side only if it lands on a location button.
				MyGameState = GAMESTATE_PLAYERLOCATION;
			}

			//------------------
			if (MyGameState.Trim().Equals(GAMESTATE_PLAYERLOCATION) == true)
			{
				// A zero direction makes the raycast test just the clicked point and return every
				// collider under it, so overlapping sprites are all checked.
				Vector2 rWorldPos = MyMainCamera.GetComponent<Camera>().ScreenToWorldPoint(Input.mousePosition);
				RaycastHit2D[] rHitAll = Physics2D.RaycastAll(rWorldPos, Vector2.zero, Mathf.Infinity);
				for (int i = 0; i < rHitAll.Length; i++)
				{
					if (rHitAll [i].collider == null)
					{
						continue;
					}

					ArrayList rList = new ArrayList();
					rList.Add(string.Format("{0} {1} {2}", string.Empty + GetModuleName(), "PlayerLocationUI", "home"));
					rList.Add(string.Format("{0} {1} {2}", string.Empty + GetModuleName(), "PlayerLocationUI", "away"));

					if (rList.Contains(rHitAll [i].collider.gameObject.name))
					{
						// Strips the "<module> PlayerLocationUI" prefix and trims, e.g. "<module>
						// PlayerLocationUI away" gives "away".
						string rResult = rHitAll [i].collider.gameObject.name.Replace(string.Format("{0} {1}", string.Empty + GetModuleName(), "PlayerLocationUI"), string.Empty).Trim();

						MyCurrentPlayerLocation = rResult;

						MyGameState = GAMESTATE_PLAYERROLE;

						break;
					}
				}

				// Returning here keeps one click from also running the later step checks after the
				// state has changed.
				return;
			}

			//------------------
			if (MyGameState.Trim().Equals(GAMESTATE_PLAYERROLE) == true)
			{
				Vector2 rWorldPos = MyMainCamera.GetComponent<Camera>().ScreenToWorldPoint(Input.mousePosition);
				RaycastHit2D[] rHitAll = Physics2D.RaycastAll(rWorldPos, Vector2.zero, Mathf.Infinity);
				for (int i = 0; i < rHitAll.Length; i++)
				{
					if (rHitAll [i].collider == null)
					{
						continue;
					}

					ArrayList rList = new ArrayList();
					rList.Add(string.Format("{0} {1} {2}", string.Empty + GetModuleName(), "PlayerRoleUI", "defender"));
					rList.Add(string.Format("{0} {1} {2}", string.Empty + GetModuleName(), "PlayerRoleUI", "attacker"));

					if (rList.Contains(rHitAll [i].collider.gameObject.name))
					{
						// Once the team is full, further clicks during the one-second delay add
						// nothing.
						if (MyHumanPlayers.Count < MAX_TEAMPLAYERS)
						{
							string rResult = rHitAll [i].collider.gameObject.name.Replace(string.Format("{0} {1}", string.Empty + GetModuleName(), "PlayerRoleUI"), string.Empty).Trim();

							GameObject rPlayer = BandOfBandits_Player.GetPlayerSpawn(MyPlayer, MyCurrentPlayerLocation, rResult, "human", MyMainCamera);
							MyHumanPlayers.Add(rPlayer);

							// Names follow pick order, e.g. the third pick is "<module>
							// Playerhuman 3".
							rPlayer.name = string.Format("{0} {1}{2} {3}", string.Empty + GetModuleName(), "Player", "human", MyHumanPlayers.Count);

							rPlayer.transform.SetParent(MyPlayerRoleUI.transform);
							Vector3 rNewPos = rPlayer.transform.localPosition;
							rNewPos.x = 4;
							// Pieces stack under the role panel one unit apart: the first at y
							// 1.5, the fifth at y -2.5.
							rNewPos.y = 2.5f - MyHumanPlayers.Count; //2.5f = left-most.
							rNewPos.z = -0.1f; //Over UI.
							rPlayer.transform.localPosition = rNewPos;

							if (MyHumanPlayers.Count >= MAX_TEAMPLAYERS)
							{
								// The state changes a second later, so the last piece is shown on
								// the role panel before the team step.
								StartCoroutine(SetGameStateAssignDelayStart(GAMESTATE_PLAYERTEAM));
							}
						}

						break;
					}
				}

				return;
			}

			//------------------
			if (MyGameState.Trim().Equals(GAMESTATE_PLAYERTEAM) == true)
			{
				Vector2 rWorldPos = MyMainCamera.GetComponent<Camera>().ScreenToWorldPoint(Input.mousePosition);
				RaycastHit2D[] rHitAll = Physics2D.RaycastAll(rWorldPos, Vector2.zero, Mathf.Infinity);
				for (int i = 0; i < rHitAll.Length; i++)
				{
					if (rHitAll [i].collider == null)
					{
						continue;
					}

					ArrayList rList = new ArrayList();
					rList.Add(string.Format("{0} {1} {2}", string.Empty + GetModuleName(), "PlayerTeamUI", "button"));

					if (rList.Contains(rHitAll [i].collider.gameObject.name))
					{
						// Home players get machine pieces only now, after placing their own; away
						// players already got them in SetUpdate.
						if (MyCurrentPlayerLocation.Equals("home") == true && MyMachinePlayers != null && MyMachinePlayers.Count <= 0)
						{
							GetGridCurrent().GetComponent<BandOfBandits_Grid>().SetGridMachine();
						}

						MyGameState = GAMESTATE_PLAYING;

						break;
					}
				}

				return;
			}

			//------------------
			if (MyGameState.Trim().Equals(GAMESTATE_PLAYING) == true)
			{
				Vector2 rWorldPos = MyMainCamera.GetComponent<Camera>().ScreenToWorldPoint(Input.mousePosition);
				RaycastHit2D[] rHitAll = Physics2D.RaycastAll(rWorldPos, Vector2.zero, Mathf.Infinity);
				for (int i = 0; i < rHitAll.Length; i++)
				{
					if (rHitAll [i].collider == null)
					{
						continue;
					}

					if (rHitAll [i].collider.gameObject.name.StartsWith(string.Format("{0} {1}{2}", string.Empty + GetModuleName(), "Target", "(Clone)")) == true)
					{

					}

					if (rHitAll [i].collider.gameObject.name.StartsWith(string.Format("{0} {1}", string.Empty + GetModuleName(), "Background")) == true)
					{
					}
				}

				return;
			}

			//------------------
			if (MyGameState.Trim().Equals(GAMESTATE_ENDED) == true)
			{
				// Any click after the end goes to the template's next-button handling.
				this.SetButtonNext();

				return;
			}
		}
	}
}

public partial class BandOfBandits_MainCamera : GameTemplate_MainCamera
{
	//------------------
	protected override int GetScoreMax ()
	{
		int rItem = 1000;

		return rItem;
	}

	//------------------
	protected override int GetTimerMax ()
	{
		// Number of ticks SetTimerStart counts, each one second apart, so play is timed up to 100
		// seconds.
		int rCount = 100;

		return rCount;
	}
}

public partial class BandOfBandits_MainCamera : GameTemplate_MainCamera
{
	//------------------
	private void SetGridSpawn()
	{
		// Needs both the template grid and the stage; without either, no board is made.
		if (MyGrid == null)
		{
			return;
		}

		if (MyStage == null)
		{
			return;
		}

		GameObject rObject = null;

		// Unity names instantiated copies "<name>(Clone)", so any object with that prefix means
		// the board already exists.
		ArrayList rCheck = MiniArcadeThree_MainCamera.GetGameObjectsByPrefix(string.Format("{0}(Clone)", MyGrid.name));
		if (rCheck.Count > 0)
		{
			return;
		}

		rObject = Instantiate(MyGrid, MyGrid.transform.position, MyGrid.transform.rotation) as GameObject;
		rObject.transform.SetParent(MyStage.transform);

		Vector3 rNewPos = Vector3.zero;
		// Zero local position places the board at the stage's origin after parenting.
		rObject.transform.localPosition = rNewPos;

		// Ensures the copy has the grid component that SetUpdate and SetControlHandle call into.
		if (rObject.GetComponent<BandOfBandits_Grid>() == null)
		{
			rObject.AddComponent<BandOfBandits_Grid>();
		}
	}

	public GameObject GetMyStage()
	{
		return MyStage;
	}
}

public partial class BandOfBandits_MainCamera : GameTemplate_MainCamera
{
	//------------------
	protected override string GetGameStatus ()
	{
		// Text is built only for "english", "chinese" and "spanish"; any other language gives an
		// empty status.
		string rResult = string.Empty;

		if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("english") == true)
		{

		}
		else if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("chinese") == true)
		{

		}
		else if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("spanish") == true)
		{

		}

		if (MyGameState.Trim().Equals(GAMESTATE_ENDED) == true)
		{
			// Both lines can appear when neither side has pieces left, and an empty list counts as
			// all gone.
			if (IsListAllNull(MyHumanPlayers) == true)
			{
				if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("english") == true)
				{
					rResult += string.Format("{0}\r\n", "You lose.");
				}
				else if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("chinese") == true)
				{
					rResult += string.Format("{0}\r\n", "戰敗");
				}
				else if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("spanish") == true)
				{
					rResult += string.Format("{0}\r\n", "se pierde");
				}
			}

			if (IsListAllNull(MyMachinePlayers) == true)
			{
				if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("english") == true)
				{
					rResult += string.Format("{0}\r\n", "You win.");
				}
				else if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("chinese") == true)
				{
					rResult += string.Format("{0}\r\n", "勝利");
				}
				else if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("spanish") == true)
				{
					rResult += string.Format("{0}\r\n", "No soy yo");
				}
			}

			if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("english") == true)
			{
				rResult += string.Format("{0}\r\n", "Game Ended. Tap Again.");
			}
			else if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("chinese") == true)
			{
				rResult += string.Format("{0}\r\n", "比賽結束了。再次點擊。");
			}
			else if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("spanish") == true)
			{
				rResult += string.Format("{0}\r\n", "Juego terminó. Toque de nuevo.");
			}
		}

		if (MyGameState.Trim().Equals(GAMESTATE_READY) == true)
		{
			if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("english") == true)
			{
				rResult += string.Format("{0}\r\n", "Band of Bandits");
				rResult += string.Format("{0}\r\n", string.Empty);
				rResult += string.Format("{0}\r\n", "Goal:\r\nEliminate players on the opposing side.");
				rResult += string.Format("{0}\r\n", string.Empty);
				rResult += string.Format("{0}\r\n", "Tap to Start.");
			}
			else if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("chinese") == true)
			{
				rResult += string.Format("{0}\r\n", "寇幫");
				rResult += string.Format("{0}\r\n", string.Empty);
				rResult += string.Format("{0}\r\n", "目標：消滅對方的隊員。");
				rResult += string.Format("{0}\r\n", string.Empty);
				rResult += string.Format("{0}\r\n", "點擊開始。");
			}
			else if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("spanish") == true)
			{
				rResult += string.Format("{0}\r\n", "Banda de bandidos");
				rResult += string.Format("{0}\r\n", string.Empty);
				rResult += string.Format("{0}\r\n", "Objetivo: destruir a los otros jugadores.");
				rResult += string.Format("{0}\r\n", string.Empty);
				rResult += string.Format("{0}\r\n", "Toque a Inicio.");
			}
		}

		if (MyGameState.Trim().Equals(GAMESTATE_PLAYERLOCATION) == true)
		{
			if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("english") == true)
			{
				rResult += string.Format("{0}\r\n{1}\r\n{2}", "Step 1/3", "Tap for a playing side", "[ red=away, blue=home ]");
			}
			else if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("chinese") == true)
			{
				rResult += string.Format("{0}\r\n{1}\r\n{2}", "步驟 1/3", "點擊團隊", "[ 紅=進攻, 藍=防守 ]");
			}
			else if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("spanish") == true)
			{
				rResult += string.Format("{0}\r\n{1}\r\n{2}", "paso 1/3", "Haga clic en equipo", "[ rojo=ofensiva, azul=defender ]");
			}
		}

		if (MyGameState.Trim().Equals(GAMESTATE_PLAYERROLE) == true)
		{
			if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("english") == true)
			{
				if (MyHumanPlayers != null)
				{
					// The total shown is MAX_TEAMPLAYERS, the number of picks the role step
					// accepts.
					rResult += string.Format("{0}\r\n{1}\r\n{2}", "Step 2/3", "Role [ sword=damage, shield=heal ]", "for team players. " + "(Total: " + MAX_TEAMPLAYERS + ")");
				}
			}
			else if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("chinese") == true)
			{
				if (MyHumanPlayers != null)
				{
					rResult += string.Format("{0}\r\n{1}\r\n{2}", "步驟 2/3", "角色 [ 劍=擊傷, 盾牌=復原 ]", "為團隊隊員 " + "(總數: " + MAX_TEAMPLAYERS + ")");
				}
			}
			else if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("spanish") == true)
			{
				if (MyHumanPlayers != null)
				{
					rResult += string.Format("{0}\r\n{1}\r\n{2}", "paso 2/3", "papel [ espada=herida, escudo=recuperación ]", "Los miembros del equipo " + "(total: " + MAX_TEAMPLAYERS + ")");
				}
			}
		}

		if (MyGameState.Trim().Equals(GAMESTATE_PLAYERTEAM) == true)
		{
			if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("english") == true)
			{
				rResult += string.Format("{0}\r\n{1}\r\n{2}", "Step 3/3", "Position your players.", "Tap tick when ready");
			}
			else if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("chinese") == true)
			{
				rResult += string.Format("{0}\r\n{1}\r\n{2}", "步驟 3/3", "團隊成員定位", "準備好時點擊勾號");
			}
			else if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("spanish") == true)
			{
				rResult += string.Format("{0}\r\n{1}\r\n{2}", "paso 3/3", "Los miembros del equipo posicionados", "Cuando esté listo, haga clic en la garrapata");
			}
		}

		if (MyGameState.Trim().Equals(GAMESTATE_PLAYING) == true)
		{
			if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("english") == true)
			{
				rResult += string.Format("{0}: {1}\r\n\r\n\r\n{2}: {3}",
				                         "Move", "[ Drag/Drop to empty space ]",
				                         "Action", "[ i)Move next to piece. ii)Drag/Drop to piece ]");
			}
			else if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("chinese") == true)
			{
				rResult += string.Format("{0}: {1}\r\n\r\n\r\n{2}: {3}",
				                         "移動", "[ 拖放到空位 ]",
				                         "行動", "[ i)移動到棋子旁邊 ii)拖放到棋子 ]");
			}
			else if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("spanish") == true)
			{
				rResult += string.Format("{0}: {1}\r\n\r\n\r\n{2}: {3}",
				                         "móvil", "[ Arrastrarlo a la vacante ]",
				                         "acción", "[ i)Pasar a la siguiente bandera ii)Arrastrar y soltar las piezas ]");
			}
		}

		return rResult;
	}

	//------------------
	protected override IEnumerator SetTimerStart()
	{
		//------------------
		float rSeconds = 1.0f;

		// Waits for the template's start flag and then for play, so the setup steps use no timer
		// seconds.
		while (GetMyFlagStarted() == false)
		{
			yield return new WaitForEndOfFrame();
		}

		while (MyGameState.Trim().Equals(GAMESTATE_PLAYING) == false)
		{
			yield return new WaitForEndOfFrame();
		}

		// Counts up one per second until GetTimerMax, or stops once the start flag clears.
		MyTimer = 0;

		while (GetMyFlagStarted() == true)
		{
			if (MyTimer >= (GetTimerMax()))
			{
				break;
			}

			MyTimer++;

			yield return new WaitForSeconds(rSeconds);
		}

		yield return null;
	}
}

public partial class BandOfBandits_MainCamera : GameTemplate_MainCamera
{
	public GameObject GetGridCurrent()
	{
		// GameObject.Find returns null when the board has not been spawned, so before the team
		// step this gives null.
		GameObject rObject = GameObject.Find(string.Format("{0}(Clone)", MyGrid.name));

		return rObject;
	}

	/// <summary>
	/// Counts each list's entries whose ToString text is not "null" and returns true at the first
	/// list with none.
	/// </summary>
	private bool IsGameEnded1()
	{
		bool rFlag = false;

		if (MyGameState.Equals(GAMESTATE_PLAYING) == true)
		{
			int rCount = 0;

			ArrayList[] rPlayersAll = new ArrayList[]
			{
				MyHumanPlayers,
				MyMachinePlayers,
			};
			for (int j = 0; j < rPlayersAll.Length; j++)
			{
				rCount = 0;

				for (int i = 0; i < rPlayersAll [j].Count; i++)
				{
					if (((rPlayersAll [j] as ArrayList) [i] as GameObject).ToString().Equals("null") == false)
					{
						rCount++;
					}
				}

				if (rCount <= 0)
				{
					rFlag = true;
					return rFlag;
				}
			}
		}

		return rFlag;
	}

	/// <summary>
	/// Returns false for a null list and true for an empty list. It stops at the first entry whose
	/// ToString text is not "null". For example, with [a, b], where a's text is "null" and b's is
	/// not, rCount becomes 1 at b and the result is false.
	/// </summary>
	private bool IsListAllNull(ArrayList aList)
	{
		bool rFlag = false;

		int rCount = 0;

		if (aList == null)
		{
			return rFlag;
		}

		for (int i = 0; i < aList.Count; i++)
		{
			if (((aList) [i] as GameObject).ToString().Equals("null") == false)
			{
				rCount++;

				break;
			}
		}

		if (rCount <= 0)
		{
			rFlag = true;
			return rFlag;
		}

		return rFlag;
	}

	private bool IsGameEnded()
	{
		bool rFlag = false;

		// Checked only during play; either side having no pieces left ends it, while a null list
		// never does.
		if (MyGameState.Equals(GAMESTATE_PLAYING) == true)
		{
			ArrayList[] rPlayersAll = new ArrayList[]
			{
				MyHumanPlayers,
				MyMachinePlayers,
			};
			for (int j = 0; j < rPlayersAll.Length; j++)
			{
				ArrayList rList = rPlayersAll[j];

				if (IsListAllNull(rList) == true)
				{
					rFlag = true;
					return rFlag;
				}
			}
		}

		return rFlag;
	}
}

public partial class BandOfBandits_MainCamera : GameTemplate_MainCamera
{
	/// <summary>
	/// Waits one second, then sets the state it was given.
	/// </summary>
	private IEnumerator SetGameStateAssignDelayStart(string aGameState)
	{
		yield return new WaitForSeconds(1.0f);

		MyGameState = aGameState;

		yield return null;
	}
}
