/*
 * Moves one spawned target across the background. It subclasses SabreLight_MainCamera to reuse the
 * scene lookups of SetGameObjects, but overrides SetUpdate without spawning and leaves
 * SetControlHandle empty. SetItems, called by SetReset, picks a direction of -1 or +1, places the
 * clone at the matching viewport edge at a random height, then scales and hides it. While the main
 * camera reports playing, SetUpdate shows it, spins it or, as a boss, animates and recolours it,
 * and slides it toward the other side. SetTargetHit stops it, hands it to physics, destroys it
 * after a second and adds to the main camera's body count and score.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.IO;
using System.Xml.Serialization;

public class SabreLight_Target : SabreLight_MainCamera {

	// Constants ======================================

	// Properties =====================================
	public int MyFramesPerSecond = 4;

	// Fields =========================================
	protected int MyDirection { get; set; }
	private bool MyFlagHit { get; set; }
	public bool MySpecialBoss { get; set; }
	private Sprite[] MySprites { get; set; }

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

	protected override void SetReset() {

		SetItems ();

	}

	private void OnBecameInvisible() {
		
		// Destroys the clone once no camera renders it, which lets SetTargetsSpawn make the next
		// one.
		Destroy (gameObject);
		
	}

	// Miscellaneous -------------------
	protected override string GetGameStatus() {

		string aGameStatus = string.Empty;
		return aGameStatus;

	}

	protected override void SetUpdate() {

		// /////////////////////
		SetGameObjects ();

		// /////////////////////
		if (gameObject != null) {

			// /////////////////////
			Vector3 v;

			// /////////////////////
			GameObject c = gameObject;

			// /////////////////////
			if (MyMainCamera.GetComponent<SabreLight_MainCamera>().GetGameState().Equals(GAMESTATE_PLAYING) == true) {

				// /////////////////////
				if (c.GetComponent<SpriteRenderer> ().enabled == false) {

					c.GetComponent<SpriteRenderer> ().enabled = true;

				}

				// /////////////////////
				if (MyFlagHit == false) {

					// Standard
					float aDegrees = 5.0f;

					// /////////////////////
					if (MySpecialBoss == false) {

						// /////////////////////
						c.transform.RotateAround(c.transform.position, c.transform.forward, aDegrees * MyDirection);

					} else {

						// /////////////////////
						int aSpriteIndex = (int)(Time.timeSinceLevelLoad * MyFramesPerSecond);
						// The frame index is the number of whole frames elapsed at
						// MyFramesPerSecond, wrapped to the array. At 4 fps and 2.6 s, (int)10.4 =
						// 10 and 10 % 4 = 2.
						aSpriteIndex %= MySprites.Length;
						c.GetComponent<SpriteRenderer>().sprite = MySprites[aSpriteIndex];

						if (c.GetComponent<BoxCollider2D>() != null) {
							Destroy(c.GetComponent<BoxCollider2D>());
						}
						// The collider is rebuilt each frame so that a new one is sized from the
						// sprite now showing.
						c.AddComponent<BoxCollider2D>();

						// /////////////////////
						Color k = new Color(UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value);
						c.GetComponent<SpriteRenderer>().color = k;

					}

					// /////////////////////
					float aStep = Time.deltaTime * 10.0f;

					v = c.transform.position;
					// With direction +1 the target starts at the right edge and moves left, and -1
					// the reverse, at up to deltaTime × 10 per frame.
					v.x += -1.0f * MyDirection;

					c.transform.position = Vector3.MoveTowards(c.transform.position, v, aStep);

				}

			}

			// /////////////////////
			float aDistance = MyBackground.GetComponent<SpriteRenderer> ().bounds.size.x * 0.4f;
			if (Mathf.Clamp (c.transform.position.x, 
			                 MyBackground.transform.position.x - aDistance, 
			                 MyBackground.transform.position.x + aDistance) == c.transform.position.x) {

				// /////////////////////
				v = c.transform.position;
				// Using the background's depth makes the bounds test depend only on x and y.
				v.z = MyBackground.transform.position.z;
				if (MyBackground.GetComponent<BoxCollider2D> ().bounds.Contains (v) == false) {

					Destroy (c);

				}

			}

		}

	}

	protected override void SetControlHandle() {

	}

	private void OnCollisionEnter2D(Collision2D aCollision2D) {

		// Forwards solid collisions to the trigger handler so both kinds of contact share one
		// path.
		OnTriggerEnter2D (aCollision2D.collider);

	}

	protected override void SetItems() {

		// Custom
		SetGameObjects ();
		// Integer Random.Range(0, 2) gives 0 or 1, and 0 becomes -1.
		MyDirection = 0 + UnityEngine.Random.Range (0, 2);
		if (MyDirection <= 0) {

			MyDirection = -1;

		}
		MyFlagHit = false;

		// /////////////////////
		if (MySpecialBoss == true) {

			// /////////////////////
			MySprites = new Sprite[4];
			for (int i = 0; i < MySprites.Length; i++) {

				// /////////////////////
				string t = "freeman_aye_black_idle_1";
				// Indexes 0 and 2 keep the idle image and 1 and 3 take the two walk images, giving
				// an idle, walk, idle, walk cycle.
				if (i == 1) {
					t = "freeman_aye_black_walk_1";
				}
				if (i == 3) {
					t = "freeman_aye_black_walk_2";
				}

				// /////////////////////
				Texture2D aTexture = Resources.Load (string.Empty + t, typeof(Texture2D)) as Texture2D;
				Rect r = new Rect (0, 0, aTexture.width, aTexture.height);
				Vector2 p = Vector2.one * 0.5f;
				MySprites [i] = Sprite.Create (aTexture, r, p);

			}

		}

		// ////////////////////
		GameObject c;
		Vector3 v;

		// /////////////////////
		if (gameObject != null) {

			// /////////////////////
			c = gameObject;
			
			// ///////////
			c.transform.SetParent (MyLayerTargets.transform);
			
			v = Vector3.zero;
			c.transform.localPosition = v;
			
			// /////////////////////
			v = c.transform.position;
			v = MyMainCamera.GetComponent<Camera>().WorldToViewportPoint(v);
			// Clamping -1 or +1 into [0, 1] gives viewport x 0 or 1, the left or right screen
			// edge.
			v.x = Mathf.Clamp(MyDirection, 0, 1);
			v = MyMainCamera.GetComponent<Camera>().ViewportToWorldPoint(v);
			
			c.transform.position = v;
			
			// /////////////////////
			v = c.transform.position;
			float aDistance = MyBackground.GetComponent<SpriteRenderer> ().bounds.size.y * 0.4f;
			// The height is random within 40% of the background height either side of world y 0,
			// not of the background's centre.
			v.y = UnityEngine.Random.Range (-1.0f * aDistance, 1.0f * aDistance);
			c.transform.position = v;

			// ////////////////////
			if (c.GetComponent<Rigidbody2D>() == null) {

				c.AddComponent<Rigidbody2D>();

			}
			
			// The body is kinematic so physics does not move it; SetUpdate moves it by transform
			// until a hit.
			c.GetComponent<Rigidbody2D>().isKinematic = true;

			// /////////////////////
			if (c.GetComponent<BoxCollider2D> () == null) {
				
				c.AddComponent<BoxCollider2D> ();
				
			}
			c.GetComponent<BoxCollider2D> ().isTrigger = true;

			// /////////////////////
			GameObject aId = c.transform.Find("Id").gameObject;
			aId.GetComponent<TextMesh>().text = string.Empty + MyDirection;
			// Font size follows screen height, so 1080 pixels give 54.
			aId.GetComponent<TextMesh>().fontSize = (int)(Screen.height * 0.05f);
			aId.GetComponent<TextMesh>().alignment = TextAlignment.Center;
			aId.GetComponent<TextMesh>().anchor = TextAnchor.MiddleCenter;
			aId.GetComponent<Renderer>().enabled = false;

			// /////////////////////
			v = c.transform.localScale;
			// Scaling by background width over current sprite width, then by 0.1, makes the sprite
			// a tenth as wide as the background. A background of 20 and a sprite of 4 give 5 × 0.1
			// = 0.5, so the sprite becomes 2 wide.
			v *= (MyBackground.GetComponent<SpriteRenderer> ().bounds.size.x / c.GetComponent<SpriteRenderer>().bounds.size.x);
			v *= 0.1f; // scale to 1/10 background

			// /////////////////////
			if (MySpecialBoss == true) {

				// /////////////////////
				v *= 0.1f; // scale down boss by 1/10

				// /////////////////////
				if (MyDirection > 0) {

					c.GetComponent<SpriteRenderer> ().flipX = true;

				}
				
			}

			// /////////////////////
			c.transform.localScale = v;
			// Hidden until SetUpdate sees the playing state.
			c.GetComponent<SpriteRenderer> ().enabled = false;

		}

	}

	private void OnTriggerEnter2D(Collider2D aCollider2D) {

	}

	private void SetTargetHit() {

		MyFlagHit = true;
		
		GameObject c = gameObject;

		// Removing the collider stops further hits on the same target.
		if (c.GetComponent<BoxCollider2D> () != null) {

			Destroy (c.GetComponent<BoxCollider2D> ());

		}

		// /////////////////////
		if (c.GetComponent<Rigidbody2D>() != null) {

			// Making the body non-kinematic with zero velocity lets physics take it from rest.
			c.GetComponent<Rigidbody2D>().isKinematic = false;
			
			Vector2 v = Vector2.zero;
			c.GetComponent<Rigidbody2D>().velocity = v;

		}
		
		Destroy (c, 1.0f);
		
		MyMainCamera.GetComponent<SabreLight_MainCamera>().SetBodyCountAdd();
		MyMainCamera.GetComponent<SabreLight_MainCamera>().SetScoreAdd();

		// /////////////////////
		if (MySpecialBoss == true) {

			// /////////////////////
			MyMainCamera.GetComponent<SabreLight_MainCamera>().SetScoreAdd();

		}

	}

}
