/*
 * Drives one spawned target. On start it picks a direction of -1 or 1 and places itself under the
 * targets layer, on the matching screen edge at a random height. While the main camera's state is
 * playing, it drifts across the screen and spins each frame. It derives from CoverMe_MainCamera to
 * reuse the name lookups, but its overrides drop the round logic. It destroys itself once no
 * camera sees it, so the main camera can spawn the next one.
 */
using UnityEngine ;

public class CoverMe_Target
	: CoverMe_MainCamera
{
	protected int MyDirection { get ; set ; }

	private void Start ()
	{
		this.SetStart () ;
	}

	private void Update ()
	{
		this.SetUpdate () ;
	}

	protected override void SetReset ()
	{
		this.SetItems () ;
	}

	private void OnBecameInvisible ()
	{
		GameObject.Destroy (this.gameObject) ;
	}
	
	protected override string GetGameStatus ()
	{
		string aReturn = string.Empty ;
		return aReturn ;
	}

	protected override void SetUpdate ()
	{
		this.SetGameObjects () ;

		if (this.gameObject != null)
		{
			Vector3 aPosition ;
			GameObject aGameObject = this.gameObject ;
			// Reads the main camera's state, not this instance's own, so targets stand still
			// outside play.
			if (this.MyMainCamera.GetComponent <CoverMe_MainCamera> ().GetGameState ().Equals (CoverMe_MainCamera.GAMESTATE_PLAYING))
			{
				float aDegree = 1f ;
				// Turns one degree per frame about its own forward axis, signed by direction.
				aGameObject.transform.RotateAround (aGameObject.transform.position, aGameObject.transform.forward, aDegree * this.MyDirection) ;
				float aDeltaTime = Time.deltaTime * 10 ;
				aPosition = aGameObject.transform.position ;
				// The goal is one unit away, against MyDirection, so direction 1 moves left.
				// MoveTowards caps each step at Time.deltaTime * 10. At 60 frames per second that
				// is about 0.17 units a frame, or 10 units a second.
				aPosition.x += (-1) * (this.MyDirection) ;
				aGameObject.transform.position = Vector3.MoveTowards (aGameObject.transform.position, aPosition, aDeltaTime) ;
			}
		}

	}

	protected override void SetControlHandle ()
	{
	}

	private void OnCollisionEnter2D (Collision2D aCollision2D)
	{
		this.OnTriggerEnter2D (aCollision2D.collider) ;
	}

	protected override void SetItems ()
	{
		this.SetGameObjects () ;

		// cover-me target direction
		this.MyDirection = 0 + UnityEngine.Random.Range (0, 2) ;
		// Random.Range with integers excludes its maximum, so the roll is 0 or 1, and 0 becomes
		// -1.
		if (this.MyDirection <= 0)
		{
			this.MyDirection = -1 ;
		}

		if (this.gameObject != null)
		{
			GameObject aGameObject = this.gameObject ;

			aGameObject.transform.SetParent (this.MyLayerTargets.transform) ;
			Vector3 aPosition = Vector3.zero ;
			aGameObject.transform.localPosition = aPosition ;
			aPosition = aGameObject.transform.position ;

			aPosition = this.MyMainCamera.GetComponent <Camera> ().WorldToViewportPoint (aPosition) ;
			// Direction 1 clamps to viewport x 1, the right edge, and -1 clamps to 0, the left
			// edge. Each target therefore starts on the side it moves away from.
			aPosition.x = Mathf.Clamp (this.MyDirection, 0, 1) ;
			aPosition.y = UnityEngine.Random.value ;
			aPosition = this.MyMainCamera.GetComponent <Camera> ().ViewportToWorldPoint (aPosition) ;
			aGameObject.transform.position = aPosition ;

			// rigidbody
			if (aGameObject.GetComponent <Rigidbody2D> () == null)
			{
				aGameObject.AddComponent <Rigidbody2D> () ;
			}
			// A kinematic body with a trigger collider lets the camera's tap raycast find the
			// target without physics moving it.
			aGameObject.GetComponent <Rigidbody2D> ().isKinematic = true ;

			// collider
			if (aGameObject.GetComponent <BoxCollider2D> () == null)
			{
				aGameObject.AddComponent <BoxCollider2D> () ;
			}
			aGameObject.GetComponent <BoxCollider2D> ().isTrigger = true ;

			// child gameobject id displaying
			GameObject aID = aGameObject.transform.Find ("Id").gameObject ;
			aID.GetComponent <TextMesh> ().text = string.Empty + this.MyDirection ;
			aID.GetComponent <TextMesh> ().fontSize = (int) (Screen.height * 0.05f) ;
			aID.GetComponent <TextMesh> ().alignment = TextAlignment.Center ;
			aID.GetComponent <TextMesh> ().anchor = TextAnchor.MiddleCenter ;
			aID.GetComponent <Renderer> ().enabled = false ;

			this.SetSpriteScreenFit (aGameObject) ;
			aPosition = aGameObject.transform.localScale ;
			// Shrinks the screen-fitted sprite to a tenth of that size.
			aPosition *= 0.1f ;
			aGameObject.transform.localScale = aPosition ;
		}
	}

	private void OnTriggerEnter2D (Collider2D aCollider2D)
	{
	}

}
