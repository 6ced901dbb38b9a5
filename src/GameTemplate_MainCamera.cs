/*
 * Runs a tap game with the states ready, playing and ended, keeping the score, state and message
 * text in properties shared by its methods. The first mouse-down in SetControlHandle moves the
 * state from ready to playing. That releases the SetTimerStart coroutine, which counts seconds up
 * to the timer maximum and then sets the state to ended. While playing, each tap adds a score step
 * for every collider under the pointer. In the ended state a tap reloads the active scene. On
 * every frame SetUpdate writes GetGameStatus, in the stored language, into the game message text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameTemplate_MainCamera : GameMenu_MainCamera {
	/// <summary>
	/// The score is kept between SCORE_MIN and GetScoreMax and moves in steps of SCORE_STEP, so
	/// starting from 0 it stays a multiple of 10.
	/// </summary>
	public const int SCORE_MIN = 0;
	public const int SCORE_MAX = 100;
	public const int SCORE_STEP = 10;

	protected GameObject MyGameMessage {
		get;
		set;
	}

	protected int MyScore {
		get;
		set;
	}

	/// <summary>
	/// The state only moves in the order ready, then playing, then ended; only a scene reload
	/// brings it back to ready.
	/// </summary>
	public const string	GAMESTATE_READY = "ready";
	public const string GAMESTATE_PLAYING = "playing";
	public const string GAMESTATE_ENDED = "ended";

	protected string MyGameState {
		get;
		set;
	}

	protected UnityEngine.Font MyFont {
		get;
		set;
	}

	// Use this for initialization
	void Start () {
		SetStart ();
	}
	
	// Update is called once per frame
	void Update () {
		SetUpdate ();
	}

	protected override string GetModuleName () {
		string rResult = GAMEITEM_GAMETEMPLATE;
		
		return rResult;
	}

	/// <summary>
	/// Restarts the game by reloading the scene that is already active.
	/// </summary>
	protected override void SetButtonNext() {
		MyNextScene = UnityEngine.SceneManagement.SceneManager.GetActiveScene ().name;

		UnityEngine.SceneManagement.SceneManager.LoadScene (MyNextScene);
	}

	/// <summary>
	/// Builds a next button and a back button by cloning Canvas/Button next to it. It returns
	/// without doing anything when MyUI or the template button is missing.
	/// </summary>
	protected override void SetButtonNavigate () {
		if (MyUI == null) {
			return;
		}

		GameObject aTemp;
		GameObject aUI = MyUI;

		if (aUI.transform.Find (string.Format (@"{0}/{1}", "Canvas", "Button")) == null) {
			return;
		}

		foreach (string aName  in
			new string[]{ 
				string.Format (@"{0} {1}", GetModuleName (), SUFFIX_BUTTONNEXT),
				string.Format (@"{0} {1}", GetModuleName (), SUFFIX_BUTTONBACK)
		})
		{
			// A helper is called with the button name first and the clone is made afterwards,
			// which is the order needed when this runs more than once.
			MiniArcadeThree_MainCamera.DestroyByPrefix (aName);

			aTemp = (GameObject)GameObject.Instantiate (aUI.transform.Find (string.Format (@"{0}/{1}", "Canvas", "Button")).gameObject);

			aTemp.name = aName;

			aTemp.transform.SetParent (aUI.transform.Find (string.Format (@"{0}/{1}", "Canvas", "Button")).parent);
			
			{
				Vector3 aPosition = Vector3.zero;
				aTemp.GetComponent <RectTransform> ().anchoredPosition3D = aPosition;
			}
			
			{	
				// Each button is a square with a side of 10% of the shorter screen dimension:
				// 1920x1080 gives 192 and 108, so 108x108, with a font size of 54.
				Vector2 aSize = new Vector2 (Screen.width, Screen.height);
				
				aSize *= 0.1f;
				aSize = new Vector2 (Mathf.Min (aSize.x, aSize.y), Mathf.Min (aSize.x, aSize.y));

				aTemp.GetComponent <RectTransform> ().sizeDelta = aSize;
				
				aTemp.transform.Find ("Text").gameObject.GetComponent <Text> ().fontSize = (int)(aSize.y * 0.5f);

				if (aName.Trim ().Equals (string.Format (@"{0} {1}", GetModuleName (), SUFFIX_BUTTONNEXT))) {
					aTemp.transform.Find ("Text").gameObject.GetComponent <Text> ().text = @"↻";
				}

				if (aName.Trim ().Equals (string.Format (@"{0} {1}", GetModuleName (), SUFFIX_BUTTONBACK))) {
					aTemp.transform.Find ("Text").gameObject.GetComponent <Text> ().text = @"←";
				}
				
				aTemp.transform.Find ("Text").gameObject.GetComponent <Text> ().alignment = TextAnchor.MiddleCenter;
				
				aTemp.transform.Find ("Text").gameObject.GetComponent <Text> ().font = MyFont;
			}
			
			{
				Vector2 aPosition = aTemp.GetComponent <RectTransform> ().anchorMax;
				
				// Anchors sit half a button in from the top corners: with 108 on 1920x1080, y = 1
				// - 0.05 = 0.95, next x = 1 - 0.028125 and back x = 0.028125.
				aPosition.y = (Vector2.one.y * 1f) + (aTemp.GetComponent <RectTransform> ().sizeDelta.y / Screen.height) * -0.5f;
				
				if (aName.Trim ().Equals (string.Format (@"{0} {1}", GetModuleName (), SUFFIX_BUTTONNEXT))) {
					aPosition.x = (Vector2.one.x * 1f) + (aTemp.GetComponent <RectTransform> ().sizeDelta.x / Screen.width) * -0.5f;
				}
				
				if (aName.Trim ().Equals (string.Format (@"{0} {1}", GetModuleName (), SUFFIX_BUTTONBACK))) {
					aPosition.x = (Vector2.one.x * 0f) + (aTemp.GetComponent <RectTransform> ().sizeDelta.x / Screen.width) * 0.5f;
				}

				aTemp.GetComponent <RectTransform> ().anchorMax = aPosition;
				
				aTemp.GetComponent <RectTransform> ().anchorMin = aPosition;
			}
			
			{
				// The per-iteration copy gives each lambda its own object; aTemp is declared
				// outside the loop, so capturing it directly would make both buttons report the
				// last clone.
				GameObject aTempTemp = aTemp;
				
				aTemp.GetComponent <Button> ().onClick.AddListener (() => {
					SetButtonClick (aTempTemp.name);
				});
			}
			
			aTemp.SetActive (true);
			
			{
				// A null or blank MyNextScene or MyBackScene hides the matching button after it
				// has been activated.
				if (aName.Trim ().Equals (string.Format (@"{0} {1}", GetModuleName (), SUFFIX_BUTTONNEXT))) {
					if (MyNextScene == null) {
						aTemp.SetActive (false);
					} else if (MyNextScene.Trim ().Equals (string.Empty)) {
						aTemp.SetActive (false);
					}
				}
			}
			
			{
				if (aName.Trim ().Equals (string.Format (@"{0} {1}", GetModuleName (), SUFFIX_BUTTONBACK))) {
					if (MyBackScene == null) {
						aTemp.SetActive (false);
					} else if (MyBackScene.Trim ().Equals (string.Empty)) {
						aTemp.SetActive (false);
					}
				}
			}
		}
	}

	/// <summary>
	/// Resets the score and the state to ready, loads the font from Resources, reparents the UI
	/// under the main camera, hides the scroll view and the text, builds the navigation buttons and
	/// styles the game message.
	/// </summary>
	protected override void SetItems () {
		base.SetItems ();

		MyScore = 0;
		MyGameState = GAMESTATE_READY;

		MyFont = (UnityEngine.Font)Resources.Load ("BradBunR", typeof (UnityEngine.Font));

		GameObject aTemp;

		if (MyUI != null) {
			aTemp = MyUI;
			aTemp.transform.SetParent (MyMainCamera.transform);

			GameObject aEach = aTemp.transform.Find (string.Format (@"{0}/{1}", "Canvas", "Scroll View")).gameObject;
			aEach.SetActive (false);

			aEach = aTemp.transform.Find (string.Format (@"{0}/{1}", "Canvas", "Text")).gameObject;
			aEach.SetActive (false);

			SetButtonNavigate ();
		}

		if (MyGameMessage != null) {
			aTemp = MyGameMessage;
			// This uses MyUI without a null check, so it assumes that the UI exists whenever the
			// message does.
			aTemp.transform.SetParent (MyUI.transform);

			aTemp.GetComponent <GUIText> ().text = string.Empty;
			{
				Color aColor = Color.black;

				aColor.a = 0.5f;

				aTemp.GetComponent <GUIText> ().color = aColor;
			}
			{
				Vector3 aPosition = aTemp.transform.position;
				
				// The message is placed horizontally centred and at 90% of the height.
				aPosition = new Vector3 (Vector3.one.x * 0.5f, Vector3.one.y * 0.9f, aPosition.z);

				aTemp.transform.position = aPosition;
			}
			// This reads the raw preference, so an unset language keeps the default font even
			// though GetGameStatus falls back to English.
			if (PlayerPrefs.GetString ("langtype").Trim ().Equals ("english")) {
				aTemp.GetComponent <GUIText> ().font = MyFont;
			}
			aTemp.GetComponent <GUIText> ().fontSize = (int)(Mathf.Min (Screen.width, Screen.height) * 0.05f);
			aTemp.GetComponent <GUIText> ().alignment = TextAlignment.Center;
			aTemp.GetComponent <GUIText> ().anchor = TextAnchor.MiddleCenter;
			{
				Vector3 aScale = Vector3.one;
				
				// The scale is the inverse of the font size; a 1080-pixel short side gives font 54
				// and a scale of 1/54.
				aScale *= (1f / aTemp.GetComponent <GUIText> ().fontSize);
				
				aTemp.transform.localScale = aScale;
			}
		}
	}
	
	protected override void SetGameObjects () {	
		base.SetGameObjects ();

		if (MyGameMessage == null) {
			// The lookup runs only while no message is assigned, so a message that is already set
			// is kept.
			MyGameMessage = GameObject.Find (string.Format (@"{0} {1}", GetModuleName (), "Game Message"));
		}
	}
	
	public virtual void SetScoreAdd () {
		// The result is clamped to the maximum, so 95 + 10 gives 100.
		MyScore = Mathf.Clamp (MyScore + SCORE_STEP, SCORE_MIN, GetScoreMax ());
	}
	
	protected override void SetUpdate () {
		base.SetUpdate ();
		
		if (MyGameMessage != null) {
			GameObject aEach = MyGameMessage;

			aEach.GetComponent <GUIText> ().text = GetGameStatus ();
		}
	}
	
	/// <summary>
	/// Builds the time and score line and then a state hint, each in the stored language. The
	/// playing state adds no hint line.
	/// </summary>
	protected virtual string GetGameStatus () {
		string rResult = string.Empty;
		
		if (GameMenuTwo_MainCamera.GetPrefLang ().Trim ().Equals ("english")) {
			rResult += string.Format (@"{0}:{1} ", "Time", MyTimer);
			rResult += string.Format ("{0}:{1}\r\n", "Score", MyScore);
		}

		if (GameMenuTwo_MainCamera.GetPrefLang ().Trim ().Equals ("chinese")) {
			rResult += string.Format (@"{0}:{1} ", "時間", MyTimer);
			rResult += string.Format ("{0}:{1}\r\n", "得分", MyScore);
		}

		if (GameMenuTwo_MainCamera.GetPrefLang ().Trim ().Equals ("spanish")) {
			rResult += string.Format (@"{0}:{1} ", "Hora", MyTimer);
			rResult += string.Format ("{0}:{1}\r\n", "Puntuación", MyScore);
		}

		if (MyGameState.Trim ().Equals (GAMESTATE_ENDED)) {
			if (GameMenuTwo_MainCamera.GetPrefLang ().Trim ().Equals ("english")) {
				rResult += string.Format ("{0}\r\n", "Game Ended. Tap Again.");
			}

			if (GameMenuTwo_MainCamera.GetPrefLang ().Trim ().Equals ("chinese")) {
				rResult += string.Format ("{0}\r\n", "比賽結束了。再次點擊。");
			}

			if (GameMenuTwo_MainCamera.GetPrefLang ().Trim ().Equals ("spanish")) {
				rResult += string.Format ("{0}\r\n", "Juego terminó. Toque de nuevo.");
			}
		}
		
		if (MyGameState.Trim ().Equals (GAMESTATE_READY)) {
			if (GameMenuTwo_MainCamera.GetPrefLang ().Trim ().Equals ("english")) {
				rResult += string.Format ("{0}\r\n", "Tap to Start.");
			}

			if (GameMenuTwo_MainCamera.GetPrefLang ().Trim ().Equals ("chinese")) {
				rResult += string.Format ("{0}\r\n", "點擊開始。");
			}

			if (GameMenuTwo_MainCamera.GetPrefLang ().Trim ().Equals ("spanish")) {
				rResult += string.Format ("{0}\r\n", "Toque a Inicio.");
			}
		}
		
		return rResult;
	}
	
	/// <summary>
	/// Waits until the started flag is set and the state has left ready, then increments MyTimer
	/// before each one-second wait. With a maximum of 3 the values go 1, 2, 3, and the check after
	/// the third wait breaks, so the state ends about 3 seconds after play starts. A cleared
	/// started flag also ends the game.
	/// </summary>
	protected override IEnumerator SetTimerStart () {
		float aSeconds = 1f;

		while (GetMyFlagStarted () == false) {
			yield return new WaitForEndOfFrame ();
		}
		
		while (MyGameState.Trim ().Equals (GAMESTATE_READY)) {
			yield return new WaitForEndOfFrame ();
		}
		
		MyTimer = 0;
		
		while (GetMyFlagStarted ()) {
			if (MyTimer >= GetTimerMax ()) {
				break;
			}
			
			MyTimer++;
			
			yield return new WaitForSeconds (aSeconds);
		}
		
		MyGameState = GAMESTATE_ENDED;
		
		yield return null;
	}

	/// <summary>
	/// Each branch returns, so one click performs exactly one state action.
	/// </summary>
	protected override void SetControlHandle () {
		if (Input.GetButtonDown (@"Fire1")) {
			if (Event.current.type.Equals (EventType.mouseDown)) {
				if (MyGameState.Trim ().Equals (GAMESTATE_READY)) {
					MyGameState = GAMESTATE_PLAYING;

					return;
				}
				
				if (MyGameState.Trim ().Equals (GAMESTATE_PLAYING)) {
					if (Event.current.type.Equals (EventType.mouseDown)) {
						RaycastHit2D[] aRaycastHits;
						Vector2 aPosition;
						Vector3 aScreenToWorldPoint;
						
						aScreenToWorldPoint = MyMainCamera.GetComponent <Camera> ().ScreenToWorldPoint (Input.mousePosition);

						aPosition = (Vector2)aScreenToWorldPoint;
						
						// A zero-direction ray returns every 2D collider at that point, so
						// overlapping objects each add a score step.
						aRaycastHits = Physics2D.RaycastAll (aPosition, Vector2.zero, Mathf.Infinity);

						foreach (RaycastHit2D aEach in aRaycastHits) {
							if (aEach.collider == null) {
								continue;
							}

							SetScoreAdd ();
						}
					}

					return;
				}
				
				if (MyGameState.Trim ().Equals (GAMESTATE_ENDED)) {
					SetButtonNext ();

					return;
				}
			}

			return;
		}
	}

	protected virtual int GetScoreMax () {
		int rResult = SCORE_MAX;
		
		return rResult;
	}

	public virtual void SetScoreDeduct () {
		// The result is clamped to the minimum, so 5 - 10 gives 0.
		MyScore = Mathf.Clamp (MyScore - SCORE_STEP, SCORE_MIN, GetScoreMax ());
	}

	public string GetGameState () {
		string rResult = MyGameState;

		return rResult;
	}
}
