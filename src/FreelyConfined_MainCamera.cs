/*
 * Runs a sling round. The main camera finds its ground, sling, projectile, target template and a
 * UI image by name, and fits the ground under the background. It hooks pointer-down, drag and
 * pointer-up on the transparent image to the three delegate methods. Pressing moves the kinematic
 * sling to the touch point, dragging makes it follow, and releasing hands it to physics with a
 * fast spin. While playing, one target clone is kept in play, and the sling and projectile return
 * to the world origin once they leave view.
 */
using UnityEngine ;
using UnityEngine.UI ;
using UnityEngine.EventSystems ;

public class FreelyConfined_MainCamera
	: GameTemplate_MainCamera
{
	protected GameObject MyTarget { get ; set ; }
	protected GameObject MyLayerTargets { get ; set ; }
	protected GameObject MyGround { get ; set ; }
	/// <summary>
	/// Moved by the pointer delegates. Its first child's renderer decides when it has left view.
	/// </summary>
	protected GameObject MySling { get ; set ; }
	/// <summary>
	/// A target scores when an object whose name starts with the module name and "Projectile"
	/// touches it.
	/// </summary>
	protected GameObject MyProjectile { get ; set ; }
	/// <summary>
	/// A name containing "/" makes GameObject.Find walk the hierarchy, so this finds Image under
	/// Canvas under the object "&lt;module&gt; UI".
	/// </summary>
	protected GameObject MyImage { get ; set ; }

	private void Start ()
	{
		this.SetStart () ;
	}

	private void Update ()
	{
		this.SetUpdate () ;
	}

	protected override string GetModuleName ()
	{
		string aReturn = FreelyConfined_MainCamera.GAMEITEM_FREELYCONFINED ;
		return aReturn ;
	}

	protected override void SetReset ()
	{
		Screen.orientation = ScreenOrientation.LandscapeLeft ;

		this.SetItems () ;

		this.StopAllCoroutines () ;
		this.StartCoroutine (this.SetTapStart ()) ;
		this.StartCoroutine (this.SetTimerStart ()) ;
	}

	protected override void SetGameObjects ()
	{
		base.SetGameObjects () ;
		
		if (this.MyLayerTargets == null)
		{
			this.MyLayerTargets = GameObject.Find (string.Format ("{0} {1}", this.GetModuleName (), "Layer Targets")) ;
		}
		if (this.MyTarget == null)
		{
			this.MyTarget = GameObject.Find (string.Format ("{0} {1}", this.GetModuleName (), "Target")) ;
		}

		if (this.MyGround == null)
		{
			this.MyGround = GameObject.Find (string.Format ("{0} {1}", this.GetModuleName (), "Ground")) ;
		}
		if (this.MySling == null)
		{
			this.MySling = GameObject.Find (string.Format ("{0} {1}", this.GetModuleName (), "Sling")) ;
		}
		if (this.MyProjectile == null)
		{
			this.MyProjectile = GameObject.Find (string.Format ("{0} {1}", this.GetModuleName (), "Projectile")) ;
		}

		if (this.MyImage == null)
		{
			this.MyImage = GameObject.Find (string.Format ("{0} {1}", this.GetModuleName (), "UI/Canvas/Image")) ;
		}
	}

	protected override void SetItems ()
	{
		base.SetItems () ;

		GameObject aGameObject ;
		if (this.MyLayerTargets != null)
		{
			aGameObject = this.MyLayerTargets ;
			aGameObject.transform.SetParent (this.MyStage.transform) ;
		}

		Vector3 aPosition ;
		if (this.MyTarget != null)
		{
			aGameObject = this.MyTarget ;
			aGameObject.transform.SetParent (this.MyMainCamera.transform) ;
			aPosition = Vector3.zero ;
			aGameObject.transform.localPosition = aPosition ;
		}
		if (this.MyBackground != null)
		{
			aGameObject = this.MyBackground ;
		}
		if (this.MyGround != null)
		{
			aGameObject = this.MyGround ;

			this.SetSpriteScreenFit (aGameObject) ;
			// Added only if absent, so repeated resets keep a single BoxCollider2D.
			if (aGameObject.GetComponent <BoxCollider2D> () == null)
			{
				aGameObject.AddComponent <BoxCollider2D> () ;
			}

			aPosition = aGameObject.transform.position ;
			// Lowers the ground by half the summed heights of background and ground. With a
			// 10-unit background and a 2-unit ground starting at the background's centre, it moves
			// down 6, so its top meets the background's bottom edge.
			aPosition.y = aPosition.y - Mathf.Abs (this.MyBackground.GetComponent <SpriteRenderer> ().bounds.size.y + aGameObject.GetComponent <SpriteRenderer> ().bounds.size.y) * 0.5f ;
			aGameObject.transform.position = aPosition ;
		}
		if (this.MySling != null)
		{
			aGameObject = this.MySling ;
		}
		if (this.MyProjectile != null)
		{
			aGameObject = this.MyProjectile ;
			// Continuous detection keeps a fast projectile from passing through colliders between
			// physics steps.
			aGameObject.GetComponent <Rigidbody2D> ().collisionDetectionMode = CollisionDetectionMode2D.Continuous ;
		}
		if (this.MyImage != null)
		{
			aGameObject = this.MyImage ;
			Color aColor = this.MyImage.GetComponent <Image> ().color ;
			// Alpha 0 hides the image; it acts only as the surface for the pointer triggers below.
			aColor.a = 0.0f ;
			this.MyImage.GetComponent <Image> ().color = aColor ;
			// Sized to the pixel width and height of the background sprite's texture rectangle.
			this.MyImage.GetComponent <RectTransform> ().sizeDelta = (Vector2) new Vector3 (this.MyBackground.GetComponent <SpriteRenderer> ().sprite.textureRect.width, this.MyBackground.GetComponent <SpriteRenderer> ().sprite.textureRect.height) ;
			if (aGameObject.GetComponent <EventTrigger> () == null)
			{
				aGameObject.AddComponent <EventTrigger> () ;
			}
			EventTrigger.Entry aEventTriggerEntry ;
			aEventTriggerEntry = new EventTrigger.Entry () ;
			aEventTriggerEntry.eventID = EventTriggerType.PointerDown ;
			// BroadcastMessage calls the named method on this GameObject and all its children.
			// RequireReceiver logs an error when none of them has it. The delegate methods below
			// are the receivers.
			aEventTriggerEntry.callback.AddListener ((data) => { this.BroadcastMessage ("OnPointerDownDelegate", (PointerEventData) data, SendMessageOptions.RequireReceiver) ; }) ;
			aGameObject.GetComponent <EventTrigger> ().triggers.Add (aEventTriggerEntry) ;
			aEventTriggerEntry = new EventTrigger.Entry () ;
			aEventTriggerEntry.eventID = EventTriggerType.Drag ;
			aEventTriggerEntry.callback.AddListener ((data) => { this.BroadcastMessage ("OnDragDelegate", (PointerEventData) data, SendMessageOptions.RequireReceiver) ; }) ;
			aGameObject.GetComponent <EventTrigger> ().triggers.Add (aEventTriggerEntry) ;
			aEventTriggerEntry = new EventTrigger.Entry () ;
			aEventTriggerEntry.eventID = EventTriggerType.PointerUp ;
			aEventTriggerEntry.callback.AddListener ((data) => { this.BroadcastMessage ("OnPointerUpDelegate", (PointerEventData) data, SendMessageOptions.RequireReceiver) ; }) ;
			aGameObject.GetComponent <EventTrigger> ().triggers.Add (aEventTriggerEntry) ;
		}
	}

	protected override void SetControlHandle ()
	{
		if (Input.GetButtonDown ("Fire1"))
		{
			if (Event.current.type.Equals (EventType.MouseDown))
			{
				// A tap in the ready state starts play, and in the ended state it leads to
				// SetButtonNext. Points come from FreelyConfined_Target on projectile contact.
				if (this.MyGameState.Trim ().Equals (FreelyConfined_MainCamera.GAMESTATE_READY))
				{
					this.MyGameState = FreelyConfined_MainCamera.GAMESTATE_PLAYING ;
				}
				else
					if (this.MyGameState.Trim ().Equals (FreelyConfined_MainCamera.GAMESTATE_PLAYING))
					{
						if (Event.current.type.Equals (EventType.MouseDown))
						{
							Vector3 aMousePosition = this.MyMainCamera.GetComponent <Camera> ().ScreenToWorldPoint (Input.mousePosition) ;
							RaycastHit2D[] aHits = Physics2D.RaycastAll (aMousePosition, Vector2.zero, Mathf.Infinity) ;
							foreach (RaycastHit2D aHit in aHits)
							{
								if (aHit.collider == null)
								{
									continue ;
								}
								if (aHit.collider.gameObject.name.StartsWith (string.Format ("{0} {1}{2}", string.Empty + this.GetModuleName (), "Target", "(Clone)")))
								{
								}
							}
						}
					}
					else
						if (this.MyGameState.Trim ().Equals (FreelyConfined_MainCamera.GAMESTATE_ENDED))
						{
							this.SetButtonNext () ;
						}
			}
		}
	}

	protected override void SetUpdate ()
	{
		base.SetUpdate () ;

		// Targets spawn only during play, whereas CoverMe spawns on every frame.
		if (this.MyGameState.Trim ().Equals (FreelyConfined_MainCamera.GAMESTATE_PLAYING))
		{
			// target spawn
			this.SetTargetsSpawn () ;
		}

		GameObject aGameObject ;
		// MySling, with at least one child, and MyProjectile must have been found, since both are
		// read here every frame. Each one that is out of view is stopped, unrotated and moved to
		// the world origin.
		if (!this.MySling.transform.GetChild (0).GetComponent <Renderer> ().isVisible)
		{
			aGameObject = this.MySling ;
			aGameObject.GetComponent <Rigidbody2D> ().velocity = Vector2.zero ;
			aGameObject.GetComponent <Rigidbody2D> ().angularVelocity = 0f ;
			aGameObject.transform.rotation = Quaternion.identity ;
			aGameObject.transform.position = Vector3.zero ;
		}
		if (!this.MyProjectile.GetComponent <Renderer> ().isVisible)
		{
			aGameObject = this.MyProjectile ;
			aGameObject.GetComponent <Rigidbody2D> ().velocity = Vector2.zero ;
			aGameObject.GetComponent <Rigidbody2D> ().angularVelocity = 0f ;
			aGameObject.transform.rotation = Quaternion.identity ;
			aGameObject.transform.position = Vector3.zero ;
		}
	}

	protected override int GetTimerMax ()
	{
		// The value the round timer counts up to.
		int aReturn = 10 ;
		return aReturn ;
	}

	protected virtual void SetTargetsSpawn ()
	{
		// Keeps one target in play: finding a "<module> Target(Clone)" stops spawning.
		GameObject aGameObject = GameObject.Find (string.Empty + string.Format ("{0} {1}{2}", string.Empty + this.GetModuleName (), "Target", "(Clone)")) ;
		if (aGameObject != null)
		{
			return ;
		}

		// The clone starts at the template's position and rotation, then FreelyConfined_Target
		// moves it during its own setup.
		aGameObject = GameObject.Instantiate (this.MyTarget, this.MyTarget.transform.position, this.MyTarget.transform.rotation) as GameObject ;
		if (aGameObject.GetComponent <FreelyConfined_Target> () == null)
		{
			aGameObject.AddComponent <FreelyConfined_Target> () ;
		}
	}

	public void OnPointerDownDelegate (PointerEventData data)
	{
		// Pressing cancels any motion and makes the sling kinematic, so physics cannot move it
		// while it is held.
		this.MySling.transform.rotation = Quaternion.identity ;
		this.MySling.GetComponent <Rigidbody2D> ().angularVelocity = 0 ;
		this.MySling.GetComponent <Rigidbody2D> ().velocity = Vector2.zero ;
		this.MySling.GetComponent <Rigidbody2D> ().isKinematic = true ;
		Vector3 aPosition = this.MySling.transform.position ;
		// Keeps the sling's current screen z, so converting the touch point back lands on the
		// sling's own depth and not the camera's near plane.
		aPosition = this.MyMainCamera.GetComponent <Camera> ().WorldToScreenPoint (aPosition) ;
		Vector2 aTouchPosition = data.position ;
		aPosition = new Vector3 (aTouchPosition.x, aTouchPosition.y, aPosition.z) ;
		aPosition = this.MyMainCamera.GetComponent <Camera> ().ScreenToWorldPoint (aPosition) ;
		this.MySling.transform.position = aPosition ;
	}

	public void OnDragDelegate (PointerEventData data)
	{
		Vector3 aPosition = this.MySling.transform.position ;
		aPosition = this.MyMainCamera.GetComponent <Camera> ().WorldToScreenPoint (aPosition) ;
		Vector2 aTouchPosition = data.position ;
		aPosition = new Vector3 (aTouchPosition.x, aTouchPosition.y, aPosition.z) ;
		aPosition = this.MyMainCamera.GetComponent <Camera> ().ScreenToWorldPoint (aPosition) ;
		this.MySling.transform.position = aPosition ;
	}

	public void OnPointerUpDelegate (PointerEventData data)
	{
		// Releasing returns the sling to physics with an angular velocity of -5000 degrees per
		// second, a fast clockwise spin.
		this.MySling.GetComponent <Rigidbody2D> ().isKinematic = false ;
		this.MySling.GetComponent <Rigidbody2D> ().angularVelocity = -5000f ;
	}
}
