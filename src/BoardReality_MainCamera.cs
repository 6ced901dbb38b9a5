/*
 * Runs the board game's main camera: it sets up the stage and UI layers, spawns one grid clone
 * while playing, and handles a centred die button. Clicking the button rolls 1–6 into MyDieNum,
 * but only when no steps remain. The grid component lowers MyDieNum one step at a time as the
 * player moves. GetGameStatus builds the on-screen text from the chosen language, the game state,
 * and the continent colour of the grid's current target cell. Reaching SCORE_MAX switches the
 * state to ended.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class BoardReality_MainCamera : GameTemplate_MainCamera {
	const string SUFFIX_BUTTONDIE = "Button Die";
	/// <summary>
	/// The roll is drawn as Random.Range(0, 6) + 1, which gives 1 to 6.
	/// </summary>
	const int MAX_DIEFACE = 6; 

	/// <summary>
	/// The layer names are resolved with LayerMask.NameToLayer in SetItems; the grid builds its
	/// camera's culling mask from the resulting layers.
	/// </summary>
	public string MyStageLayerName = "UserLayer8Stage";
	public string MyUILayerName = "UI";
	protected GameObject MyGrid{ get; set;}
	private GameObject MyButtonDie{ get; set;}
	/// <summary>
	/// Steps still to be walked; 0 is the only value at which a new roll is accepted.
	/// </summary>
	public int MyDieNum{ get; set;}

	// Use this for initialization
	void Start () {
		SetStart ();
	}

	// Update is called once per frame
	void Update () {
		SetUpdate ();
	}

	protected override
	string
	GetModuleName()
	{
		string aModuleName = GAMEITEM_BOARDREALITY;
		return aModuleName;
	}

	protected override
	void
	SetReset()
	{
		Screen.orientation = ScreenOrientation.LandscapeLeft;

		SetItems ();

		// Stops all coroutines first so that a repeated reset does not leave two copies of the tap
		// or timer coroutines running.
		StopAllCoroutines ();
		StartCoroutine (SetTapStart());
		StartCoroutine (SetTimerStart());
	}

	protected override
	void
	SetGameObjects()
	{
		base.SetGameObjects ();

		if (MyGrid == null) {
			MyGrid = GameObject.Find (GetModuleName () + " Grid");
		}
		if (MyButtonDie == null) {
			MyButtonDie = GameObject.Find (string.Format ("{0} {1}", GetModuleName (), SUFFIX_BUTTONDIE));
		}
	}

	protected override
	void
	SetItems()
	{
		base.SetItems ();

		// Clears any unused roll so a new round starts with an empty die.
		MyDieNum = 0;

		if (MyBackground != null) {
			MyBackground .SetActive (false);
		}
		if (MyStage != null) {
			MyStage .layer = LayerMask.NameToLayer (MyStageLayerName);
		}
		if (MyUI != null) {
			// Builds the die button before the UI layer is set.
			SetButtonDie ();
			MyUI .layer = LayerMask.NameToLayer (MyUILayerName);
		}
		if (MyGameMessage != null) {
			MyGameMessage.GetComponent <GUIText> ().color = Color.red;
		}
	}

	protected override
	void
	SetUpdate()
	{
		base.SetUpdate ();
		// Once the score reaches the maximum, the game ends; SetScoreAdd jumps straight to the
		// maximum, so one call ends the game on the next update.
		if (MyScore >= SCORE_MAX) {
			MyGameState = GAMESTATE_ENDED;
		}

		if (MyGameState.Equals (GAMESTATE_PLAYING) == true) {
			SetGridSpawn();
		}

		// Runs in every state so the die button is hidden as soon as play stops.
		SetButtonDieUpdate ();
	}

	protected override
	IEnumerator
	SetTimerStart()
	{
		yield return null;
	}

	protected override
	string
	GetGameStatus()
	{
		string aMessage = string.Empty;

		// Each language adds its own lines; a language that none of these strings match adds
		// nothing, so the message can be empty.
		if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("english")) {
			aMessage += string.Format ("{0}:[{1}]"+"\r\n", "Position", GetPositionLang());
		}
		if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("chinese")) {
			aMessage += string.Format ("{0}:[{1}]"+"\r\n", "位置", GetPositionLang());
		}
		if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("spanish")) {
			aMessage += string.Format ("{0}:[{1}]"+"\r\n", "Posición", GetPositionLang());
		}
		if (MyGameState.Trim().Equals (GAMESTATE_ENDED) == true) {
			if (GameMenuTwo_MainCamera.GetPrefLang ().Trim ().Equals ("english")) {
				aMessage += string.Format ("{0}" + "\r\n", "Game Ended. Tap Again.");
			}
			if (GameMenuTwo_MainCamera.GetPrefLang ().Trim ().Equals ("chinese")) {
				aMessage += string.Format ("{0}" + "\r\n", "比賽結束了。再次點擊。");
			}
			if (GameMenuTwo_MainCamera.GetPrefLang ().Trim ().Equals ("spanish")) {
				aMessage += string.Format ("{0}" + "\r\n", "Juego terminó. Toque de nuevo.");
			}
		}
		if (MyGameState.Trim().Equals (GAMESTATE_READY) == true) {
			if (GameMenuTwo_MainCamera.GetPrefLang ().Trim ().Equals ("english")) {
				aMessage += string.Format ("{0}" + "\r\n", "Tap to Start.");
			}
			if (GameMenuTwo_MainCamera.GetPrefLang ().Trim ().Equals ("chinese")) {
				aMessage += string.Format ("{0}" + "\r\n", "點擊開始。");
			}
			if (GameMenuTwo_MainCamera.GetPrefLang ().Trim ().Equals ("spanish")) {
				aMessage += string.Format ("{0}" + "\r\n", "Toque a Inicio.");
			}
		}
		return aMessage;
	}

	void
	SetGridSpawn()
	{
		if (MyGrid == null) {
			return;
		}
		if (MyStage == null) {
			return;
		}

		GameObject aGo;
		// Any existing clone stops a new spawn, so there is at most one grid per stage.
		ArrayList aPrefabs = MiniArcadeThree_MainCamera.GetGameObjectsByPrefix (MyGrid.name + "(Clone)");
		if (aPrefabs.Count > 0) {
			return;
		}

		aGo = Instantiate (MyGrid, MyGrid.transform.position, MyGrid.transform.rotation) as GameObject;
		aGo.transform.SetParent (MyStage.transform);
		Vector3 aLocalPosition = Vector3.zero;
		aGo.transform.localPosition = aLocalPosition;
		// Adds the grid component if the template lacks it; the grid then builds its ring and
		// camera through its own Start.
		if (aGo.GetComponent<BoardReality_Grid> () == null) {
			aGo.AddComponent<BoardReality_Grid> ();
		}
	}

	public GameObject GetMyStage()
	{
		return MyStage;
	}

	public GameObject GetMyUI()
	{
		return MyUI;
	}

	public GameObject GetGridCurrent()
	{
		// Returns null until SetGridSpawn has made a clone.
		GameObject aGoGridCurrent = GameObject.Find (MyGrid.name + "(Clone)") ;
		return aGoGridCurrent;
	}

	protected
	void
	SetButtonDie()
	{
		if (MyUI == null) {
			return;
		}

		GameObject aGoUI = MyUI ;
		if (aGoUI.transform.Find (string.Format ("{0}/{1}", "Canvas", "Button")).gameObject == null) {
			return;
		}
		// Only one entry, so the loop runs once; the name given here is also what SetGameObjects
		// looks up as MyButtonDie.
		string[] aMenu = { string.Format ("{0} {1}", GetModuleName (), SUFFIX_BUTTONDIE)};
		foreach (string aMenuItem in aMenu) {
			// Removes the earlier button so that running reset again does not stack up copies.
			MiniArcadeThree_MainCamera.DestroyByPrefix (aMenuItem);
			GameObject aGoButton = Instantiate (aGoUI.transform.Find (string.Format ("{0}/{1}", "Canvas", "Button")).gameObject) as GameObject;
			aGoButton.name = aMenuItem; 
			aGoButton.transform.SetParent (aGoUI.transform.Find (string.Format ("{0}/{1}", "Canvas", "Button")).parent);
			Vector3 aAnchoredPosition = Vector3.zero;
			aGoButton.GetComponent<RectTransform> ().anchoredPosition3D = aAnchoredPosition;
			// The button is a square at 10% of the smaller screen side: a 1920x1080 screen gives
			// 192x108, then 108x108 with a font size of 54.
			Vector2 aSizeDelta = new Vector2 (Screen.width, Screen.height);
			aSizeDelta = aSizeDelta * 0.10f;
			aSizeDelta = new Vector2 (Mathf.Min (aSizeDelta.x, aSizeDelta.y), Mathf.Min (aSizeDelta.x, aSizeDelta.y));
			aGoButton.GetComponent<RectTransform> ().sizeDelta = aSizeDelta;
			aGoButton.transform.Find ("Text").gameObject.GetComponent<Text> ().fontSize = (int)(aSizeDelta.y * 0.50f);
			if (aMenuItem.Trim ().Equals (string.Format ("{0} {1}", GetModuleName (), SUFFIX_BUTTONDIE))) {
				aGoButton.transform.Find ("Text").gameObject.GetComponent<Text> ().text = "0";
			}
			aGoButton.transform.Find ("Text").gameObject.GetComponent<Text> ().alignment = TextAnchor.MiddleCenter;
			aGoButton.transform.Find ("Text").gameObject.GetComponent<Text> ().font = MyFont;
			Vector2 aAnchor = aGoButton.GetComponent<RectTransform>().anchorMax;
			if (aMenuItem.Trim ().Equals (string.Format ("{0} {1}", GetModuleName (), SUFFIX_BUTTONDIE))) {
				aAnchor = Vector2.one * 0.5f;
			}
			aGoButton.GetComponent<RectTransform>().anchorMax = aAnchor;
			aGoButton.GetComponent<RectTransform>().anchorMin = aAnchor;
			// The lambda captures the new button, so the click sends this clone's name to
			// SetButtonClick.
			aGoButton.GetComponent<Button> ().onClick.AddListener(()=>{SetButtonClick(aGoButton.name);});
			aGoButton.SetActive (true);
		}
	}

	protected override
	void
	SetButtonClick(string aName)
	{
		base.SetButtonClick (aName);

		if (aName == null) {
			return; 
		}
		if (aName.Trim().Equals (string.Format ("{0} {1}", GetModuleName (), SUFFIX_BUTTONDIE)) == true) {
			// Ignores clicks while steps remain, so a roll cannot be replaced before the grid has
			// used it up.
			if (MyDieNum == 0) {
				MyDieNum = UnityEngine.Random.Range (0, MAX_DIEFACE) + 1;
			}
			return;
		}
	}

	void
	SetButtonDieUpdate()
	{
		if (MyGameState.Equals (GAMESTATE_PLAYING) ==true) {
			if (MyButtonDie != null) {
				MyButtonDie.SetActive (true);
				// The button shows the steps still left.
				MyButtonDie.transform.Find ("Text").gameObject.GetComponent <Text> ().text = string.Empty + MyDieNum;
			}
		}
		if (MyGameState.Equals (GAMESTATE_PLAYING) ==false) {
			if (MyButtonDie != null) {
				MyButtonDie.SetActive (false);
			}
		}
	}

	public override
	void
	SetScoreAdd()
	{
		// Sets the score straight to the maximum instead of adding to it.
		MyScore = GetScoreMax ();
	}

	string
	GetPositionLang()
	{
		string aMessage = string.Empty;

		GameObject aGoGridCurrent = GetGridCurrent ();
		if (aGoGridCurrent == null) {
			return aMessage;
		}
		// Uses the grid's target index, so this shows the cell the player is heading to.
		GameObject aCell = aGoGridCurrent.GetComponent<BoardReality_Grid>().MyCells[aGoGridCurrent.GetComponent<BoardReality_Grid>().MyGoToIndex];
		// The quad's material colour is compared with the cell's colour constants; if none match,
		// the text stays empty, and when several match, the last check wins.
		if (aCell.transform.Find("Quad").GetComponent<Renderer>().material.color.Equals(aCell.GetComponent<BoardReality_Cell>().COLOR_NONE)) {
			aMessage = string.Format ("{0}", string.Empty);
		}
		if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("english")) {
			if (aCell.transform.Find("Quad").GetComponent<Renderer>().material.color.Equals(aCell.GetComponent<BoardReality_Cell>().COLOR_AUSTRALIA)) {
				aMessage = string.Format ("{0}", "Australia");
			}
			if (aCell.transform.Find("Quad").GetComponent<Renderer>().material.color.Equals(aCell.GetComponent<BoardReality_Cell>().COLOR_ASIA)) {
				aMessage = string.Format ("{0}", "Asia");
			}
			if (aCell.transform.Find("Quad").GetComponent<Renderer>().material.color.Equals(aCell.GetComponent<BoardReality_Cell>().COLOR_EUROPE)) {
				aMessage = string.Format ("{0}", "Europe");
			}
			if (aCell.transform.Find("Quad").GetComponent<Renderer>().material.color.Equals(aCell.GetComponent<BoardReality_Cell>().COLOR_AFRICA)) {
				aMessage = string.Format ("{0}", "Africa");
			}
		}
		if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("chinese")) {
			if (aCell.transform.Find("Quad").GetComponent<Renderer>().material.color.Equals(aCell.GetComponent<BoardReality_Cell>().COLOR_AUSTRALIA)) {
				aMessage = string.Format ("{0}", "澳洲");
			}
			if (aCell.transform.Find("Quad").GetComponent<Renderer>().material.color.Equals(aCell.GetComponent<BoardReality_Cell>().COLOR_ASIA)) {
				aMessage = string.Format ("{0}", "亞洲");
			}
			if (aCell.transform.Find("Quad").GetComponent<Renderer>().material.color.Equals(aCell.GetComponent<BoardReality_Cell>().COLOR_EUROPE)) {
				aMessage = string.Format ("{0}", "歐洲");
			}
			if (aCell.transform.Find("Quad").GetComponent<Renderer>().material.color.Equals(aCell.GetComponent<BoardReality_Cell>().COLOR_AFRICA)) {
				aMessage = string.Format ("{0}", "非洲");
			}
		}
		if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("spanish")) {
			if (aCell.transform.Find("Quad").GetComponent<Renderer>().material.color.Equals(aCell.GetComponent<BoardReality_Cell>().COLOR_AUSTRALIA)) {
				aMessage = string.Format ("{0}", "Australia");
			}
			if (aCell.transform.Find("Quad").GetComponent<Renderer>().material.color.Equals(aCell.GetComponent<BoardReality_Cell>().COLOR_ASIA)) {
				aMessage = string.Format ("{0}", "Asia");
			}
			if (aCell.transform.Find("Quad").GetComponent<Renderer>().material.color.Equals(aCell.GetComponent<BoardReality_Cell>().COLOR_EUROPE)) {
				aMessage = string.Format ("{0}", "Europa");
			}
			if (aCell.transform.Find("Quad").GetComponent<Renderer>().material.color.Equals(aCell.GetComponent<BoardReality_Cell>().COLOR_AFRICA)) {
				aMessage = string.Format ("{0}", "Africa");
			}
		}
		return aMessage;
	}
}
