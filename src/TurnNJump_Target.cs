/*
 * Behaviour attached to each target clone. SetItems parents it under the targets container and
 * gives it a random height near the middle of the secondary camera's view. It also loads and fits
 * the sprite, then adds a kinematic body and a circle collider sized to the sprite. During Playing
 * the target spins in place each frame and destroys itself once it is left of the view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TurnNJump_Target : TurnNJump_MainCamera
{
	// Constructors
	public TurnNJump_Target () : base()
	{
	}

	void Start ()
	{
		SetStart();
	}

	void Update ()
	{
		SetUpdate();
	}

	protected override void SetReset ()
	{
		SetItems();
	}

	protected override void SetItems ()
	{
		// Game Object
		SetGameObjects();
		if(this.gameObject != null)
		{
			Vector3 pos;
			GameObject go = this.gameObject;
			go.transform.SetParent(MyTargets.transform);
			pos = go.transform.localPosition;
			pos.z = 0;
			go.transform.localPosition = pos;
			GameObject mainCamera = MyMainCamera.GetComponent<TurnNJump_MainCamera>().GetCamera();
			pos = go.transform.position;
			pos = mainCamera.GetComponent<Camera>().WorldToViewportPoint(pos); 
			float halfSize = 2f / 10f;
			// halfSize 0.2 gives a viewport y between 0.3 and 0.7; x and depth keep their
			// projected values.
			pos.y = UnityEngine.Random.Range(1f/2f-halfSize, 1f/2f+halfSize);
			pos = mainCamera.GetComponent<Camera>().ViewportToWorldPoint(pos); 
			go.transform.position = pos;
			if(go.transform.Find("sprite") != null)
			{
				// The sprite is loaded from Resources by name and assumes a child named "sprite"
				// exists.
				go.transform.Find("sprite").gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load("sakuragihanamichi_ball",typeof(Sprite)) as Sprite;
				if(go.transform.Find("sprite").gameObject != null)
				{
					SetSpriteScreenFit(go.transform.Find("sprite").gameObject);
					pos = go.transform.Find("sprite").localScale;
					// After the fit, the sprite is reduced to a sixth in x and y.
					pos.x /= 6f;
					pos.y /= 6f;
					pos.z = Vector3.one.z;
					go.transform.Find("sprite").localScale = pos;
				}
			}
			if(go.GetComponent<Rigidbody2D>() == null)
			{
				go.AddComponent<Rigidbody2D>();
			}
			go.GetComponent<Rigidbody2D>().isKinematic = true;
			if(go.GetComponent<CircleCollider2D>() == null)
			{
				go.AddComponent<CircleCollider2D>();
			}
			go.GetComponent<CircleCollider2D>().isTrigger = false;
			// The radius is half the sprite's rendered width. Later SetItems calls keep the
			// existing collider and only resize it.
			go.GetComponent<CircleCollider2D>().radius = go.transform.Find("sprite").gameObject.GetComponent<SpriteRenderer>().bounds.size.x * 0.5f;
		}
	}
	
	protected override void SetGameObjects ()
	{
		// Main
		if(MyMainCamera == null)
		{
			MyMainCamera = GameObject.Find(string.Format("{0} {1}",GetModuleName(),"Main Camera"));
		}
		// Targets
		if(MyTargets == null)
		{
			MyTargets = GameObject.Find(string.Format("{0} {1}",GetModuleName(),"Targets"));
		}
	}

	protected override void SetControlHandle ()
	{
	}

	protected override string GetGameStatus ()
	{
		string message = string.Empty;
		return message;
	}

	protected override void SetUpdate ()
	{
		if(MyMainCamera == null)
		{
			return;
		}
		if(MyMainCamera.GetComponent<TurnNJump_MainCamera>().GetGameState().Equals(GAMESTATE_PLAYING))
		{
			// Spins at 300 degrees per second about its own forward axis, for example 5 degrees
			// per frame at 60 frames per second.
			this.gameObject.transform.RotateAround(this.gameObject.transform.position, this.gameObject.transform.forward, -300f * Time.deltaTime);
			if(IsOutOfBound())
			{
				Destroy(this.gameObject,0);
			}
		}
	}

	protected override IEnumerator SetTimerStart ()
	{
		yield return null;
	}

	void OnTriggerEnter2D (Collider2D aCollider2D)
	{
	}

	void OnBecameInvisible()
	{
	}

	protected override void SetGUI ()
	{
	}
	// Override
	protected override void SetSpriteScreenFit (GameObject aGo)
	{
		GameObject mainCamera = MyMainCamera.GetComponent<TurnNJump_MainCamera>().GetCamera();
		float spriteW = aGo.GetComponent<SpriteRenderer>().bounds.size.x;
		float spriteH = aGo.GetComponent<SpriteRenderer>().bounds.size.y;
		// The orthographic view height is twice orthographicSize and the width is height times
		// aspect; size 5 and aspect 0.5625 give 10 by 5.625.
		float mainH = (mainCamera.GetComponent<Camera>().orthographicSize * 2);
		float mainW =  mainH * mainCamera.GetComponent<Camera>().aspect;
		Vector3 point = aGo.transform.position;
		point = mainCamera.GetComponent<Camera>().WorldToScreenPoint(point);
		point.x = aGo.GetComponent<SpriteRenderer>().sprite.texture.width;
		point.y = aGo.GetComponent<SpriteRenderer>().sprite.texture.height;
		point = mainCamera.GetComponent<Camera>().ScreenToWorldPoint(point); 

		Vector3 scale = aGo.transform.localScale;
		float fitScale = MiniArcadeThree_MainCamera.GetFitScale(spriteW,spriteH,mainW,mainH);
		// The local scale is divided by the factor GetFitScale returns for the sprite and view
		// sizes.
		scale /= fitScale;
		aGo.transform.localScale = scale;
	}

	private bool IsOutOfBound ()
	{
		bool value = true;
		GameObject mainCamera = MyMainCamera.GetComponent<TurnNJump_MainCamera>().GetCamera();
		if(this.gameObject != null)
		{
			GameObject go = this.gameObject;
			Vector3 point = go.transform.position;
			point = mainCamera.GetComponent<Camera>().WorldToViewportPoint(point); 
			// A target counts as out only once its position is left of the viewport's left edge (x
			// < 0).
			if(point.x >= 0)
			{
				value = false;
			}
		}
		return value;
	}
}
