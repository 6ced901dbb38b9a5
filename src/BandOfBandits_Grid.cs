/*
 * Builds an 11 by 11 board by cloning a template cell, places players into random empty cells, and
 * answers adjacency questions by reading coordinates back out of cell names. SetItems calls
 * SetGameObjects before SetCells, because SetCells needs the template that SetGameObjects finds.
 * Each clone is named "<template name> x,y" and parented under this object. Players are placed by
 * parenting them to a cell's "container" child. A cell counts as occupied when that container has
 * children, so placement, occupancy and adjacency all depend on this naming and parenting layout.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class BandOfBandits_Grid : BandOfBandits_MainCamera {

	/// <summary>
	/// Cells per side, so the board holds 11 × 11 = 121 cells, indexed 0 to 10 on each axis.
	/// </summary>
	public const int MAX_SIDES = 11;

	private GameObject MyCell { set; get; }

	/// <summary>
	/// Filled by SetCells as [x, y]; every placement and lookup method here indexes it and assumes
	/// it is already built.
	/// </summary>
	public GameObject[,] MyCells { set; get; }

	private GameObject MyTarget { set; get; }

	private void Start () {
 
		SetStart ();
	} // fun

	private void Update (){
 
		SetUpdate ();
	} // fun

	protected override void SetReset(){

		SetItems ();
	} // fun

	protected override void SetItems(){

		SetGameObjects ();
		SetCells ();
	} // fun

	protected override void SetGameObjects(){

		if(MyMainCamera == null){ MyMainCamera = GameObject.Find(string.Format("{0} {1}", GetModuleName(), "Main Camera")); }
		if(MyCell == null){ MyCell = GameObject.Find(string.Format("{0} {1}", GetModuleName(), "Grid Cell")); }
		if(MyStage == null){ MyStage = GameObject.Find(string.Format("{0} {1}", GetModuleName(), "Stage")); }
		if(MyTarget == null){ MyTarget = GameObject.Find(string.Format("{0} {1}", GetModuleName(), "Target")); }
		if(MyPlayer == null){ MyPlayer = GameObject.Find(string.Format("{0} {1}", GetModuleName(), "Player")); }
	} // fun

	protected override string GetGameStatus(){

		string sReturn = string.Empty;


		return sReturn;
	} // fun

	protected override void SetUpdate(){

		if(MyMainCamera == null){ return; }
		if(MyMainCamera.GetComponent<BandOfBandits_MainCamera>().GetGameState().Equals(GAMESTATE_PLAYING)){

		} // fi
	} // fun

	protected override IEnumerator SetTimerStart(){

		yield return null;
	} // fun

	private void OnTriggerEnter(Collider aCollider){


	} // fun

	public static int GetGridSideMid(){

		// Middle index of a side: 11 / 2.0 = 5.5, floored to 5, so the centre cell is (5,5).
		int iReturn = Mathf.FloorToInt (MAX_SIDES / 2.0f);

		return iReturn;
	} // fun

	private void SetCells(){

		// Without the template found by SetGameObjects, no board is built and MyCells keeps its
		// previous value.
		if(MyCell == null){ return; }

		int iSide0 = MAX_SIDES;
		int iSide1 = MAX_SIDES;
		this.MyCells = new GameObject[iSide0, iSide1];

		for(int iX = 0; iX < iSide0; iX += 1){

			for(int iY = 0; iY < iSide1; iY += 1){

				GameObject go = Instantiate (MyCell, MyCell.transform.position, MyCell.transform.rotation) as GameObject;
				// The "x,y" suffix is what GetEmptyCellList, IsAdjacentCells and
				// GetAdjacentCellList later parse to recover the cell's position.
				go.name = string.Format("{0} {1},{2}", MyCell.name, iX, iY);
				go.transform.SetParent(this.gameObject.transform);

				if(go.GetComponent<BandOfBandits_GridCell>() == null){ go.AddComponent<BandOfBandits_GridCell>(); }
				MyCells[iX,iY] = go;
			} // rof
		} // rof
	} // fun

	public void SetGridMachine(){

		if(MyPlayer == null){ return; }

		// Machine players are named "<module> Playermachine N", so this prefix clears every
		// earlier machine player before new ones are spawned.
		string sFind = string.Format("{0} {1}{2} ", ""+GetModuleName(), "Player", "machine");
		DestroyByPrefix (sFind);

		for(int i = 0; i < MAX_TEAMPLAYERS; i += 1){

			// Machine players take the opposite side: "home" when the current player's location is
			// "away", otherwise "away".
			string sLocationType = "away";

			if(MyMainCamera.GetComponent<BandOfBandits_MainCamera>().MyCurrentPlayerLocation.Equals(sLocationType)){
				sLocationType = "home";
			} // fi

			// The integer Range excludes its upper bound, so this yields 0 or 1 and each role has
			// an even chance.
			int iRoleRandom = UnityEngine.Random.Range(0, 2);
			string sRoleType = "defender";

			if(iRoleRandom != 0){
				sRoleType = "attacker";
			} // fi

			GameObject goPlayer = BandOfBandits_Player.GetPlayerSpawn(MyPlayer, sLocationType, sRoleType, "machine", MyMainCamera);

			MyMainCamera.GetComponent<BandOfBandits_MainCamera>().MyMachinePlayers.Add (goPlayer);
			// N is the list count after Add, so names run 1, 2, 3 and so on in spawn order.
			goPlayer.name = string.Format("{0} {1}{2} {3}", ""+GetModuleName(), "Player", "machine", MyMainCamera.GetComponent<BandOfBandits_MainCamera>().MyMachinePlayers.Count);

			// The empty list is rebuilt for each player, so a player placed earlier in this loop
			// makes its cell unavailable to later ones; arr[0] needs at least one free cell.
			ArrayList arr = GetEmptyCellList(MyCells);
			arr = GetShuffledList(arr);
			int[] a2Coord = GetString2dIntCoord((string)arr[0]);
			goPlayer.transform.SetParent (MyCells[a2Coord[0], a2Coord[1]].transform.Find(BandOfBandits_GridCell.NAME_CONTAINER));

			Vector3 v = Vector3.zero;
			// Local z of -0.1 places the player just off the cell surface inside the container.
			v.z = -0.1f;
			goPlayer.transform.localPosition = v;
		} // rof 
	} // fun

	private void SetTargetSpawn(){

		if(MyTarget == null){ return; }

		GameObject goTarget;

		string sFind = string.Format("{0}(Clone)", MyTarget.name);
		goTarget = GameObject.Find (sFind);

		// When a target clone already exists, nothing is spawned, so there is at most one target.
		if(goTarget != null){ return; }

		DestroyByPrefix (sFind);

		int iSideMid = GetGridSideMid();
		goTarget = Instantiate (MyTarget, MyTarget.transform.position, MyTarget.transform.rotation) as GameObject;


		Vector3 v = goTarget.transform.position;
		// The target goes to the centre cell; with 11 sides that is MyCells[5,5].
		GameObject goCell = MyCells[iSideMid, iSideMid];
		v = goTarget.transform.position;
		v.x = goCell.transform.position.x;
		v.y = goCell.transform.position.y;
		goTarget.transform.position = v;

		goTarget.transform.Find ("sprite").localScale = Vector3.one * 5.0f;

		goTarget.transform.SetParent(goCell.transform.Find(BandOfBandits_GridCell.NAME_CONTAINER));
		v = goTarget.transform.localPosition;
		// After parenting, local z is set to -1, further off the cell than players at -0.1.
		v.z = -1.0f;
		goTarget.transform.localPosition = v;
	} // fun

	/// <summary>
	/// Scans x first and then y, and returns each free cell as an "x,y" string such as "3,7", which
	/// GetString2dIntCoord turns back into indices.
	/// </summary>
	static private ArrayList GetEmptyCellList(GameObject[,] aCells){

		ArrayList arrReturn = new ArrayList ();

		for(int iX = 0; iX < MAX_SIDES; iX += 1){

			for(int iY = 0; iY < MAX_SIDES; iY += 1){

				bool bOccupied = aCells[iX,iY].GetComponent<BandOfBandits_GridCell>().IsCellOccupied();
				if(bOccupied){ continue; }

				arrReturn.Add (string.Format("{0},{1}",""+iX,""+iY));
			} // rof
		} // rof 

		return arrReturn;
	} // fun

	public void SetGridHuman(){

		if(MyPlayer == null){ return; }

		for(int i = 0; i < this.MyMainCamera.GetComponent<BandOfBandits_MainCamera>().MyHumanPlayers.Count; i += 1){

			GameObject goPlayer = this.MyMainCamera.GetComponent<BandOfBandits_MainCamera>().MyHumanPlayers [i] as GameObject;
			// Entries whose string form reads "null" are skipped and are not placed.
			if((""+goPlayer).Equals("null")){ continue; }

			ArrayList arr = GetEmptyCellList(MyCells);
			arr = GetShuffledList(arr);
			int[] a2Coord = GetString2dIntCoord((string)arr[0]);
			goPlayer.transform.SetParent (MyCells[a2Coord[0], a2Coord[1]].transform.Find(BandOfBandits_GridCell.NAME_CONTAINER));

			Vector3 v = Vector3.zero;
			v.z = -0.1f;
			goPlayer.transform.localPosition = v;
		} // rof 
	} // fun

	public bool IsHumanOnGrid(){

		bool bReturn = false;

		if(MyMainCamera == null){ return bReturn; }
		if(MyMainCamera.GetComponent<BandOfBandits_MainCamera>().MyHumanPlayers == null){ return bReturn; }

		for(int i = 0; i < this.MyMainCamera.GetComponent<BandOfBandits_MainCamera>().MyHumanPlayers.Count; i += 1){

			GameObject goPlayer = this.MyMainCamera.GetComponent<BandOfBandits_MainCamera>().MyHumanPlayers [i] as GameObject;
			// A human counts as on the grid when its parent is named "container", which is the
			// parent that the placement methods assign.
			if(goPlayer.transform.parent.gameObject.name.Equals("container")){
				bReturn = true;
				break;
			} // fi
		} // rof

		return bReturn;
	} // fun

	/* ------------- */
	public bool IsAdjacentPlayers(GameObject aPlayerA, GameObject aPlayerB){

		int iSide = MAX_SIDES;
		bool bReturn = false;

		GameObject[] goPlayers = new GameObject[]{aPlayerA, aPlayerB};
		foreach(GameObject go in goPlayers){

			// Each player must sit in a "container" whose parent is a grid cell. Otherwise the
			// result is false before any names are parsed.
			if(go == null){ return bReturn; }
			if(go.transform.parent == null){ return bReturn; }
			if(!go.transform.parent.gameObject.name.Trim().Equals("container")){ return bReturn; }
			if(go.transform.parent.parent == null){ return bReturn; }
			if(!go.transform.parent.parent.gameObject.name.Trim().StartsWith(string.Format("{0} {1} ", GetModuleName(), "Grid Cell"))){ return bReturn; }
		} // rof

		int[] a2PlayerA = GetString2dIntCoord(aPlayerA.transform.parent.parent.gameObject.name.Replace(string.Format("{0} {1} ", GetModuleName(), "Grid Cell"),"").Trim());
		int[] a2PlayerB = GetString2dIntCoord(aPlayerB.transform.parent.parent.gameObject.name.Replace(string.Format("{0} {1} ", GetModuleName(), "Grid Cell"),"").Trim());

		// All nine offsets, including (0,0), are tested, so the same cell and diagonal cells count
		// as adjacent. For example, A(4,4) and B(5,5) match at dx=1, dy=1, while B(6,4) never
		// matches. The break ends only the inner loop, but bReturn stays true.
		for(int iDX = -1; iDX < 2; iDX += 1){

			for(int iDY = -1; iDY < 2; iDY += 1){

				if(Mathf.Clamp(a2PlayerA[0]+iDX, 0, iSide-1) == a2PlayerB[0] && Mathf.Clamp(a2PlayerA[1]+iDY, 0, iSide-1) == a2PlayerB[1]){
					bReturn = true;
					break;
				} // fi
			} // rof
		} // rof

		return bReturn;
	} // fun

	public ArrayList GetPlayerCellList(string aPlayerType){

		ArrayList arrReturn = new ArrayList ();
		int iSide0 = MAX_SIDES;
		int iSide1 = MAX_SIDES;

		for(int iX = 0; iX < iSide0; iX += 1){

			for(int iY = 0; iY < iSide1; iY += 1){

				if(!MyCells[iX,iY].GetComponent<BandOfBandits_GridCell>().IsCellOccupied()){ continue; }
				// Only the container's first child is compared, so a cell is matched by the type
				// of the player placed in it first.
				if(!MyCells[iX,iY].transform.Find(BandOfBandits_GridCell.NAME_CONTAINER).GetChild(0).gameObject.GetComponent<BandOfBandits_Player>().MyPlayerType.Equals(aPlayerType)){ continue; }
				arrReturn.Add (MyCells[iX,iY]);
			} // rof 
		} // rof

		return arrReturn;
	} // fun

	public ArrayList GetAdjacentCellList(GameObject aCell){

		ArrayList arrReturn = new ArrayList ();
		int iSide = MAX_SIDES;
		int[] a2Coord = GetString2dIntCoord(aCell.name.Replace(string.Format("{0} {1} ", GetModuleName(), "Grid Cell"),"").Trim());

		for(int iDX = -1; iDX < 2; iDX += 1){

			for(int iDY = -1; iDY < 2; iDY += 1){

				// Clamping keeps the indices inside 0 to 10, so at an edge several offsets map to
				// the same name. The Contains check drops these repeats: a corner such as (0,0)
				// yields 4 cells, an edge cell yields 6 and an interior cell yields 9, each
				// including aCell itself.
				string sInfo = string.Format("{0} {1} {2},{3}", GetModuleName(), "Grid Cell", Mathf.Clamp(a2Coord[0]+iDX, 0, iSide-1), Mathf.Clamp(a2Coord[1]+iDY, 0, iSide-1));
				// Cells are found by name under the camera's current grid object, not through
				// MyCells.
				GameObject goCell = MyMainCamera.GetComponent<BandOfBandits_MainCamera>().GetGridCurrent().transform.Find(sInfo).gameObject;
				if(arrReturn.Contains(goCell)){ continue; }
				arrReturn.Add (goCell);
			} // rof
		} // rof

		return arrReturn;
	} // fun

	public bool IsAdjacentCells(GameObject aCellA, GameObject aCellB){

		int iSide = MAX_SIDES;
		bool bReturn = false;

		GameObject[] goCells = new GameObject[]{aCellA, aCellB};
		foreach(GameObject go in goCells){

			if(go == null){ return bReturn; }
		} // rof

		// The same 3×3 test as IsAdjacentPlayers, applied directly to the cell names; a cell is
		// adjacent to itself.
		int[] a2CellA = GetString2dIntCoord(aCellA.name.Replace(string.Format("{0} {1} ", GetModuleName(), "Grid Cell"),"").Trim());
		int[] a2CellB = GetString2dIntCoord(aCellB.name.Replace(string.Format("{0} {1} ", GetModuleName(), "Grid Cell"),"").Trim());

		for(int iDX = -1; iDX < 2; iDX += 1){

			for(int iDY = -1; iDY < 2; iDY += 1){

				if(Mathf.Clamp(a2CellA[0]+iDX, 0, iSide-1) == a2CellB[0] && Mathf.Clamp(a2CellA[1]+iDY, 0, iSide-1) == a2CellB[1]){
					bReturn = true;
					break;
				} // fi
			} // rof
		} // rof

		return bReturn;
	} // fun

} // clas
