/*
 * Behaviour attached to the player clone. SetItems parents it to the stage, places it at the top
 * centre of the secondary camera's view, shrinks its first child's sprite, and gives it a box
 * collider and a dynamic body, so it falls. Touching a target clone removes that target's circle
 * collider and makes the player a kinematic child of the target. It then adds score and shifts all
 * targets left. SetJump, sent by the main camera, detaches the player to the stage and pushes it
 * with impulses; falling below the view ends the game.
 */
using System;
using System.Collections;
using UnityEngine;

public class TurnNJump_Player : TurnNJump_MainCamera
{
	// Constructors
	public TurnNJump_Player () : base()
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
		SetGameObjects();
		if(this.gameObject != null)
		{
			GameObject go = this.gameObject;
			go.transform.SetParent(MyStage.transform);
			Vector3 pos = Vector3.zero;
			// Zeroing the local position first puts the player on the stage origin, so only depth
			// carries into the viewport projection below.
			go.transform.localPosition = pos;
			pos = go.transform.position;
			go.transform.position = pos;
			pos = go.transform.position;
			pos = MyMainCamera.GetComponent<TurnNJump_MainCamera>().GetCamera().GetComponent<Camera>().WorldToViewportPoint(pos);
			pos.x = 1f / 2f;
			// Viewport (0.5, 1) is the top centre of the secondary camera's view, where the player
			// drops in.
			pos.y = 1;
			pos = MyMainCamera.GetComponent<TurnNJump_MainCamera>().GetCamera().GetComponent<Camera>().ViewportToWorldPoint(pos); 
			go.transform.position = pos;
			if(go.transform.GetChild(0) != null && go.transform.GetChild(0).gameObject != null)
			{
				SetSpriteScreenFit(go.transform.GetChild(0).gameObject);
				pos = go.transform.GetChild(0).localScale;
				// After SetSpriteScreenFit, the child sprite is reduced to a thirtieth in x and y.
				pos.x /= 30;
				pos.y /= 30;
				pos.z = Vector3.one.z;
				go.transform.GetChild(0).localScale = pos;
			}
			if(go.GetComponent<BoxCollider2D>() == null)
			{
				go.AddComponent<BoxCollider2D>();
			}
			go.GetComponent<BoxCollider2D>().offset = Vector2.zero;
			// A 0.75 by 1 box in local units.
			Vector2 size = new Vector2(15f/20f,20f/20f);
			go.GetComponent<BoxCollider2D>().size = size;
			go.GetComponent<BoxCollider2D>().isTrigger = false;
			if(go.GetComponent<Rigidbody2D>() == null)
			{
				go.AddComponent<Rigidbody2D>();
			}
			go.GetComponent<Rigidbody2D>().isKinematic = false;
		}
		
	}

	protected override void SetGameObjects ()
	{
		// Main
		if(MyMainCamera == null)
		{
			MyMainCamera = GameObject.Find(string.Format("{0} {1}",GetModuleName(),"Main Camera"));
		}
		// Stage
		if(MyStage == null)
		{
			MyStage = GameObject.Find(string.Format("{0} {1}",GetModuleName(),"Stage"));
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
			if(IsOutOfBound())
			{
				// SendMessage is used because SetEnded is private on the main camera.
				MyMainCamera.SendMessage("SetEnded",SendMessageOptions.DontRequireReceiver);
				Destroy(this.gameObject,0);
				return;
			}
		}
	}

	protected override IEnumerator SetTimerStart ()
	{
		yield return null;
	}

	void OnCollisionEnter2D (Collision2D aCollision2D)
	{
		string prefix =  string.Format("{0} {1}(Clone)",GetModuleName(),"Target");
		if(aCollision2D.collider.gameObject.name.StartsWith(prefix))
		{
			// Removing the target's circle collider stops further collisions with the same target
			// after landing.
			Destroy(aCollision2D.collider.gameObject.GetComponent<CircleCollider2D>());
			this.gameObject.GetComponent<Rigidbody2D>().isKinematic = true;
			this.gameObject.transform.SetParent(aCollision2D.collider.gameObject.transform);
			MyMainCamera.GetComponent<TurnNJump_MainCamera>().SetScoreAdd();
			Animator anim = this.gameObject.GetComponent<Animator>();
			if(anim != null)
			{
				anim.SetFloat("aVerticalMovement",0);
				anim.SetBool("aGrounded",true);
			}
			Vector3 v = Vector3.zero;
			v.y += 1;
			// The contact-point position is then overridden by localPosition (0, 1, 0) in the
			// target's space. The player therefore ends one unit along the target's rotated up
			// axis, with rotation matching the spinning target.
			this.gameObject.transform.position = aCollision2D.contacts[0].point;
			this.gameObject.transform.localRotation = Quaternion.identity;
			this.gameObject.transform.localPosition = v;
			// Passes the target's world x; SetTargetsShift uses only its magnitude.
			MyMainCamera.GetComponent<TurnNJump_MainCamera>().SetTargetsShift(aCollision2D.collider.gameObject.transform.position.x);
		}
	}

	private void SetJump ()
	{
		// Jumping is allowed only while attached to something other than the stage, so the player
		// cannot jump again in mid-air.
		if(!this.gameObject.transform.parent.Equals(MyStage.transform))
		{
			this.gameObject.transform.SetParent(MyStage.transform);
			this.gameObject.GetComponent<Rigidbody2D>().isKinematic = false;
			// With a fixed step of 0.02, thrust is 7, applied once along the player's right and
			// once along its up. These axes follow the target's rotation at the moment of the
			// jump.
			float thrust = Time.fixedDeltaTime * 350f;
			this.gameObject.GetComponent<Rigidbody2D>().AddForce(this.gameObject.transform.right * thrust,ForceMode2D.Impulse);
			this.gameObject.GetComponent<Rigidbody2D>().AddForce(this.gameObject.transform.up * thrust,ForceMode2D.Impulse);
			
			Animator anim = this.gameObject.GetComponent<Animator>();
			if(anim != null)
			{
				anim.SetFloat("aVerticalMovement",0.1f);
				anim.SetBool("aGrounded",false);
				int hashJump = Animator.StringToHash("Base Layer.character_jump");
				AnimatorStateInfo animStateInfo = anim.GetCurrentAnimatorStateInfo(0);
				if(hashJump == animStateInfo.fullPathHash)
				{
				}
			}
		}
	}

	void OnBecameInvisible()
	{
	
	}

	private bool IsOutOfBound ()
	{
		// Defaults to out of bounds. The player counts as inside only while its viewport y is at
		// or above 0, the bottom edge.
		bool value = true;
		GameObject mainCamera = MyMainCamera.GetComponent<TurnNJump_MainCamera>().GetCamera();
		if(this.gameObject != null)
		{
			GameObject go = this.gameObject;
			Vector3 point = go.transform.position;
			point = mainCamera.GetComponent<Camera>().WorldToViewportPoint(point); 
			if(point.y >= 0)
			{
				value = false;
			}
		}
		return value;
	}
}
