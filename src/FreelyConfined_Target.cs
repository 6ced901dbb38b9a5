/*
 * Places one spawned target at the background's right edge. When an object named like the
 * projectile touches it, it calls SetScoreAdd on the main camera's component and destroys itself.
 * It also destroys itself on leaving view, after which the main camera spawns a replacement.
 */
using UnityEngine ;

public class FreelyConfined_Target
	: FreelyConfined_MainCamera
{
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

		if (this.gameObject != null && this.MyMainCamera.GetComponent <FreelyConfined_MainCamera> ().GetGameState ().Equals (FreelyConfined_MainCamera.GAMESTATE_PLAYING))
		{
			// nothing to do.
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

		if (this.gameObject != null)
		{
			GameObject aGameObject = this.gameObject ;

			aGameObject.transform.SetParent (this.MyLayerTargets.transform) ;
			Vector3 aPosition = this.MyBackground.transform.position ;
			// x is the background's right edge. y is random, from the background's centre up to
			// half its height above it. z is one less than the background's z.
			aPosition = new Vector3 (aPosition.x + this.MyBackground.GetComponent <SpriteRenderer> ().bounds.size.x * 0.5f, aPosition.y + UnityEngine.Random.Range (0, this.MyBackground.GetComponent <SpriteRenderer> ().bounds.size.y * 0.5f), aPosition.z - 1) ;
			aGameObject.transform.position = aPosition ;
			// Five times the template's scale.
			aGameObject.transform.localScale *= 5f ;
		}
	}

	private void OnTriggerEnter2D (Collider2D aCollider2D)
	{
		// The prefix matches the projectile template's name and the name of any clone of it.
		if (aCollider2D.gameObject.name.StartsWith (string.Empty + string.Format ("{0} {1}{2}", string.Empty + this.GetModuleName (), "Projectile", string.Empty)))
		{
			this.SetTargetHit () ;
		}
	}

	private void SetTargetHit ()
	{
		// The score lives on the main camera's component, not on this target instance.
		this.MyMainCamera.GetComponent <FreelyConfined_MainCamera> ().SetScoreAdd () ;

		GameObject aGameObject = this.gameObject ;
		GameObject.Destroy (aGameObject, 0f) ;
	}
}
