/*
 * Runs the jump-between-targets game. It finds a template target, a template player, a targets
 * container and a secondary camera by name. While playing, each update clones targets across the
 * secondary camera's view, spawns one player clone on the stage, and keeps that camera following
 * the player horizontally. A tap moves Ready to Playing and sends "SetJump" to the player clone
 * while it hangs on a target; in Ended it calls SetButtonNext. The player clone calls SetScoreAdd
 * and SetTargetsShift after landing, and reaches the private SetEnded by SendMessage.
 */
using System;
using System.Collections;
using UnityEngine;

public class TurnNJump_MainCamera : GameTemplate_MainCamera
{
	/// <summary>
	/// Upper limit on target clones alive at once; SetTargetSpawn stops cloning at this count.
	/// </summary>
	public const int MAX_TARGETS = 3;
	// Properties
	private GameObject MyTarget 
	{
		get;
		set;
	}

	private GameObject MyPlayer 
	{
		get;
		set;
	}

	protected GameObject MyTargets 
	{
		get;
		set;
	}
	
	private GameObject MyCamera 
	{
		get;
		set;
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
	// Overridden
	protected override string GetModuleName ()
	{
		string name = GAMEITEM_TURNNJUMP;
		return name;
	}

	protected override void SetGameObjects ()
	{
		base.SetGameObjects ();
		// Target
		if(MyTarget == null)
		{
			// Each lookup runs only while its field is still null, so the per-frame calls cost
			// nothing once found. This object is the template that SetTargetSpawn clones.
			MyTarget = GameObject.Find(string.Format("{0} {1}",GetModuleName(),"Target"));
		}
		// Player
		if(MyPlayer == null)
		{
			MyPlayer = GameObject.Find(string.Format("{0} {1}",GetModuleName(),"Player"));
		}
		// Targets
		if(MyTargets == null)
		{
			MyTargets = GameObject.Find(string.Format("{0} {1}",GetModuleName(),"Targets"));
		}
		// Camera
		if(MyCamera == null)
		{
			MyCamera = GameObject.Find(string.Format("{0} {1}",GetModuleName(),"Camera"));
		}
	}

	protected override void SetItems ()
	{
		base.SetItems ();
		// Background
		if(MyBackground != null)
		{
			MyBackground.SetActive(false);
		}
		if(MyTargets != null)
		{
			GameObject go = MyTargets;
			if(MyStage != null)
			{
				go.transform.SetParent(MyStage.transform);
				Vector3 pos = Vector3.zero;
				// The container sits 0.1 units toward negative z from the stage origin.
				pos.z -= 0.1f;
				go.transform.localPosition = pos;
			}
		}
		if(MyCamera != null)
		{
			GameObject go = MyCamera;
			if(go.GetComponent<AudioListener>() != null)
			{
				// The secondary camera's AudioListener is disabled when present, leaving the
				// listener on this main camera.
				go.GetComponent<AudioListener>().enabled = false;
			}
			go.transform.position = base.gameObject.transform.position;
			go.GetComponent<Camera>().backgroundColor = Color.white;
			go.GetComponent<Camera>().orthographic = true;
		}
	}

	protected override void SetReset ()
	{
		base.SetReset ();
		Screen.orientation = ScreenOrientation.Portrait;
	}

	protected override void SetUpdate ()
	{
		base.SetUpdate ();
		// Target spawning, player spawning and camera following all happen only in the Playing
		// state.
		if(MyGameState.Trim().Equals(GAMESTATE_PLAYING))
		{
			SetTargetSpawn();
			SetPlayerSpawn();
			SetPlayerFocus();
		}
	}
	
	protected override void SetControlHandle ()
	{
		if(MyGameState == null)
		{
			return;
		}
		
		// A tap counts only when Fire1 goes down and the current GUI event is a mouse-down.
		if(Input.GetButtonDown("Fire1") && Event.current.type.Equals(EventType.MouseDown))
		{
			if(MyGameState.Trim().Equals(GAMESTATE_READY))
			{
				// The state check that follows is not an else branch, so the tap that starts the
				// game also goes on to try a jump.
				MyGameState = GAMESTATE_PLAYING;
			}
			if(MyGameState.Trim().Equals(GAMESTATE_PLAYING))
			{
				// Get Ray
				Vector2 ray = (Vector2)MyMainCamera.GetComponent<Camera>().ScreenToWorldPoint(Input.mousePosition);
				// 2D Ray Cast
				RaycastHit2D[] hit2DArray = Physics2D.RaycastAll(ray,(Vector2)Vector3.zero,Mathf.Infinity);
				foreach(RaycastHit2D hit2D in hit2DArray)
				{
					if(hit2D.collider == null)
					{
						continue;
					}
					if(hit2D.collider.gameObject.name.StartsWith(string.Format("{0} {1}{2}",GetModuleName(),"Target","(Clone)")))
					{
					}
					if(hit2D.collider.gameObject.name.StartsWith(string.Format("{0} {1}",GetModuleName(),"Background")))
					{
					}
				}
				if(MyStage != null)
				{
					// A player clone whose parent is not the stage is hanging on a target; only
					// then is "SetJump" sent, so mid-air taps do nothing.
					GameObject player = GameObject.Find(MyPlayer.name + "(Clone)");
					if(player != null && !player.transform.parent.gameObject.Equals(MyStage.transform.gameObject))
					{
						player.SendMessage("SetJump",SendMessageOptions.DontRequireReceiver);
					}
				}
			}
			if(MyGameState.Trim().Equals(GAMESTATE_ENDED))
			{
				SetButtonNext();
				return;
			}
		}
	}

	protected void SetTargetSpawn ()
	{
		if(MyTarget == null)
		{
			return;
		}
		GameObject go;
		Vector3 point;
		ArrayList instanceList = MiniArcadeThree_MainCamera.GetGameObjectsByPrefix(GetModuleName() + " Target(Clone)");
		if(instanceList.Count >= MAX_TARGETS)
		{
			return;
		}
		GameObject main = MyCamera;
		float viewportX;
		if(instanceList.Count > 0)
		{
			viewportX = 0;
			for(int i = 0; i < instanceList.Count; i++)
			{
				go = instanceList[i] as GameObject;
				point = go.transform.position;
				point = main.GetComponent<Camera>().WorldToViewportPoint(point); 
				viewportX = Mathf.Max(viewportX,point.x);
			}
			// A new target appears only once the rightmost existing one is left of three quarters
			// of the view width. For example, a rightmost target at viewport x 0.8 blocks spawning
			// and one at 0.6 allows it.
			if(viewportX >= ( 1f * 3f ) / 4f)
			{
				return;
			}
		}
		if(instanceList.Count <= 0)
		{
			point = main.transform.position;
			point = main.GetComponent<Camera>().WorldToViewportPoint(point); 
			// The camera's own position is projected so y and depth come from it, then x is set to
			// the horizontal centre; this places only the very first target.
			point.x = 1f / 2f;
			point = main.GetComponent<Camera>().ViewportToWorldPoint(point); 
			go = Instantiate(MyTarget,point,MyTarget.transform.rotation) as GameObject;
			if(go.GetComponent<TurnNJump_Target>() == null)
			{
				go.AddComponent<TurnNJump_Target>();
			}
			return;
		}
		point = main.transform.position;
		point = main.GetComponent<Camera>().WorldToViewportPoint(point); 
		// 1 / 1 is integer 1, the right edge of the viewport; later targets enter from there.
		point.x = 1 / 1;
		point = main.GetComponent<Camera>().ViewportToWorldPoint(point); 
		go = Instantiate(MyTarget,point,MyTarget.transform.rotation) as GameObject;
		if(go.GetComponent<TurnNJump_Target>() == null)
		{
			go.AddComponent<TurnNJump_Target>();
		}
	}

	protected void SetPlayerSpawn ()
	{
		if(MyPlayer == null)
		{
			return;
		}
		GameObject go = GameObject.Find(string.Format("{0}(Clone)",MyPlayer.name));
		if(go != null)
		{
			return;
		}
		// The player spawns at the stage position with z forced to -1 and is parented to the
		// stage.
		Vector3 pos = MyStage.transform.position;
		pos.z = -1;
		go = Instantiate(MyPlayer,pos,MyPlayer.transform.rotation) as GameObject;
		go.transform.SetParent(MyStage.transform);
		if(go.GetComponent<TurnNJump_Player>() == null)
		{
			go.AddComponent<TurnNJump_Player>();
		}
	}

	public override void SetScoreAdd ()
	{
		// Clamped to the range, so a score already at GetScoreMax() stays there.
		MyScore = Mathf.Clamp(MyScore + 1,SCORE_MIN,GetScoreMax());
	}

	private void SetEnded ()
	{
		// Private; reached only through SendMessage from the player clone when it falls out of
		// view.
		MyGameState = GAMESTATE_ENDED;
	}

	protected override IEnumerator SetTimerStart ()
	{
		// No timer runs, which is why the status line shows time as "∞".
		yield return null;
	}

	protected override string GetGameStatus ()
	{
		string message = string.Empty;
		if(MyGameState.Trim().Equals(GAMESTATE_ENDED))
		{
			if(GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("english"))
			{
				message += string.Format("{0}\r\n","Game Ended. Tap Again.");
			}
			if(GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("chinese"))
			{
				message += string.Format("{0}\r\n","比賽結束了。再次點擊。");
			}
			if(GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("spanish"))
			{
				message += string.Format("{0}\r\n","Juego terminó. Toque de nuevo.");
			}	
		}
		if(MyGameState.Trim().Equals(GAMESTATE_READY))
		{
			if(GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("english"))
			{
				message += string.Format("{0}\r\n","Tap to Play.");
			}
			if(GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("chinese"))
			{
				message += string.Format("{0}\r\n","點按即可玩遊戲");
			}

			if(GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("spanish"))
			{
				message += string.Format("{0}\r\n","Toque para jugar");
			}	
		}
		ArrayList stateList = new ArrayList();
		stateList.Add(GAMESTATE_PLAYING);
		stateList.Add(GAMESTATE_ENDED);
		// The time and score line is shown in both Playing and Ended.
		if(stateList.Contains(MyGameState.Trim()))
		{
			string time;
			time = "∞";
			if(GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("english"))
			{
				message +=  string.Format("{0}:{1} ","Time",time);
				message +=  string.Format("{0}:{1}","Score",MyScore);
			}
			if(GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("chinese"))
			{
				message +=  string.Format("{0}:{1} ","時間",time);
				message +=  string.Format("{0}:{1}","得分",MyScore);
			}

			if(GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("spanish"))
			{
				message +=  string.Format("{0}:{1} ","Hora",time);
				message +=  string.Format("{0}:{1}","Puntuación",MyScore);
			}
			// "+" marks a score that has reached the maximum, since SetScoreAdd clamps it there.
			if(MyScore >= GetScoreMax())
			{
				message += string.Format("{0}","+");
			}
			message += string.Format("{0}\r\n",string.Empty);
		}
		return message;
	}

	// Private	
	private void SetPlayerFocus ()
	{
		if(MyPlayer == null)
		{
			return;
		}
		GameObject go = GameObject.Find(string.Format("{0}(Clone)",MyPlayer.name));
		if(go == null)
		{
			return;
		}
		// Only x tracks the player clone; the camera's y and z are left unchanged.
		Vector3 pos = MyCamera.transform.position;
		pos.x = go.transform.position.x;
		MyCamera.transform.position = pos;
	}
	// Public
	public GameObject GetCamera ()
	{
		return MyCamera;
	}

	public void SetTargetsShift (float xOffset)
	{
		if(MyTarget == null)
		{
			return;
		}
		GameObject go;
		Vector3 point;
		ArrayList instanceList = MiniArcadeThree_MainCamera.GetGameObjectsByPrefix(GetModuleName() + " Target(Clone)");
		if(instanceList.Count <= 0)
		{
			return;
		}
		// Targets always move left by the magnitude of xOffset, whatever its sign. For example, 3
		// and -3 both move every target by -3.
		float shiftX =  -1 * Mathf.Abs(xOffset);
		for(int i = 0; i < instanceList.Count; i++)
		{
			go = instanceList[i] as GameObject;
			point = go.transform.position;
			point.x += shiftX; 
			go.transform.position = point;
		}
	}
	// Override
	protected override int GetScoreMax ()
	{
		return SCORE_MAX;
	}
}
