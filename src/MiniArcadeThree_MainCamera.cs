/*
 * Base camera behaviour for a short timed scene. On start it finds the scene's camera, stage and
 * background by name, lays them out, and counts seconds until it loads the next scene; a mouse
 * release loads that scene sooner. Start runs SetReset, which builds the layout and restarts the
 * tap and timer coroutines, and only then raises the started flag the timer waits for. Every frame
 * re-finds missing objects and rebuilds the layout when the screen width changes. Subclasses
 * change behaviour through the virtual Set and Get methods, and static helpers cover finding,
 * fitting and shuffling.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MiniArcadeThree_MainCamera : MonoBehaviour
{

// https://stackoverflow.com/questions/249760/how-to-convert-a-unix-timestamp-to-datetime-and-vice-versa
static readonly System.DateTime UnixEpoch =
    new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);

				protected int MyTimer { get; set; }
				protected GameObject MyStage { get; set; }
				/// <summary>
				/// Set only after SetReset has started the timer, which waits for it to become
				/// true.
				/// </summary>
				bool MyFlagStarted { get; set; }
				protected GameObject MyMainCamera { get; set; }
				protected GameObject MyBackground { get; set; }
				protected ScreenOrientation MyOrientation { get; set; }
				/// <summary>
				/// Screen width at the last layout; a change makes SetUpdate call
				/// SetLayoutOrientation.
				/// </summary>
				protected int MyLastScreenWidth{ get; set; }

				// Use this for initialization
				void Start ()
				{
								SetStart();
				}
				
				// Update is called once per frame
				void Update ()
				{
								SetUpdate();

				}

				void OnGUI()
				{
								SetGUI();
				}

				void FixedUpdate ()
				{
								SetFixedUpdate ();
				}




				protected virtual void SetStart()
				{
								SetReset();

								MyOrientation = Screen.orientation; 
								MyFlagStarted = true;
				}

				protected virtual void SetUpdate()
				{
								SetGameObjects();
								if(!MyOrientation.Equals(Screen.orientation) && "0".Equals("1"))
								{
												MyOrientation = Screen.orientation;
												SetLayoutOrientation();
												Screen.orientation = MyOrientation;
												SetLayoutOrientation();
								}

								if(!MyLastScreenWidth.Equals(Screen.width) )
								{
												MyLastScreenWidth = Screen.width;
												SetLayoutOrientation();
								}
				}

				protected virtual void SetReset()
				{
								Screen.orientation = ScreenOrientation.AutoRotation;

								SetItems();
								// Stopping first keeps a repeated reset from leaving an earlier
								// timer running alongside the new one.
								StopAllCoroutines();
								StartCoroutine( SetTapStart());
								StartCoroutine( SetTimerStart());
				}



				/// <summary>
				/// Rebuilds the layout from whichever named objects exist. The stage branch also
				/// needs the main camera. The background branch needs the stage, a SpriteRenderer
				/// for the sprite, a Camera on this object and an "icon" texture under Resources.
				/// </summary>
				protected virtual void SetItems()
				{
								SetGameObjects();

								MyLastScreenWidth = Screen.width;
								if(MyMainCamera!=null)
								{
												GameObject _oLocalGo = MyMainCamera;
												_oLocalGo.GetComponent<Camera>().orthographic = true;
												_oLocalGo.GetComponent<Camera>().clearFlags = CameraClearFlags.Color;
												Color _oLocalColor = Color.white;
												_oLocalColor.a = 0.5f;
												_oLocalGo.GetComponent<Camera>().backgroundColor = _oLocalColor;
								}

								if(MyStage!=null)
								{
												GameObject _oLocalGo = MyStage;
												// Puts the stage 10 units in front of the camera
												// along z.
												_oLocalGo.transform.position = MyMainCamera.transform.position+new Vector3(0, 0, 10);
												
								}	


								if(MyBackground!=null)
								{
												int _iSortingLayer = 0;
												GameObject _oLocalGo = MyBackground;

												string[] _oBackground = new string[]{"icon"};
												string _aBackgroundName = _oBackground[UnityEngine.Random.Range (0, _oBackground.Length)]; 
												Texture2D _oTmp = Resources.Load( ""+_aBackgroundName, typeof(Texture)) as Texture2D;
												Rect _oRect		= new Rect (0, 0, _oTmp.width, _oTmp.height);
												Vector2 _oMiddle = Vector2.one * 0.5f;

												if(_oLocalGo.GetComponent<SpriteRenderer>()!=null)
												{
																_oLocalGo.GetComponent<SpriteRenderer>().sprite = Sprite.Create(
																				_oTmp, 
																				_oRect, 
																				_oMiddle
																				);
																_oRect		= new Rect (0, 0, 1, 1);

																_oTmp = new Texture2D (1, 1);
																_oLocalGo.GetComponent<SpriteRenderer>().color = Color.white;
																_oLocalGo.GetComponent<SpriteRenderer>().sortingOrder = _iSortingLayer;
																_iSortingLayer++;
																_oLocalGo.GetComponent<SpriteRenderer>().enabled = true;
								
												}

												Color _oLocalColor = Color.white;
												// A background whose name ends in "_white" gets a
												// black camera background; any other gets white.
												if(_aBackgroundName.Trim().EndsWith("_white"))
												{
																_oLocalColor = Color.black;
												}
												gameObject.GetComponent<Camera>().backgroundColor = _oLocalColor;

												SetSpriteScreenFit(_oLocalGo);
												_oLocalGo.transform.SetParent(MyStage.transform);

								}				
								
								
				}



				protected virtual string GetModuleName()
				{
								string retval = "MiniArcadeThree";
								return retval;
				}

				protected virtual IEnumerator SetTapStart()
				{
								yield return null;
				}

				/// <summary>
				/// Waits frame by frame for the started flag, then ticks once a second. With the
				/// default maximum of 5, the counter goes from 1 to 5 over five waits. The check at
				/// 5 breaks the loop, and the next scene loads about five seconds after start.
				/// </summary>
				protected virtual IEnumerator SetTimerStart()
				{
								float _fSecondsPerLapse = 1f;
								while(GetMyFlagStarted() == false) 
								{
												yield return new WaitForEndOfFrame();
								}								
								MyTimer = 0;
								while(GetMyFlagStarted() == true) 
								{
												if(MyTimer >= GetTimerMax()) break;
												MyTimer++;
												yield return new WaitForSeconds(_fSecondsPerLapse);
								}
								SceneManager.LoadScene(""+GetSceneNext());
								yield return null;
				}



				protected virtual void SetGameObjects()
				{
								if(MyMainCamera == null)
								{
												// Objects are found by module name plus role, such
												// as "MiniArcadeThree Stage"; each lookup stops once
												// its object is found.
												MyMainCamera = GameObject.Find(string.Format("{0} {1}", GetModuleName (), "Main Camera" )   );
								}
								if(MyStage == null)
								{
								//	https://forum.unity.com/threads/3d-cameras-and-2d-with-multiple-cameras.549513/
												MyStage = GameObject.Find(string.Format("{0} {1}", GetModuleName (), "Stage" )   );
								}
								if(MyBackground == null)
								{
												MyBackground = GameObject.Find(string.Format("{0} {1}", GetModuleName (), "Background" )   );
								}


				}

				protected virtual int GetTimerMax()
				{
								int retval = 5;//seconds
								return retval;
				}

				protected virtual string GetSceneNext()
				{
								string retval = "scene_gamemenu";
								return retval;
				}

				protected virtual void SetGUI()
				{

								// https://forum.unity.com/threads/how-to-do-an-unity-mousedown-mouseup-720-event.34596/#post-4588425
								if(true)
								{
												SetControlHandle();
								}

				}

				protected virtual void SetFixedUpdate()
				{

				}




			    /// <summary>
			    /// Matches by name prefix among the objects FindObjectsOfType returns, which are
			    /// the active ones.
			    /// </summary>
			    public static void DestroyByPrefix(string aPrefix)
			    {
									GameObject[] _oGameObjects = FindObjectsOfType<GameObject>();
									foreach (GameObject _oGameObject in _oGameObjects) 
									{
													if(_oGameObject.name.StartsWith(""+aPrefix))
													{
															Destroy(_oGameObject);
													}
									}
				}

	       /// <summary>
	       /// OnGUI can run several times per frame; requiring a MouseUp event limits the scene
	       /// load to the pass that handles the release.
	       /// </summary>
	       protected virtual void SetControlHandle()
				{
								// https://forum.unity.com/threads/onmousedown-onmouseup.611999/
								if(Input.GetButtonUp ("Fire1"))
								{
												if(Event.current.type.Equals(EventType.MouseUp))
												{
																SceneManager.LoadScene(""+GetSceneNext());
												}
												return;
								}

				}

				/// <summary>
				/// Strictly narrower than tall; a square is not portrait.
				/// </summary>
				public static bool IsPortrait(float aWidth, float aHeight)
				{
								bool retval = false;
								if(aWidth < aHeight) 
								{
												retval = true;
								}
									return retval;
				}

				/// <summary>
				/// Frame height is twice the orthographic size, and width is height times aspect.
				/// Bounds already include the current scale, so dividing the scale by the ratio
				/// gives a fit from any starting scale.
				/// </summary>
				protected virtual void SetSpriteScreenFit(GameObject aGo)
				{
								Vector3 _oVectorScale;
								float _fContentWidth;			
								float _fContentHeight;			
								float _fFrameWidth;			
								float _fFrameHeight;			
								float _fScale;			
								// https://stackoverflow.com/questions/17321644/resize-a-gameobject-sprite-to-fit-screen
								_fContentWidth = aGo.GetComponent<SpriteRenderer>().bounds.size.x;
								_fContentHeight = aGo.GetComponent<SpriteRenderer>().bounds.size.y;

								_fFrameHeight = MyMainCamera.GetComponent<Camera>().orthographicSize * 2.0f;
								_fFrameWidth = _fFrameHeight * MyMainCamera.GetComponent<Camera>().aspect ;

								_oVectorScale = aGo.transform.localScale;
								_fScale = GetFitScale(_fContentWidth, _fContentHeight, _fFrameWidth, _fFrameHeight);
								_oVectorScale /= _fScale;
								aGo.transform.localScale = _oVectorScale;
				}

				/// <summary>
				/// Gives the ratio of content to frame along the side that should fill: height for
				/// portrait content, width for landscape, and for square content the frame's
				/// shorter side. A 2x2 sprite in a 16x9 frame gives 2/9, so the scale grows 4.5
				/// times to 9x9.
				/// </summary>
				public static float GetFitScale(float aContentWidth, float aContentHeight, float aFrameWidth, float aFrameHeight)
				{
								float retFloat = aContentWidth / aFrameWidth;

								if(aContentWidth!=aContentHeight)
								{
												if(IsPortrait(aContentWidth, aContentHeight))
												{
																retFloat = aContentHeight / aFrameHeight;
												} else {
																retFloat = aContentWidth / aFrameWidth;
												}
								} else {
												if(aFrameHeight>aFrameWidth)
												{
																retFloat = aContentWidth / aFrameWidth;
												} else {
																retFloat = aContentHeight / aFrameHeight;
												}
								}

								return retFloat;
				}


				protected bool GetMyFlagStarted()
				{
								bool retval = MyFlagStarted;
								return retval;
				}



			    public static ArrayList GetGameObjectsByPrefix(string aPrefix)
			    {
									ArrayList _oArrayList = new ArrayList();
									GameObject[] _oGameObjects = FindObjectsOfType<GameObject>();
									foreach (GameObject _oGameObject in _oGameObjects) 
									{
													if(_oGameObject.name.StartsWith(""+aPrefix))
													{
															_oArrayList.Add(_oGameObject);
													}
									}
									return _oArrayList;
				}

				public static Bounds GetCombinedBounds(GameObject aGoParent) 
				{
						// https://forum.unity.com/threads/calculate-bounds-of-parent-gameobject.465230/
						Bounds group		= aGoParent.GetComponent<Renderer>().bounds;
						// Needs a Renderer on the parent. GetComponentsInChildren also returns the
						// parent's own renderer, whose bounds are encapsulated again without
						// effect.
						Renderer[] _oRends	= aGoParent.GetComponentsInChildren<Renderer>();    

						foreach (Renderer _oRend in _oRends) 
						{
								group.Encapsulate (_oRend.bounds);
						}
						return group;
				}
			
				public static long GetCurrentUnixTimestampMillis()
				{
								// Milliseconds since the Unix epoch, truncated toward zero.
								return (long)(System.DateTime.UtcNow - UnixEpoch).TotalMilliseconds;
				}




				protected virtual void SetLayoutOrientation()
				{
								SetItems();
				}

				public static int GetShorterScreenSideLength()
				{
								int retval = Mathf.Min(Screen.width, Screen.height) ;
								return retval;
				}
			
				public static int[] GetString2dIntCoord(string aString)
				{
								int[] retval = null;
								int _iArraySize = 2;
					    		// Splits on the first comma only, so "3,4" gives {3, 4}. With
					    		// "3,4,5" the second part is "4,5", which int.Parse rejects. Input
					    		// without a comma has no second part, so indexing it throws.
					    		string[] _oStrings = aString.Split(new char[] {','},_iArraySize);

					    		if(_oStrings!=null)
					    		{
										retval = new int[_iArraySize];
										for (int i = 0; i < _iArraySize; i++) 
										{
													retval[i] = int.Parse(_oStrings[i]);
										}
							}

									return retval;
				}

				// https://stackoverflow.com/questions/273313/randomize-a-listt
				public static ArrayList GetShuffledList(ArrayList aArrayList)
				{
								// Shuffles in place (Fisher–Yates). Random.Range with ints
								// excludes the upper bound, so r runs from t to Count - 1. The
								// same list is returned.
								for (int t = 0; t < aArrayList.Count; t++ )
								{

        								object tmp = null;
       									int r = UnityEngine.Random.Range(t, aArrayList.Count); 

									       tmp = aArrayList[t];
									       aArrayList[t] = aArrayList[r];
									       aArrayList[r] = tmp; 			
								}
								return aArrayList;
				}				

}
