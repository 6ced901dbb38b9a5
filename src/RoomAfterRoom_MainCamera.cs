/*
 * Runs a single walk-through room. Setup picks one of three room types at random, tints the
 * background sprite by that type at 75% opacity, gives it a collider, shrinks the player to a
 * quarter of its scale and places it half a texture width left of the background centre. While the
 * game is playing, SetUpdate walks the player right until a stop point a quarter texture width
 * left of centre, where MyPlayerPause holds it idle. A tap on the background nudges it past that
 * point and clears the pause. Crossing half a texture width right of centre sets the state to
 * ended and calls SetButtonNext.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;

public class RoomAfterRoom_MainCamera : GameTemplate_MainCamera {

	// Constants ======================================

	// GUI
	public const string ROOMTYPE_EMPTY = "empty";
	public const string ROOMTYPE_BLACK = "black";
	public const string ROOMTYPE_BEDROOM = "bedroom";

	// Properties =====================================

	// GUI
	public string[] ROOMTYPES = new string[] { ROOMTYPE_EMPTY, ROOMTYPE_BLACK, ROOMTYPE_BEDROOM };

	// Fields =========================================

	// GUI
	protected string MyRoomType { get; set; }
	protected GameObject MyPlayer { get; set; }
	protected bool MyPlayerPause { get; set; }

	// Event Handlers =================================

	// Standard ------------------------

	private void Start () {
		SetStart ();
	}
	
	private void Update () {
		SetUpdate ();
	}

	// Protected Methods ==============================

	// Standard ------------------------

	protected override string GetModuleName() {

		string aModuleName = GAMEITEM_ROOMAFTERROOM;
		return aModuleName;

	}

	protected override void SetGameObjects() {
		
		// Standard
		base.SetGameObjects ();

		// Context Dependent
		if (MyPlayer == null) { MyPlayer = GameObject.Find(GetModuleName() + " " + "Player"); }

	}

	protected override void SetItems() {

		// Standard
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		base.SetItems ();

		// Custom
		MyRoomType = ROOMTYPES [UnityEngine.Random.Range (0, ROOMTYPES.Length)];
		MyPlayerPause = false;
		MyGameState = GAMESTATE_PLAYING;
		
		// /////////////////////
		GameObject go;
		Rect r;
		Texture2D t;
		Vector2 p;
		Color c;
		Vector3 v;

		// /////////////////////
		if (MyBackground != null) {

			// /////////////////////
			go = MyBackground;

			// Inspector
			r = new Rect(0, 0, 1, 1);
			// The sprite is replaced by one built on a new texture, which is given the old
			// texture's pixel width and height, cut with the old textureRect and pivoted at its
			// centre.
			t = new Texture2D (2, 2);
			r = go.GetComponent<SpriteRenderer> ().sprite.textureRect;
			p = Vector2.one * 0.5f;
			v = go.GetComponent<SpriteRenderer> ().sprite.bounds.size;
			v = MyMainCamera.GetComponent<Camera>().WorldToScreenPoint(v);
			v.x = go.GetComponent<SpriteRenderer> ().sprite.texture.width;
			v.y = go.GetComponent<SpriteRenderer> ().sprite.texture.height;
			TextureScale.Bilinear (t, (int)v.x, (int)v.y);

			// /////////////////////
			if (go.GetComponent<SpriteRenderer> () != null) {
				go.GetComponent<SpriteRenderer> ().sprite = Sprite.Create (t, r, p);

				c = Color.clear;
				if (MyRoomType.Equals (RoomAfterRoom_MainCamera.ROOMTYPE_EMPTY)) {
					c = Color.white;
				} else if (MyRoomType.Equals (RoomAfterRoom_MainCamera.ROOMTYPE_BLACK)) {
					c = Color.black;
				} else if (MyRoomType.Equals (RoomAfterRoom_MainCamera.ROOMTYPE_BEDROOM)) {
					c = Color.gray;
				}
				// Alpha is set after the type match, so every tint, the clear fallback included,
				// ends at 75% opacity.
				c.a = 0.75f;
				go.GetComponent<SpriteRenderer> ().color = c;
			}

			// /////////////////////
			if (go.GetComponent<BoxCollider2D> () == null){ go.AddComponent<BoxCollider2D> (); }

		}

		// /////////////////////
		if (MyPlayer != null) {

			// /////////////////////
			go = MyPlayer;

			// Inspector
			v = go.transform.localScale;
			// This multiplies the current scale, so each run of SetItems shrinks the player again:
			// 1 becomes 0.25, then 0.0625.
			v *= 0.25f;
			go.transform.localScale = v;

			// /////////////////////
			v = MyBackground.transform.position;
			v = MyMainCamera.GetComponent<Camera>().WorldToScreenPoint(v);
			// A texture width in pixels is applied as a screen offset, so a 1024 pixel texture
			// puts the player 512 pixels left of centre. The depth kept from WorldToScreenPoint
			// returns it to the background's plane.
			v.x += MyBackground.GetComponent<SpriteRenderer> ().sprite.texture.width * -0.5f;
			v = MyMainCamera.GetComponent<Camera>().ScreenToWorldPoint(v);

			// /////////////////////
			go.transform.position = v;

		}

	}

	protected override void SetReset() {

		// Standard
		base.SetReset ();
		Screen.orientation = ScreenOrientation.LandscapeLeft;

	}

	protected override void SetUpdate() {

		// Standard
		base.SetUpdate ();

		// /////////////////////
		if (MyGameState.Trim ().Equals (GAMESTATE_PLAYING) == true && MyPlayer != null) {

			// /////////////////////
			GameObject aPlayer = MyPlayer;
			Vector3 v = MyBackground.transform.position;
			v = MyMainCamera.GetComponent<Camera>().WorldToScreenPoint(v);
			v.x += MyBackground.GetComponent<SpriteRenderer> ().sprite.texture.width * -0.25f;
			v = MyMainCamera.GetComponent<Camera>().ScreenToWorldPoint(v);
			v.z = aPlayer.transform.position.z;
			// The player snaps to the stop point only when its x lies in [stop, stop + 0.1) and it
			// is not already paused. With a stop at 2.0, an x of 2.05 snaps and pauses.
			if (aPlayer.transform.position.x >= v.x) {
				if (aPlayer.transform.position.x < v.x + 0.1f) {
					
					if (MyPlayerPause == false){
						aPlayer.transform.position = v;
						MyPlayerPause = true;
					}

				}
			}

			// /////////////////////
			if (MyPlayerPause == false) {

				// The target is 0.1 ahead and the step is deltaTime × 2, so at 60 fps the player
				// moves about 0.033 per frame. Below 20 fps the 0.1 target caps each move.
				float aStep = Time.deltaTime * 2.0f;

				aPlayer.GetComponent<Animator> ().Play ("character_walk");

				v = aPlayer.transform.position;
				v.x += 0.1f;
				aPlayer.transform.position = Vector3.MoveTowards(aPlayer.transform.position, v, aStep);

			} else {

				aPlayer.GetComponent<Animator> ().Play ("character_idle");

			}

			// ////////////////////
			v = MyBackground.transform.position;
			v = MyMainCamera.GetComponent<Camera>().WorldToScreenPoint(v);
			v.x += MyBackground.GetComponent<SpriteRenderer> ().sprite.texture.width * 0.5f;
			v = MyMainCamera.GetComponent<Camera>().ScreenToWorldPoint(v);
			if (aPlayer.transform.position.x >= v.x) {

				// Setting the state to ended stops this block on later frames, so SetButtonNext
				// runs once from here.
				MyGameState = GAMESTATE_ENDED;
				SetButtonNext();

			}

		}

	}

	protected override void SetControlHandle() {

		// /////////////////////
		if (MyGameState == null) { return; }

		// /////////////////////
		if (Input.GetButtonDown ("Fire1") == true && Event.current.type.Equals (EventType.MouseDown) == true) {

			// /////////////////////
			if (MyGameState.Trim ().Equals (GAMESTATE_READY) == true) {

				// The same click then falls into the playing check below and is also tested
				// against the background.
				MyGameState = GAMESTATE_PLAYING;

			}

			// /////////////////////
			if (MyGameState.Trim ().Equals (GAMESTATE_PLAYING) == true) {

				Vector2 v = MyMainCamera.GetComponent<Camera>().ScreenToWorldPoint(Input.mousePosition);
				RaycastHit2D[] aHits = Physics2D.RaycastAll (v, Vector3.zero, Mathf.Infinity);
				foreach (RaycastHit2D h in aHits) {

					if (h.collider == null) { continue; }

					// /////////////////////
					if (h.collider.gameObject.name.StartsWith (string.Empty + GetModuleName() + " " + "Target" + "(Clone)") == true) {

						continue;

					}

					// /////////////////////
					if (h.collider.gameObject.name.StartsWith (string.Empty + GetModuleName() + " " + "Background") == true) {

						if (MyPlayerPause == true) {

							GameObject aPlayer = MyPlayer;
							Vector3 w = aPlayer.transform.position;
							// 0.125 exceeds the 0.1 snap window in SetUpdate, so the player walks
							// on from past the stop point instead of snapping back.
							w.x += 0.125f;
							aPlayer.transform.position = w;
							MyPlayerPause = false;

						}

						continue;

					}

				}

			}

			// /////////////////////
			if (MyGameState.Trim().Equals(GAMESTATE_ENDED) == true) {

				SetButtonNext ();
				return;

			}

		}
		return;

	}

	protected override IEnumerator SetTimerStart () {
		
		// Yields once and ends, so this scene has no countdown.
		yield return null;

	}

	protected override string GetGameStatus() {

		string aGameStatus = string.Empty;
		return aGameStatus;

	}

}
