/*
 * Sets up one coloured target that sits next to a base object and scores ball hits against it.
 * SetItems gives the target a kinematic Rigidbody2D and a solid BoxCollider2D. It then stores an
 * enlarged catch scale and a fixed normal scale, places the target below the base, and colours and
 * rotates it from the colour suffix in its own name. SetCatch switches the target to the catch
 * scale. The next ball collision then adds or deducts score through the main camera, depending on
 * whether the ball's suffix matches, and restores the normal scale.
 */
using System;
using UnityEngine;

public class TripodSpinning_Target : TripodSpinning_MainCamera
{
	// Properties
	protected Vector3 MyScaleCatch
	{
		get;
		set;
	}

	protected Vector3 MyScaleNormal
	{
		get;
		set;
	}

	// Constructors
	public TripodSpinning_Target () : base()
	{
	}

	// Other
	void Start ()
	{
		SetStart();
	}

	void Update ()
	{
		SetUpdate();
	}

	protected override void SetItems ()
	{
		MyScaleCatch = Vector3.zero;
		SetGameObjects();
		
		if(this.gameObject != null)
		{
			GameObject go = this.gameObject;
			if(go.GetComponent<Rigidbody2D>() == null)
			{
				go.AddComponent<Rigidbody2D>();
			}
			go.GetComponent<Rigidbody2D>().isKinematic = true;
			if(go.GetComponent<BoxCollider2D>() == null)
			{
				go.AddComponent<BoxCollider2D>();
			}
			go.GetComponent<BoxCollider2D>().isTrigger = false;
			go.GetComponent<BoxCollider2D>().enabled = true;
			Vector3 scale = go.transform.localScale;
			// Width is multiplied by the ratio of the base's rendered width to the target's own
			// rendered width, so a base 4 wide and a target 2 wide doubles x. Height is simply
			// doubled.
			scale.x *= MyBase.GetComponent<SpriteRenderer>().bounds.size.x/go.GetComponent<SpriteRenderer>().bounds.size.x;
			scale.y *= 2;
			go.transform.localScale = scale;
			MyScaleCatch = scale;
			// The catch scale is only recorded; the target is immediately set to the normal scale
			// of 2, so it starts at normal size until SetCatch is called.
			scale = Vector3.one * 2;
			go.transform.localScale = scale;
			MyScaleNormal = scale;
		
			Color color = go.GetComponent<SpriteRenderer>().color;
			Vector3 pos = MyBase.transform.position;
			pos.y -= MyBase.GetComponent<SpriteRenderer>().bounds.size.y * 0.2f;
			go.transform.position = pos;
			if(go.name.Trim().Equals(GetModuleName() + " " + "Target" + " " + COLOURTYPE_RED))
			{
				color = Color.red;
				// Rotations of 0, 120 and 240 degrees about the base's position spread the three
				// colours evenly around it.
				go.transform.RotateAround(MyBase.transform.position, go.transform.forward, 0);
			}	
			if(go.name.Trim().Equals(GetModuleName() + " " + "Target" + " " + COLOURTYPE_GREEN))
			{
				color = Color.green;
				go.transform.RotateAround(MyBase.transform.position, go.transform.forward, 120);
			}	
			if(go.name.Trim().Equals(GetModuleName() + " " + "Target" + " " + COLOURTYPE_BLUE))
			{
				color = Color.blue;
				go.transform.RotateAround(MyBase.transform.position, go.transform.forward, 240);
			}	
			go.GetComponent<SpriteRenderer>().color = color;
			if(MyLayerTargets != null)
			{
				go.transform.SetParent(MyLayerTargets.transform);
				MyLayerTargets.transform.SetParent(MyBase.transform);
			}
		}
	}

	protected override void SetReset ()
	{
		SetItems();
	}

	void OnBecameInvisible()
	{
		Destroy(this.gameObject);
	}

	protected override string GetGameStatus ()
	{
		string message = string.Empty;
		return message;
	}

	protected override void SetUpdate ()
	{
		SetGameObjects();
	}

	protected override void SetControlHandle ()
	{
	}

	void OnCollisionEnter2D (Collision2D aCollision2D)
	{
		string prefix = string.Format("{0} {1} ",GetModuleName(),"Ball");
		if(aCollision2D.collider.gameObject.name.StartsWith(prefix))
		{	
			GameObject go = this.gameObject;
			// Score changes only while the scale exactly equals the catch scale (Vector3.Equals
			// compares components), so hits at normal size are ignored.
			if(go.transform.localScale.Equals(MyScaleCatch))
			{
				// The ball's suffix is what remains of its name after removing the "<module> Ball
				// " prefix. It is compared with this target's "<module> Target <suffix>" name.
				if(go.name.Trim().Equals(string.Format("{0} {1} {2}",GetModuleName(),"Target",aCollision2D.collider.gameObject.name.Replace(prefix,string.Empty).Trim())))
				{
					MyMainCamera.GetComponent<TripodSpinning_MainCamera>().SetScoreAdd();
				}
				else
				{
					MyMainCamera.GetComponent<TripodSpinning_MainCamera>().SetScoreDeduct();
				}
			}
			// Runs on every ball hit, caught or not, so each SetCatch allows at most one scoring
			// collision.
			go.transform.localScale = MyScaleNormal;
		}
	}

	// Public
	public void SetCatch ()
	{
		if(this.gameObject == null)
		{
			return;
		}
		GameObject go = this.gameObject;
		go.transform.localScale = MyScaleCatch;
	}
}
