/*
 * Runs a portrait swipe game on a ten second timer. SetReset rebuilds the items and restarts the
 * tap and timer coroutines. SetItems puts the targets layer under the stage, the target template
 * under the camera, a SabreLight_Trail on the trail object and a trigger collider on the
 * background. Each frame SetUpdate spawns a clone of the template when none exists, flagged as a
 * special boss when the next body count divides by INTERVAL_SPECIALBOSS. Taps on the background
 * start play or, once the game has ended, call SetButtonNext; drags over it feed the trail.
 * SabreLight_Target's SetTargetHit calls back into SetBodyCountAdd and SetScoreAdd.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

public class SabreLight_MainCamera : GameTemplate_MainCamera {

	// Constants ======================================

	// GUI
	public const int SCORE_MAX = 100;

	/// <summary>
	/// SetBodyCountAdd wraps MyBodyCount modulo this value, and a spawn is a boss when MyBodyCount
	/// + 1 divides by it. With 3, the spawn after two counted hits is a boss.
	/// </summary>
	public const int INTERVAL_SPECIALBOSS = 3;

	// Properties =====================================

	// Fields =========================================

	// GUI
	protected GameObject MyTarget { get; set; }
	protected GameObject MyLayerTargets { get; set; }
	protected GameObject MyTrail { get; set; }
	protected int MyBodyCount { get; set; }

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

		string aModuleName = GAMEITEM_SABRELIGHT;
		return aModuleName;

	}

	protected override void SetReset() {

		// Does not call base.SetReset, so orientation, items and coroutines are all set here.
		Screen.orientation = ScreenOrientation.Portrait;
		SetItems ();

		// Stopping every coroutine first keeps a timer from an earlier round from counting
		// alongside the new one.
		StopAllCoroutines ();
		StartCoroutine (SetTapStart ());
		StartCoroutine (SetTimerStart ());

	}

	protected override void SetGameObjects() {

		// Standard
		base.SetGameObjects ();

		// Custom
		if (MyLayerTargets == null) { MyLayerTargets = GameObject.Find(string.Empty + GetModuleName() + " " + "Layer Targets"); }
		if (MyTarget == null) { MyTarget = GameObject.Find(string.Empty + GetModuleName() + " " + "Target"); }
		if (MyTrail == null) { MyTrail = GameObject.Find(string.Empty + GetModuleName() + " " + "Trail"); }

	}

	protected override void SetItems() {

		// Standard
		base.SetItems ();

		// Custom
		MyBodyCount = 0;

		// /////////////////////
		GameObject c;
		Vector3 v;

		// /////////////////////
		if (MyLayerTargets != null) {

			// /////////////////////
			c = MyLayerTargets;

			// Hierarchy
			c.transform.SetParent (MyStage.transform);

			// Inspector
			v = Vector3.zero;
			c.transform.localPosition = v;

			// /////////////////////
			v = c.transform.position;
			// World depth is the stage-to-camera z distance times -0.25. A stage at 0 and a camera
			// at -10 give (0 - (-10)) × -0.25 = -2.5.
			v.z = (c.transform.parent.position.z - MyMainCamera.transform.position.z) * -0.25f;
			c.transform.position = v;

		}

		if (MyTarget != null) {

			// /////////////////////
			c = MyTarget;

			// Hierarchy
			c.transform.SetParent (MyMainCamera.transform);

			// Inspector
			v = Vector3.zero;
			// The template sits at the camera's centre; SabreLight_Target.SetItems moves each
			// clone under the targets layer.
			c.transform.localPosition = v;

		}

		if (MyTrail != null) {

			// ///////////
			c = MyTrail;

			// Inspector
			if (c.GetComponent<SabreLight_Trail> () == null) {

				c.AddComponent<SabreLight_Trail> ();

			}

		}

		if (MyBackground != null) {

			// /////////////////////
			c = MyBackground;

			// Inspector
			if (c.GetComponent<BoxCollider2D> () == null) {

				c.AddComponent<BoxCollider2D> ();

			}
			// As a trigger, the collider reports overlaps without physically blocking the targets'
			// rigidbodies.
			c.GetComponent<BoxCollider2D> ().isTrigger = true;

		}

	}

	/// <summary>
	/// Presses, drags and releases are told apart by both the Fire1 button state and
	/// Event.current's type, so a branch acts only when the two agree.
	/// </summary>
	protected override void SetControlHandle() {

		// /////////////////////
		Vector3 v;
		RaycastHit2D[] aHits;

		// /////////////////////
		if (Input.GetButtonDown ("Fire1") == true) {

			// /////////////////////
			if (Event.current.type.Equals(EventType.MouseDown) == true) {

				// /////////////////////
				if (MyGameState.Trim ().Equals (GAMESTATE_READY) == true) {

					// In the ready state, only a tap whose ray hits an object named with the
					// module's Background prefix starts play; other hits are ignored.
					v = MyMainCamera.GetComponent<Camera>().ScreenToWorldPoint(Input.mousePosition);
					aHits = Physics2D.RaycastAll (v, Vector3.zero, Mathf.Infinity);
					foreach (RaycastHit2D h in aHits) {

						if (h.collider == null) { continue; }

						// /////////////////////
						if (h.collider.gameObject.name.StartsWith (string.Empty + GetModuleName() + " " + "Background") == true) {

							MyGameState = GAMESTATE_PLAYING;
							return;

						}

					}

				} else if (MyGameState.Trim ().Equals (GAMESTATE_PLAYING) == true) {



				} else if (MyGameState.Trim ().Equals (GAMESTATE_ENDED) == true) {

					// Once the game has ended, a tap on the background calls SetButtonNext and
					// returns at the first such hit.
					v = MyMainCamera.GetComponent<Camera>().ScreenToWorldPoint(Input.mousePosition);
					aHits = Physics2D.RaycastAll (v, Vector3.zero, Mathf.Infinity);
					foreach (RaycastHit2D h in aHits) {

						if (h.collider == null) { continue; }

						// /////////////////////
						if (h.collider.gameObject.name.StartsWith (string.Empty + GetModuleName() + " " + "Background") == true) {

							SetButtonNext();
							return;

						}

					}

				}

				// Any press handled here returns, so the release branch below is not reached on
				// the same call.
				return;

			}

		} else if (Input.GetButton ("Fire1") == true) {

			// /////////////////////
			if (Event.current.type.Equals(EventType.MouseDrag) == true) {

				// A drag acts only when a ray hits the MyBackground object itself, and it passes
				// the world point to the trail with true. The release below passes false.
				v = MyMainCamera.GetComponent<Camera>().ScreenToWorldPoint(Input.mousePosition);
				aHits = Physics2D.RaycastAll (v, Vector3.zero, Mathf.Infinity);
				foreach (RaycastHit2D h in aHits) {
					
					if (h.collider == null) { continue; }

					// /////////////////////
					if (h.collider.gameObject.Equals (MyBackground) == true) {

						// /////////////////////
						if (MyTrail != null) {

							MyTrail.GetComponent<SabreLight_Trail>().SetMove(v, true);

						}

					}

				}

			}

		}

		// Ignores a release reported on the same frame as a press.
		if (Input.GetButtonDown ("Fire1") == false && Input.GetButtonUp ("Fire1") == true) {

			// /////////////////////
			if (Event.current.type.Equals (EventType.MouseUp) == true) {

				v = MyMainCamera.GetComponent<Camera> ().ScreenToWorldPoint (Input.mousePosition);

				// /////////////////////
				if (MyTrail != null) {

					MyTrail.GetComponent<SabreLight_Trail> ().SetMove (v, false);

				}

			}

		}

		return;
		
	}

	protected override int GetScoreMax() {

		int aScoreMax = SabreLight_MainCamera.SCORE_MAX;
		return aScoreMax;

	}

	protected override void SetUpdate() {

		// Standard
		base.SetUpdate();
		// SetTargetsSpawn runs after the base update every frame in any game state, so a target
		// exists even before play starts. SabreLight_Target keeps its clone hidden until the state
		// is playing.
		SetTargetsSpawn ();

	}

	protected override int GetTimerMax() {

		// The round lasts ten one-second ticks of SetTimerStart.
		int aTimerMax = 10;
		return aTimerMax;

	}

	// Miscellaneous -------------------
	protected string GetGameStatus1() {

		// Appends a goal line to the base status only in the ready state. Each language is checked
		// on its own, so an unmatched language adds nothing.
		string aGameStatus = base.GetGameStatus ();
		if (MyGameState.Trim ().Equals (GAMESTATE_READY) == true) {

			if (GameMenuTwo_MainCamera.GetPrefLang ().Trim ().Equals ("english")) {

				aGameStatus += string.Format ("{0}{1}", 
				                               "Goal: Swipe over Targets.", 
				                               "\r\n");

			}

			if (GameMenuTwo_MainCamera.GetPrefLang ().Trim ().Equals ("chinese")) {

				aGameStatus += string.Format ("{0}{1}", 
				                               "目的：掃過目標。", 
				                               "\r\n");

			}

			if (GameMenuTwo_MainCamera.GetPrefLang ().Trim ().Equals ("spanish")) {

				aGameStatus += string.Format ("{0}{1}", 
				                               "Objetivo: barrer sobre objetivos.", 
				                               "\r\n");

			}

		}

		aGameStatus += string.Empty;

		return aGameStatus;

	}

	protected virtual void SetTargetsSpawn() {
		
		// /////////////////////
		GameObject c;
		// Instantiate names a copy after its source plus "(Clone)". Finding that name means a
		// spawned target is still alive, so no second one is made.
		c = GameObject.Find (string.Empty + string.Format("{0} {1}{2}", string.Empty + GetModuleName(), "Target", "(Clone)"));
		if (c != null) { return; }
		
		// /////////////////////
		GameObject aTarget;
		// SabreLight_Target overrides SetUpdate without calling SetTargetsSpawn, so clones do not
		// spawn further targets.
		aTarget = (GameObject)Instantiate (MyTarget);
		
		// /////////////////////////
		if (aTarget.GetComponent<SabreLight_Target>() == null){
			
			aTarget.AddComponent<SabreLight_Target>();
			
		}

		// /////////////////////
		if (((MyBodyCount + 1) % INTERVAL_SPECIALBOSS == 0)) {

			// /////////////////////
			aTarget.GetComponent<SabreLight_Target> ().MySpecialBoss = true;

		}

	}

	protected override IEnumerator SetTimerStart () {

		// ////////////////////
		float aSeconds = 1.0f;

		// Waits for the started flag and then for play to leave the ready state, so the clock
		// starts only after the background tap.
		while (GetMyFlagStarted () == false) {

			yield return new WaitForEndOfFrame ();

		}

		while (MyGameState.Trim ().Equals (GAMESTATE_READY) == true) {

			yield return new WaitForEndOfFrame ();

		}

		// ////////////////////////
		MyTimer = 0;

		// From 0 the loop checks, increments, then waits a second. After ten waits MyTimer is 10,
		// the check breaks and the state becomes ended about ten seconds into play. If the started
		// flag clears first, the loop also exits and ends the game.
		while (GetMyFlagStarted () == true) {

			if (MyTimer >= GetTimerMax ()) {

				break;

			}

			MyTimer++;
			yield return new WaitForSeconds (aSeconds);

		}

		MyGameState = GAMESTATE_ENDED;

		yield return null;

	}

	protected override string GetGameStatus() {

		// Builds Time and Score for the current language, then adds the ended prompt, then, in the
		// ready state, the start prompt followed by the goal line.
		string aGameStatus = string.Empty;

		// ////////////////////////
		if (GameMenuTwo_MainCamera.GetPrefLang ().Trim ().Equals ("english")) {

			aGameStatus += string.Format ("{0}:{1} ", 
			                              "Time", 
			                              MyTimer);
			aGameStatus += string.Format ("{0}:{1}{2}", 
			                              "Score", 
			                              MyScore,
			                              "\r\n");

		}

		if (GameMenuTwo_MainCamera.GetPrefLang ().Trim ().Equals ("chinese")) {
			
			aGameStatus += string.Format ("{0}:{1} ", 
			                              "時間", 
			                              MyTimer);
			aGameStatus += string.Format ("{0}:{1}{2}", 
			                              "得分", 
			                              MyScore,
			                              "\r\n");
			
		}

		if (GameMenuTwo_MainCamera.GetPrefLang ().Trim ().Equals ("spanish")) {
			
			aGameStatus += string.Format ("{0}:{1} ", 
			                              "Hora", 
			                              MyTimer);
			aGameStatus += string.Format ("{0}:{1}{2}", 
			                              "Puntuación", 
			                              MyScore,
			                              "\r\n");
			
				}

		// ////////////////////////
		if (MyGameState.Trim ().Equals (GAMESTATE_ENDED) == true) {

			if (GameMenuTwo_MainCamera.GetPrefLang ().Trim ().Equals ("english")) {

				aGameStatus += string.Format ("{0}{1}", 
				                              "Game Ended. Tap Again.", 
				                              "\r\n");

			}

			if (GameMenuTwo_MainCamera.GetPrefLang ().Trim ().Equals ("chinese")) {
				
				aGameStatus += string.Format ("{0}{1}", 
				                              "比賽結束了。再次點擊。", 
				                              "\r\n");
				
			}

			if (GameMenuTwo_MainCamera.GetPrefLang ().Trim ().Equals ("spanish")) {
				
				aGameStatus += string.Format ("{0}{1}", 
				                              "Juego terminó. Toque de nuevo.", 
				                              "\r\n");
				
			}

		}

		if (MyGameState.Trim ().Equals (GAMESTATE_READY) == true) {

			if (GameMenuTwo_MainCamera.GetPrefLang ().Trim ().Equals ("english")) {

				aGameStatus += string.Format ("{0}{1}", 
				                              "Tap Background to Start.", 
				                              "\r\n");

			}

			if (GameMenuTwo_MainCamera.GetPrefLang ().Trim ().Equals ("chinese")) {
				
				aGameStatus += string.Format ("{0}{1}", 
				                              "點擊背景啟動。", 
				                              "\r\n");
				
			}

			if (GameMenuTwo_MainCamera.GetPrefLang ().Trim ().Equals ("spanish")) {
				
				aGameStatus += string.Format ("{0}{1}", 
				                              "Toque fondo para empezar.", 
				                              "\r\n");
				
			}

		}

		if (MyGameState.Trim ().Equals (GAMESTATE_READY) == true) {

			if (GameMenuTwo_MainCamera.GetPrefLang ().Trim ().Equals ("english")) {
				
				aGameStatus += string.Format ("{0}{1}", 
				                              "Goal: Swipe over Targets.", 
				                              "\r\n");
				
			}
			
			if (GameMenuTwo_MainCamera.GetPrefLang ().Trim ().Equals ("chinese")) {
				
				aGameStatus += string.Format ("{0}{1}", 
				                              "目的：掃過目標。", 
				                              "\r\n");
				
			}
			
			if (GameMenuTwo_MainCamera.GetPrefLang ().Trim ().Equals ("spanish")) {
				
				aGameStatus += string.Format ("{0}{1}", 
				                              "Objetivo: barrer sobre objetivos.", 
				                              "\r\n");
				
			}
			
		}

		aGameStatus += string.Empty;

		return aGameStatus;

	}

	public void SetBodyCountAdd() {

		// Keeps MyBodyCount in 0 to 2, and from 2 a hit wraps it to 0. This is why the boss test
		// in SetTargetsSpawn looks one ahead.
		MyBodyCount = (MyBodyCount + 1) % INTERVAL_SPECIALBOSS;

	}

}
