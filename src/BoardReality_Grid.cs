/*
 * Builds a square ring of board cells under this grid, spawns one player clone on it, and turns
 * die steps into cell-by-cell targets. SetItems finds the scene templates by name, creates the
 * ring through SetCells, and sets up the grid's own orthographic camera. While the main camera
 * reports the playing state, each SetUpdate aims that camera at the grid, spawns the player if
 * none exists, and advances MyGoToIndex. Each advance uses up one step of the main camera's
 * MyDieNum. The player component reads MyGoTo through GetMyGoTo, and its MyWalk flag gates each
 * advance.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class BoardReality_Grid : BoardReality_MainCamera {
	/// <summary>
	/// Side length of the ring in cells; 5 gives 5*5 - 3*3 = 16 perimeter cells.
	/// </summary>
	public const int MAX_SIDES = 5;

	public BoardReality_Grid()
	{
	}

	// Use this for initialization
	void
	Start () {
		SetStart();
	}

	/// <summary>
	/// Template cell found by name; SetCells clones it and names each clone "&lt;template name&gt;
	/// i,j".
	/// </summary>
	private GameObject MyCell{ get; set;}
	/// <summary>
	/// Perimeter cells in walking order; a step moves to the next index and wraps at the end.
	/// </summary>
	public GameObject[] MyCells{ get; set;}
	private GameObject MyCamera;
	private GameObject MyPlayer;
	private GameObject MyGoTo;
	/// <summary>
	/// Index into MyCells of the cell the player should go to next.
	/// </summary>
	public int MyGoToIndex{ get; set;}
	/// <summary>
	/// One randomly chosen non-corner cell, or null if SetCells finds none.
	/// </summary>
	public GameObject MyTargetCell{ get; set;}

	// Update is called once per frame
	void
	Update () {
		SetUpdate();
	}

	protected override
	void
	SetReset()
	{
		SetItems ();
	}

	protected override
	void
	SetItems()
	{
		SetGameObjects();

		// Reset before SetCells so the walk starts at MyCells[0], which is cell "4,4", the spawn
		// cell.
		MyGoToIndex = 0;
		MyTargetCell = null;
		SetCells ();

		if (MyCamera != null) {
			MyCamera.SetActive (true);
			MyCamera.GetComponent <AudioListener> ().enabled = false;
			MyCamera.GetComponent <Camera> ().orthographic = true;
			SetCameraUpdate ();
			// Camera sits above the grid and off to one side; SetUpdate calls LookAt every frame
			// to aim it at the grid.
			Vector3 aLocalPosition = new Vector3(7.5f,10f,-7.5f);
			MyCamera.transform.localPosition = aLocalPosition;
		}
	}

	protected override
	void
	SetGameObjects()
	{
		if (MyMainCamera == null) {
			MyMainCamera = GameObject.Find (string.Format ("{0} {1}", GetModuleName (), "Main Camera"));
		}
		if (MyCell == null) {
			MyCell = GameObject.Find (string.Format ("{0} {1}", GetModuleName (), "Cell"));
		}

		if (MyCamera == null) {
			MyCamera = transform.Find ("Camera").gameObject;
		}

		if (MyPlayer == null) {
			MyPlayer = GameObject.Find (GetModuleName () + " Player");
		}
	}

	protected override
	void
	SetControlHandle()
	{
		if (MyMainCamera == null) {
			return;
		}
		if (MyCamera == null) {
			return;
		}

		if( Input.GetButtonDown("Fire1") )
		{
			// Needs both the Fire1 button-down and a mouse-down IMGUI event, and only acts while
			// the main camera's trimmed state equals the playing state.
			if ( Event.current.type .Equals (EventType.MouseDown) == true && MyMainCamera .GetComponent <BoardReality_MainCamera> ().GetGameState ().Trim ().Equals (GAMESTATE_PLAYING) == true) {			
				Ray aRay = MyCamera .GetComponent <Camera> ().ScreenPointToRay (Input.mousePosition);

				RaycastHit[] aRaycastHits;
				aRaycastHits = Physics.RaycastAll (aRay, Mathf.Infinity);
				foreach (RaycastHit aRaycastHit in aRaycastHits) {
					if (aRaycastHit.collider == null) {
						continue;
					}

					// Only hits whose parent's name starts with "<module> Cell " are pushed; this
					// is the naming scheme SetCells gives the cell clones.
					if (aRaycastHit.collider.gameObject.transform.parent.gameObject .name .StartsWith (string.Empty + GetModuleName () + " " + "Cell" + " ") == true) {
						if (aRaycastHit.collider.gameObject.GetComponent<Rigidbody> () != null) {
							// The push scales with frame time, so a longer frame gives a stronger
							// push.
							float aForce = Time.deltaTime * 10f;
							aRaycastHit.collider.gameObject.GetComponent<Rigidbody> ().AddForceAtPosition (aRay.direction * aForce, aRaycastHit.point);
						}
					}
				}
			}
		}
	}

	protected override
	string
	GetGameStatus()
	{
		string aMessage = string.Empty;

		return aMessage;
	}

	protected override
	void
	SetUpdate()
	{
		if (MyMainCamera == null) {
			return;
		}

		// Camera aiming, player spawning and stepping all pause outside the playing state.
		if (MyMainCamera.GetComponent<BoardReality_MainCamera>().GetGameState().Equals(GAMESTATE_PLAYING) == true) {
			if (MyCamera != null) {
				SetCameraUpdate();
				MyCamera.transform.LookAt (transform.position);
			}
				
			SetPlayerSpawn ();
			SetPlayerUpdate ();
		}
	}

	protected override
	IEnumerator
	SetTimerStart()
	{
		yield return null;
	}

	void
	OnTriggerEnter(Collider aCollider)
	{

	}

	void
	SetPlayerSpawn()
	{
		if (MyPlayer == null) {
			return;
		}
		GameObject aGo;
		// Any clone found by name means the player already exists, which limits spawning to one.
		ArrayList aPrefabs = MiniArcadeThree_MainCamera.GetGameObjectsByPrefix (MyPlayer.name + "(Clone)");
		if (aPrefabs.Count > 0) {
			return;
		}

		Vector3 aLocalPosition;
		GameObject aGoStage = MyMainCamera.GetComponent<BoardReality_MainCamera>().GetMyStage();
		if (aGoStage == null) {
			return;
		}

		MiniArcadeThree_MainCamera.DestroyByPrefix (MyPlayer.name + "(Clone)");
		aGo = Instantiate (MyPlayer, MyPlayer.transform.position, MyPlayer.transform.rotation) as GameObject;
		aGo.transform.SetParent (transform);
		// Spawns on cell "4,4", which is MyCells[0], so the player starts on the cell MyGoToIndex
		// 0 points to.
		aLocalPosition = GameObject.Find (MyCell.name + " " + 4 + "," + 4).transform.position;
		aGo.transform.localPosition = aLocalPosition;
		aGo.transform.RotateAround (aGo.transform.position, aGo.transform.up, 180);
		aGo.transform.SetParent (aGoStage.transform);
		if (aGo.GetComponent<BoardReality_Player> () == null) {
			aGo.AddComponent<BoardReality_Player> ();
		}

		SetCameraUpdate ();
	}

	void
	SetCameraUpdate()
	{
		GameObject aGoStage = MyMainCamera .GetComponent <BoardReality_MainCamera> ().GetMyStage ();
		GameObject aGoUI = MyMainCamera .GetComponent <BoardReality_MainCamera> ().GetMyUI ();
		// One bit per layer, so the camera draws only the stage and the UI; if these were layers 8
		// and 5, the mask would be 256 | 32 = 288.
		MyCamera .GetComponent <Camera> ().cullingMask = (1 << aGoStage.layer) | (1 << aGoUI.layer);

		GameObject[] aGos = new GameObject[] {aGoStage,aGoUI}; 
		foreach (GameObject aGo in aGos) {
			if (aGo == null) {
				continue;
			}

			// Passing true includes inactive children, so every descendant takes its root's layer
			// and stays inside the culling mask.
			Transform[] aTransforms = aGo.GetComponentsInChildren<Transform> (true);
			foreach (Transform aTransform in aTransforms) {
				if (aTransform == null) {
					continue;
				}
				if (aTransform.gameObject == null) {
					continue;
				}
				aTransform.gameObject.layer = aGo.layer;
			}
		}
	}

	public GameObject GetMyGoTo()
	{
		return MyGoTo;
	}

	public static int GetGridSideMid()
	{
		// 5 * 0.5 = 2.5, which floors to 2, the middle zero-based index.
		int aGridSideMid = Mathf.FloorToInt (MAX_SIDES * 0.5f);
		return aGridSideMid;
	}

	void
	SetPlayerUpdate()
	{
		if (MyPlayer == null) {
			return;
		}
		GameObject aGo;
		ArrayList aPrefabs = MiniArcadeThree_MainCamera.GetGameObjectsByPrefix (MyPlayer.name + "(Clone)");
		if (aPrefabs.Count <= 0) {
			return;
		}

		aGo = aPrefabs[0] as GameObject;
		if (aGo != null) {
			// Moves at most one cell per call, and only while the player is not walking. Example:
			// a roll of 3 from index 15 gives 0, then 1, then 2, with MyDieNum ending at 0.
			if (aGo.GetComponent <BoardReality_Player> () != null && aGo.GetComponent <BoardReality_Player> ().MyWalk == false) {
				if (MyMainCamera.GetComponent<BoardReality_MainCamera>().MyDieNum > 0) {
					MyMainCamera.GetComponent<BoardReality_MainCamera>().MyDieNum--;
					MyGoToIndex = (MyGoToIndex + 1) % MyCells.Length;
				}
			}
			// Runs on every call, so MyGoTo follows the index even when nothing advanced.
			MyGoTo = MyCells [MyGoToIndex];
		}
	}

	void
	SetCells()
	{
		if (MyCell != null) {
			Vector3 aLocalPosition; 
			GameObject aGoCell;
			int aLimitI = MAX_SIDES; 
			int aLimitJ = MAX_SIDES;
			for (int i = 0; i < aLimitI; i++) {
				for (int j = 0; j < aLimitJ; j++) {
					// Skips the 3x3 interior, so only the border cells are built.
					if (i > 0 && i < (aLimitI - 1) && j > 0 && j < (aLimitJ - 1)) {
						continue;
					}
					aGoCell = Instantiate (MyCell, MyCell.transform.position, MyCell.transform.rotation) as GameObject;
					aGoCell.name = string.Format ("{0} {1},{2}", MyCell.name, i, j);
					aGoCell.transform.SetParent (transform);
					// The cell index sets the position, shifted by half the ring width to centre
					// it; with a 1x1 quad, i = 0 gives x = -2.5 + 0.5 = -2 and i = 4 gives x = 2.
					aLocalPosition = new Vector3(i, Vector3.zero.y, j);

					GameObject aGoQuad = MyCell.transform.Find ("Quad").gameObject ;
					aLocalPosition.x += (aLimitI * aGoQuad.GetComponent <Renderer> ().bounds.size.x * -0.5f);
					aLocalPosition.x += aGoQuad.GetComponent <Renderer> ().bounds.size.x * 0.5f;
					aLocalPosition.z += (aLimitJ * aGoQuad.GetComponent <Renderer> ().bounds.size.y * -0.5f);
					aLocalPosition.z += aGoQuad.GetComponent <Renderer> ().bounds.size.y * 0.5f;
					aGoCell.transform.localPosition = aLocalPosition;
					if (aGoCell.GetComponent<BoardReality_Cell> () == null) {
						aGoCell.AddComponent<BoardReality_Cell> ();
					}
				}
			}

			// 25 - 9 = 16 slots, one per perimeter cell.
			MyCells = new GameObject[(aLimitI * aLimitJ) - ((aLimitI - 2) * (aLimitJ - 2))];
			int aIndex = 0;
			// The four loops list the ring as one loop: (4,4)→(4,1), (4,0)→(1,0), (0,0)→(0,3),
			// then (0,4)→(3,4), which is next to (4,4). Each step therefore goes to an adjacent
			// cell.
			for (int i = aLimitJ - 1; i > 0; i--) {
				int j = aLimitJ - 1;
				MyCells[aIndex] = GameObject.Find (MyCell.name + " " + j + "," + i);
				aIndex++;
			}
			for (int i = aLimitI - 1; i > 0; i--) {
				int j = 0;
				MyCells[aIndex] = GameObject.Find (MyCell.name + " " + i + "," + j);
				aIndex++;
			}
			for (int i = 0; i < aLimitJ - 1; i++) {
				int j = 0;
				MyCells[aIndex] = GameObject.Find (MyCell.name + " " + j + "," + i);
				aIndex++;
			}
			for (int i = 0; i < aLimitI - 1; i++) {
				int j = aLimitJ - 1 ;
				MyCells[aIndex] = GameObject.Find (MyCell.name + " " + i + "," + j);
				aIndex++;
			}

			ArrayList aListCell = new ArrayList ();
			for (int i = 0; i < MyCells.Length; i++) {
				if (MyCells [i].GetComponent<BoardReality_Cell> ().IsCornerCell () == false) { 
					aListCell.Add (MyCells [i]);
				}
			}
			// Fisher–Yates shuffle; the integer Random.Range excludes its maximum, so aRand lies
			// in [i, Count-1].
			for (int i = 0; i < aListCell.Count; i++) {
				aGoCell = aListCell[i] as GameObject;
				int aRand = UnityEngine.Random.Range (i, aListCell.Count);
				aListCell[i] = aListCell[aRand];
				aListCell [aRand] = aGoCell;
			}
			// Takes the first shuffled entry, a random non-corner cell; if there are none, the
			// target stays null.
			if ((aListCell.Count) > 0) {
				MyTargetCell = aListCell[0] as GameObject;
			}
		}
	}
}
