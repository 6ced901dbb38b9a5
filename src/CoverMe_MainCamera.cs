/*
 * Runs a tap-the-target round. On reset it finds the scene's template objects by name, moves two
 * layers under the stage at depths taken from the camera distance, clones a west and an east
 * cover, and restarts the tap and timer coroutines. Each frame it spawns one moving target clone
 * whenever none exists. While playing, it ends the round as soon as any cover under the covers
 * layer stops expanding. Taps move the state from ready to playing, score by destroying a tapped
 * target clone, and after the end call SetButtonNext.
 */
using UnityEngine ;

public class CoverMe_MainCamera
	: GameTemplate_MainCamera
{
	/// <summary>
	/// Returned by GetScoreMax as this game's highest score.
	/// </summary>
	public const int SCORE_MAX = 1000 ;

	public const float LAYERCOVERS_OFFSETZFROMPARENT = -5f ;

	/// <summary>
	/// Name suffixes for the two cover clones built in SetCovers, giving "&lt;module&gt; Cover
	/// west" and "&lt;module&gt; Cover east".
	/// </summary>
	public const string LAYERCOVERS_COVERSUFFIXWEST = "west" ;
	public const string LAYERCOVERS_COVERSUFFIXEAST = "east" ;

	/// <summary>
	/// Template target found by name. SetTargetsSpawn clones it, and only its clones can be scored
	/// by a tap.
	/// </summary>
	protected GameObject MyTarget { get ; set ; }
	protected GameObject MyLayerTargets { get ; set ; }
	/// <summary>
	/// Parent whose children are checked on each playing frame for an expanding CoverMe_Cover.
	/// </summary>
	protected GameObject MyLayerCovers { get ; set ; }
	/// <summary>
	/// Template cover that SetCovers clones twice.
	/// </summary>
	protected GameObject MyCover { get ; set ; }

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
		string aReturn = CoverMe_MainCamera.GAMEITEM_COVERME ;
		return aReturn ;
	}

	protected override void SetReset ()
	{
		// The order matters. SetItems places the layers and rebuilds the covers before the
		// coroutines restart. StopAllCoroutines runs first, so an old tap or timer coroutine
		// cannot run alongside the new one.
		Screen.orientation = ScreenOrientation.LandscapeLeft ;

		this.SetItems () ;

		this.StopAllCoroutines () ;
		this.StartCoroutine (this.SetTapStart ()) ;
		this.StartCoroutine (this.SetTimerStart ()) ;
	}

	protected override void SetGameObjects ()
	{
		base.SetGameObjects () ;
	
		// Each lookup runs only while its property is still null, so repeated calls keep the first
		// match. An object that is not found leaves the property null, and SetItems then skips it.
		if (this.MyLayerTargets == null)
		{
			this.MyLayerTargets = GameObject.Find (string.Format ("{0} {1}", this.GetModuleName (), "Layer Targets")) ;
		}
		if (this.MyTarget == null)
		{
			this.MyTarget = GameObject.Find (string.Format ("{0} {1}", this.GetModuleName (), "Target")) ;
		}

		if (this.MyLayerCovers == null)
		{
			this.MyLayerCovers = GameObject.Find (string.Format ("{0} {1}", this.GetModuleName (), "Layer Covers")) ;
		}
		if (this.MyCover == null)
		{
			this.MyCover = GameObject.Find (string.Format ("{0} {1}", this.GetModuleName (), "Cover")) ;
		}
	}

	protected override void SetItems ()
	{
		base.SetItems () ;

		GameObject aGameObject ;
		Vector3 aPosition ;
		if (this.MyLayerTargets != null)
		{
			aGameObject = this.MyLayerTargets ;
			aGameObject.transform.SetParent (this.MyStage.transform) ;
			aPosition = Vector3.zero ;
			aGameObject.transform.localPosition = aPosition ;
			aPosition = aGameObject.transform.position ;
			// The depth is a quarter of the stage-to-camera distance, negated. With stage z 0 and
			// camera z -10 it is (0 - -10) * 0.25 * -1 = -2.5, between the stage and the camera.
			aPosition.z = (aGameObject.transform.parent.position.z - this.MyMainCamera.transform.position.z) * 0.25f * -1 ;
			aGameObject.transform.position = aPosition ;
		}

		if (this.MyTarget != null)
		{
			aGameObject = this.MyTarget ;
			// The target template is parked at the camera's origin; each spawned clone is placed
			// again by CoverMe_Target.
			aGameObject.transform.SetParent (this.MyMainCamera.transform) ;
			aPosition = Vector3.zero ;
			aGameObject.transform.localPosition = aPosition ;
		}

		if (this.MyLayerCovers != null)
		{
			aGameObject = this.MyLayerCovers ;
			aGameObject.transform.SetParent (this.MyStage.transform) ;
			aPosition = Vector3.zero ;
			aGameObject.transform.localPosition = aPosition ;
			aPosition = aGameObject.transform.position ;
			aPosition.z = CoverMe_MainCamera.LAYERCOVERS_OFFSETZFROMPARENT ;
			// Same formula at half the distance. With the numbers above this gives -5, so covers
			// sit nearer the camera than targets at -2.5.
			aPosition.z = (aGameObject.transform.parent.position.z - this.MyMainCamera.transform.position.z) * 0.5f * -1 ;
			aGameObject.transform.position = aPosition ;

			// Covers are rebuilt only when the covers layer was found.
			this.SetCovers () ;
		}
		if (this.MyCover != null)
		{
			aGameObject = this.MyCover ;
			aGameObject.transform.SetParent (this.MyMainCamera.transform) ;
			aPosition = Vector3.zero ;
			aGameObject.transform.localPosition = aPosition ;
		}
	}

	protected override void SetControlHandle ()
	{
		// A tap needs both a Fire1 press and a current MouseDown event. Only one state branch runs
		// per tap, so the tap that starts play never scores.
		if (Input.GetButtonDown ("Fire1"))
		{
			if (Event.current.type.Equals (EventType.MouseDown))
			{
				if (this.MyGameState.Trim ().Equals (CoverMe_MainCamera.GAMESTATE_READY))
				{
					this.MyGameState = CoverMe_MainCamera.GAMESTATE_PLAYING ;
				}
				else
					if (this.MyGameState.Trim ().Equals (CoverMe_MainCamera.GAMESTATE_PLAYING))
					{
						Vector3 aMousePosition = this.MyMainCamera.GetComponent <Camera> ().ScreenToWorldPoint (Input.mousePosition) ;
						// A ray with zero direction returns every 2D collider under the tapped
						// point, which is why targets get a trigger BoxCollider2D.
						RaycastHit2D[] aHits = Physics2D.RaycastAll (aMousePosition, Vector2.zero, Mathf.Infinity) ;
						foreach (RaycastHit2D aHit in aHits)
						{
							if (aHit.collider == null)
							{
								continue ;
							}
							// Unity adds "(Clone)" to the name of an instantiated copy, so this
							// matches spawned targets but not the template. Only the first match
							// is destroyed and scored per tap.
							if (aHit.collider.gameObject.name.StartsWith (string.Format ("{0} {1}{2}", string.Empty + this.GetModuleName (), "Target", "(Clone)")))
							{
								GameObject.Destroy (aHit.collider.gameObject) ;
								this.SetScoreAdd () ;
								break ;
							}
						}
					}
					else
						if (this.MyGameState.Trim ().Equals (CoverMe_MainCamera.GAMESTATE_ENDED))
						{
							this.SetButtonNext () ;
						}
			}
		}
	}

	protected override int GetScoreMax ()
	{
		int aReturn = CoverMe_MainCamera.SCORE_MAX ;
		return aReturn ;
	}

	protected override void SetUpdate ()
	{
		base.SetUpdate () ;

		// game ended check
		if (this.MyGameState.Trim ().Equals (CoverMe_MainCamera.GAMESTATE_PLAYING))
		{
			// Every child of the covers layer must carry CoverMe_Cover, because its result is read
			// without a check. With no children, the round never ends here.
			foreach (Transform aChild in this.MyLayerCovers.transform)
			{
				CoverMe_Cover aCoverMeCover = aChild.gameObject.GetComponent <CoverMe_Cover> () ;
				// A single cover that is not expanding is enough to end the round.
				if (!aCoverMeCover.MyFlagExpand)
				{
					this.MyGameState = CoverMe_MainCamera.GAMESTATE_ENDED ;
					break ;
				}
			}
		}

		// target spawn
		this.SetTargetsSpawn () ;
	}

	protected override int GetTimerMax ()
	{
		// Round length in timer steps. SetTimerStart adds one per second, so a round counts from 0
		// to 10.
		int aReturn = 10 ;
		return aReturn ;
	}
	
	protected override string GetGameStatus ()
	{
		string aReturn = string.Empty ;

		// Each block matches only "english", "chinese" or "spanish" exactly after trimming. Any
		// other preference gives an empty status.
		if (GameMenuTwo_MainCamera.GetPrefLang ().Trim ().Equals ("english"))
		{
			aReturn += string.Format ("{0}:{1}\r\n", "Score", this.MyScore) ;
		}
		if (GameMenuTwo_MainCamera.GetPrefLang ().Trim ().Equals ("chinese"))
		{
			aReturn += string.Format ("{0}:{1}\r\n", "得分", this.MyScore) ;
		}
		if (GameMenuTwo_MainCamera.GetPrefLang ().Trim ().Equals ("spanish"))
		{
			aReturn += string.Format ("{0}:{1}\r\n", "Puntuación", this.MyScore) ;
		}

		if (this.MyGameState.Trim ().Equals (CoverMe_MainCamera.GAMESTATE_ENDED))
		{
			if (GameMenuTwo_MainCamera.GetPrefLang ().Trim ().Equals ("english"))
			{
				aReturn += string.Format ("{0}\r\n", "Game Ended. Tap Again.") ;
			}
			if (GameMenuTwo_MainCamera.GetPrefLang ().Trim ().Equals ("chinese"))
			{
				aReturn += string.Format ("{0}\r\n", "比賽結束了。再次點擊。") ;
			}
			if (GameMenuTwo_MainCamera.GetPrefLang ().Trim ().Equals ("spanish"))
			{
				aReturn += string.Format ("{0}\r\n", "Juego terminó. Toque de nuevo.") ;
			}
		}

		// In the ready state two lines are added: the start prompt, then the goal from the block
		// below.
		if (this.MyGameState.Trim ().Equals (CoverMe_MainCamera.GAMESTATE_READY))
		{
			if (GameMenuTwo_MainCamera.GetPrefLang ().Trim ().Equals ("english"))
			{
				aReturn += string.Format ("{0}\r\n", "Tap to Start.") ;
			}
			if (GameMenuTwo_MainCamera.GetPrefLang ().Trim ().Equals ("chinese"))
			{
				aReturn += string.Format ("{0}\r\n", "點擊開始。") ;
			}
			if (GameMenuTwo_MainCamera.GetPrefLang ().Trim ().Equals ("spanish"))
			{
				aReturn += string.Format ("{0}\r\n", "Toque a Inicio.") ;
			}
		}

		if (this.MyGameState.Trim ().Equals (CoverMe_MainCamera.GAMESTATE_READY))
		{
			if (GameMenuTwo_MainCamera.GetPrefLang ().Trim ().Equals ("english"))
			{
				aReturn += string.Format ("{0}\r\n", "Goal: Tap on Targets.") ;
			}
			if (GameMenuTwo_MainCamera.GetPrefLang ().Trim ().Equals ("chinese"))
			{
				aReturn += string.Format ("{0}\r\n", "目標：輕觸點擊。") ;
			}
			if (GameMenuTwo_MainCamera.GetPrefLang ().Trim ().Equals ("spanish"))
			{
				aReturn += string.Format ("{0}\r\n", "Meta: Toque en Destinos.") ;
			}
		}

		aReturn += string.Empty ;
		return aReturn ;
	}

	protected void SetCovers ()
	{
		// Clears covers left by an earlier reset, matched by name prefix. The prefix ends in a
		// space, so it fits the suffixed clone names but not the template name "<module> Cover".
		MiniArcadeThree_MainCamera.DestroyByPrefix (string.Empty + string.Format ("{0} {1} ", this.GetModuleName (), "Cover")) ;

		GameObject aGameObject ;
		GameObject aCover = this.MyCover ;
		// Without a template there is nothing to clone, so no covers exist after the old ones are
		// cleared.
		if (aCover == null)
		{
			return ;
		}
		foreach (string aSuffix in new string[] {CoverMe_MainCamera.LAYERCOVERS_COVERSUFFIXWEST, CoverMe_MainCamera.LAYERCOVERS_COVERSUFFIXEAST})
		{
			aGameObject = (GameObject) GameObject.Instantiate (aCover) ;
			aGameObject.name = string.Empty + string.Format ("{0} {1} {2}", this.GetModuleName (), "Cover", string.Empty + aSuffix) ;
			// The component is added only if the template lacks it, so a clone never gets a second
			// CoverMe_Cover.
			if (aGameObject.GetComponent <CoverMe_Cover> () == null)
			{
				aGameObject.AddComponent <CoverMe_Cover> () ;
			}
		}
	}

	protected virtual void SetTargetsSpawn ()
	{
		// At most one target exists. While an object named "<module> Target(Clone)" is found,
		// nothing spawns. Once a tap or leaving view destroys it, the next frame makes a new one.
		GameObject aGameObject = GameObject.Find (string.Empty + string.Format ("{0} {1}{2}", string.Empty + this.GetModuleName (), "Target", "(Clone)")) ;
		if (aGameObject != null)
		{
			return ;
		}

		aGameObject = (GameObject) GameObject.Instantiate (this.MyTarget) ;
		// CoverMe_Target's own Start then places and sets up the clone.
		if (aGameObject.GetComponent <CoverMe_Target> () == null)
		{
			aGameObject.AddComponent <CoverMe_Target> () ;
		}
	}

	protected override System.Collections.IEnumerator SetTimerStart ()
	{
		float aSeconds = 1 ;
		// Waits first for the started flag and then for the ready state to end, so counting begins
		// with the tap that starts play.
		while (!this.GetMyFlagStarted ())
		{
			yield return new WaitForEndOfFrame () ;
		}
		while (this.MyGameState.Trim ().Equals (CoverMe_MainCamera.GAMESTATE_READY))
		{
			yield return new WaitForEndOfFrame () ;
		}

		this.MyTimer = 0 ;
		// Adds one step per second up to GetTimerMax. With 10, MyTimer goes 0, 1, ... 10 and the
		// loop breaks at 10, about ten seconds in. Clearing the started flag stops it early.
		while (this.GetMyFlagStarted ())
		{
			if (this.MyTimer >= this.GetTimerMax ())
			{
				break ;
			}
			this.MyTimer += 1 ;
			yield return new WaitForSeconds (aSeconds) ;
		}
		yield return null ;
	}
}
