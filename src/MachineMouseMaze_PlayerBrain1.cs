/*
 * Reduces screenshots to one number, the count of bright pixels, and keeps two stores of
 * experience that feed chance-based yes/no answers. Each capture waits for the end of the frame,
 * reads the right half of the screen and passes the count to a callback. SetShadeStat adds that
 * count, with a distance, to a record list that GetConfidenceFromExperience_CloserShade draws on.
 * SetSnapshot and SetDataMine store the count as the latest shade; SetDistanceUpdate and
 * SetTurnTally reward or penalise its rounded bucket, and GetPredict draws on those buckets. Start
 * must run first so the stores exist.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using System;

using SimpleJSON;

public class MachineMouseMaze_PlayerBrain1 : MonoBehaviour {

				/// <summary>
				/// Keys of each record: the bright-pixel count, the closer label (-1 unlabelled, 0
				/// no, 1 yes) and the distance passed in when the record was made.
				/// </summary>
				public const string INDEPENDENTVARIABLE_SHADE = "independentvariable_shade";
				public const string DEPENDENTVARIABLE_CLOSER = "dependentvariable_closer";
				public const string CLOSERSHADE_DISTANCE = "distance";

				private JSONArray MyTrainTestModelData_CloserShade { get; set; }
				/// <summary>
				/// Maps a shade bucket (the count rounded to a multiple of 100, as a string) to a
				/// tally that SetTurnTally keeps at zero or above.
				/// </summary>
				private JSONClass MyDataset { get; set; }
				/// <summary>
				/// Stays -1 until a capture finishes; GetApproximateShadeKey rounds that to bucket
				/// 0.
				/// </summary>
				private int MyLastSnapshotShade { get; set; }
				private float MyLastDistance { get; set; }

				public GameObject MyPlayer { get; set; }



				// Use this for initialization
				void Start () {
								SetStart();
				}
			
				// Update is called once per frame
				void Update () {
				}

				/// <summary>
				/// Returns true with probability equal to the share of records that have the newest
				/// record's exact shade and are labelled closer. With 4 such records and 1 labelled
				/// 1, it is true about 25% of the time. The newest record matches itself but is
				/// still -1, so it only adds to the candidates.
				/// </summary>
				public bool GetConfidenceFromExperience_CloserShade()
				{
								bool retval = false;
								if(MyTrainTestModelData_CloserShade == null) return retval;
								if(MyTrainTestModelData_CloserShade.Count<=0) return retval;

								// create a train test set from MyTrainTestModelData
								int _i_compare = 0;
								int _i_candidate = 0;
								int _i_closer = 0;

								_i_compare = MyTrainTestModelData_CloserShade[MyTrainTestModelData_CloserShade.Count-1][INDEPENDENTVARIABLE_SHADE].AsInt;

								for (int _i = 0; _i < MyTrainTestModelData_CloserShade.Count; _i++) 
								{
												if(MyTrainTestModelData_CloserShade[_i][INDEPENDENTVARIABLE_SHADE].AsInt==_i_compare)
												{
																_i_candidate++;
																if(MyTrainTestModelData_CloserShade[_i][DEPENDENTVARIABLE_CLOSER].AsInt==1)
																{
																				_i_closer++;
																}
												}
								}
								if(_i_candidate<=0) return retval;

								if(_i_closer>_i_candidate) return retval;
								float retFloat = UnityEngine.Random.value;
								if(retFloat <= ( (float) _i_closer / (float) _i_candidate) )
								{
												retval = true;
								}
								return retval;
				}

				void SetStart()
				{
								MyDataset = JSONClass.Parse( "{}" ) as JSONClass;
								MyTrainTestModelData_CloserShade = new JSONArray();
								MyLastSnapshotShade = -1;
								MyLastDistance = -1f;
				}

				Texture2D RTImage1(Camera  cam)
				{
								int width = cam.pixelWidth;
								int height = cam.pixelHeight;
								cam.Render();
								var retval = new Texture2D(width, height);
								retval.ReadPixels(new Rect(0, 0, width, height), 0, 0);
								retval.Apply();
								return retval;

				}

				/// <summary>
				/// ReadPixels needs a finished frame, hence the wait. On a 1280x720 screen this
				/// reads a 640x720 block starting at x = 640.
				/// </summary>
				IEnumerator RTImage(Camera cam, Action<Texture2D> aCallback)
				{
								
								// https://forum.unity3d.com/threads/render-texture-and-readpixels-not-read-from-actual-pixel.372525/
								// https://forum.unity3d.com/threads/how-to-use-readpixels-in-unity3d.262639/  
								    yield return new WaitForEndOfFrame();

								    int width = (int)(Screen.width * 0.5f);
								    int height = Screen.height;

								    Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
								    tex.ReadPixels(new Rect(0 + width, 0, width, height), 0, 0);;
								    tex.Apply();

								    // The texture is destroyed right after the callback returns,
								    // so callbacks must take what they need and not keep it.
								    yield return null;
								    aCallback(tex);
								    Destroy(tex);

				}

				/// <summary>
				/// The record is added when the capture finishes, a frame or more later, using
				/// aDistance as it was at call time.
				/// </summary>
				public void SetShadeStat( float aDistance, Camera aCamera )
				{
								if(gameObject == null) return;

								JSONClass _oJSONClass_Local = JSONClass.Parse( "{}" ) as JSONClass;

								StartCoroutine(
											RTImage
											(
												 aCamera
												,delegate(Texture2D sourceTex) 
												{
													// do something with texture

													Color[] _oPixels = sourceTex.GetPixels();
													for (int _iPixel = 0; _iPixel < _oPixels.Length; _iPixel++) 
													{
															Color _oCurrentColor = new Color(_oPixels[_iPixel].r, _oPixels[_iPixel].g, _oPixels[_iPixel].b);
															// Builds a histogram keyed by grayscale as a string;
															// SimpleJSON reads a missing key as null, so the key
															// is set to 0 before counting.
															if(_oJSONClass_Local[""+ _oCurrentColor.grayscale] == null)
															{
																	_oJSONClass_Local[""+ _oCurrentColor.grayscale].AsInt = 0;
															}
															_oJSONClass_Local[""+ _oCurrentColor.grayscale].AsInt++;
													}

													int _iDark = 0;
													int _iLuminous = 0;
													foreach (KeyValuePair<string, JSONNode> _oKV in _oJSONClass_Local) 
													{
															// Only pixels brighter than 0.5 grayscale count
															// toward the shade.
															if(float.Parse(_oKV.Key)>0.5f)
															{
																	_iLuminous += _oJSONClass_Local[""+ _oKV.Key].AsInt;
															} else {
																	_iDark += _oJSONClass_Local[""+ _oKV.Key].AsInt;
															}
													}

													// reset after record
													_oJSONClass_Local = JSONClass.Parse( "{}" ) as JSONClass;
													// The histogram object is replaced and becomes the
													// new record, unlabelled until the next capture.
													_oJSONClass_Local[DEPENDENTVARIABLE_CLOSER].AsInt = -1;
													_oJSONClass_Local[INDEPENDENTVARIABLE_SHADE].AsInt = _iLuminous;
													_oJSONClass_Local[CLOSERSHADE_DISTANCE].AsFloat = aDistance;

													if(MyTrainTestModelData_CloserShade.Count>0)
													{
															JSONArray _oJA = MyTrainTestModelData_CloserShade;
															// The previous record is labelled once its
															// successor's distance is known: 1 if the distance
															// fell by more than 0.05 (3.0 then 2.9), otherwise
															// 0.
															_oJA[_oJA.Count-1][DEPENDENTVARIABLE_CLOSER].AsInt = 0;
															if(_oJA[_oJA.Count-1][CLOSERSHADE_DISTANCE].AsFloat-aDistance>0.05f)
															{
																	_oJA[_oJA.Count-1][DEPENDENTVARIABLE_CLOSER].AsInt = 1;
															}
															MyTrainTestModelData_CloserShade[_oJA.Count-1] = _oJA[_oJA.Count-1];
													}
													MyTrainTestModelData_CloserShade.Add(_oJSONClass_Local);
													
												}
											)
								);

				}

				/// <summary>
				/// Same capture and count as SetSnapshot; only the latest shade changes, replacing
				/// whatever an earlier capture set.
				/// </summary>
				public void SetDataMine( float aDistance, Camera aCamera )
				{
								if(gameObject == null) return;

								JSONClass _oJSONClass_Local = JSONClass.Parse( "{}" ) as JSONClass;

								StartCoroutine(
											RTImage( 
												aCamera
												,delegate(Texture2D sourceTex) 
												{
													// do something with texture

													Color[] _oPixels = sourceTex.GetPixels();
													for (int _iPixel = 0; _iPixel < _oPixels.Length; _iPixel++) 
													{
															Color _oCurrentColor = new Color(_oPixels[_iPixel].r, _oPixels[_iPixel].g, _oPixels[_iPixel].b);
															if(_oJSONClass_Local[""+ _oCurrentColor.grayscale] == null)
															{
																	_oJSONClass_Local[""+ _oCurrentColor.grayscale].AsInt = 0;
															}
															_oJSONClass_Local[""+ _oCurrentColor.grayscale].AsInt++;
													}

													int _iDark = 0;
													int _iLuminous = 0;
													foreach (KeyValuePair<string, JSONNode> _oKV in _oJSONClass_Local) 
													{
															if(float.Parse(_oKV.Key)>0.5f)
															{
																	_iLuminous += _oJSONClass_Local[""+ _oKV.Key].AsInt;
															} else {
																	_iDark += _oJSONClass_Local[""+ _oKV.Key].AsInt;
															}
													}

													MyLastSnapshotShade = _iLuminous;

												}
											)
								);


				}

				/// <summary>
				/// Adds aInt to the latest shade's bucket and clamps the result at 0. Shade 1234
				/// lands in bucket 1200, and a tally of 2 given -4 becomes 0. Since captures finish
				/// later, a call made right after a snapshot request still uses the previous shade.
				/// </summary>
				public void SetTurnTally(int aInt)
				{
								int _iSnapKey = GetApproximateShadeKey(MyLastSnapshotShade);
								if(_iSnapKey>=0)
								{
												if(MyDataset[""+_iSnapKey]==null)
												{
																MyDataset[""+_iSnapKey].AsInt = 0;
												}
												MyDataset[""+_iSnapKey].AsInt += aInt;
												int _iNewValue = MyDataset[""+_iSnapKey].AsInt;
												// make it always positive value, so it counts as a likelyhood
												_iNewValue = Mathf.Max(_iNewValue, 0);
												MyDataset[""+_iSnapKey].AsInt = _iNewValue;										
								}
								Debug.Log (""+MyDataset.ToString());
				}

				/// <summary>
				/// Returns false until 10 distinct buckets exist. After that it returns true with
				/// probability equal to the current bucket's tally over the sum of all tallies, so
				/// 10 of 50 gives about 20%. If all tallies are zero, the result is false.
				/// </summary>
				public bool GetPredict()
				{
								bool retval = false;

								JSONClass _oJSONClass_Local = MyDataset;
								int _iCandidate = 0;
								int _iEqual = 0;
								if(_oJSONClass_Local.Count<10) return retval;
								foreach (KeyValuePair<string, JSONNode> _oKV in _oJSONClass_Local) 
								{
												if(_oKV.Key.Equals(""+GetApproximateShadeKey(MyLastSnapshotShade)))
												{
														_iEqual += _oJSONClass_Local[""+ _oKV.Key].AsInt;
												}
												_iCandidate += _oJSONClass_Local[""+ _oKV.Key].AsInt;
								}

								if(_iCandidate<=0) return retval;
								if(_iEqual>_iCandidate) return retval;
								float retFloat = UnityEngine.Random.value;
								if(retFloat <= ( (float) _iEqual / (float) _iCandidate) )
								{
												retval = true;
								}
								return retval;

				}



				/// <summary>
				/// Rounds to the nearest multiple of 100: 1234 to 1200, 1260 to 1300, and -1 to 0.
				/// </summary>
				int GetApproximateShadeKey(int aInt)
				{
								int retVal;
									int magnitude = 100;
								retVal = aInt;
								retVal = Mathf.RoundToInt( (float) retVal / magnitude ) * magnitude;						
								return retVal;
				}

				/// <summary>
				/// Moves the latest bucket by +2 when the player's current distance to the target
				/// is below the stored one, by -2 when above, and not at all when equal. It then
				/// stores aFloat for the next comparison.
				/// </summary>
				public void SetDistanceUpdate(float aFloat)
				{
								if(MyPlayer.GetComponent<MachineMouseMaze_Player1>().GetDistanceFromTarget() < MyLastDistance)
								{
												SetTurnTally(2);//pleasure++;
								}

								if(MyPlayer.GetComponent<MachineMouseMaze_Player1>().GetDistanceFromTarget() > MyLastDistance)
								{
												SetTurnTally(-2);//pain--;
								}

								MyLastDistance = aFloat;
				}

				public void SetSnapshot( Camera aCamera )
				{
								if(gameObject == null) return;

								JSONClass _oJSONClass_Local = JSONClass.Parse( "{}" ) as JSONClass;

								StartCoroutine(
											RTImage( 
												aCamera
												,delegate(Texture2D sourceTex) 
												{
													// do something with texture

													Color[] _oPixels = sourceTex.GetPixels();
													for (int _iPixel = 0; _iPixel < _oPixels.Length; _iPixel++) 
													{
															Color _oCurrentColor = new Color(_oPixels[_iPixel].r, _oPixels[_iPixel].g, _oPixels[_iPixel].b);
															if(_oJSONClass_Local[""+ _oCurrentColor.grayscale] == null)
															{
																	_oJSONClass_Local[""+ _oCurrentColor.grayscale].AsInt = 0;
															}
															_oJSONClass_Local[""+ _oCurrentColor.grayscale].AsInt++;
													}

													int _iDark = 0;
													int _iLuminous = 0;
													foreach (KeyValuePair<string, JSONNode> _oKV in _oJSONClass_Local) 
													{
															if(float.Parse(_oKV.Key)>0.5f)
															{
																	_iLuminous += _oJSONClass_Local[""+ _oKV.Key].AsInt;
															} else {
																	_iDark += _oJSONClass_Local[""+ _oKV.Key].AsInt;
															}
													}

													MyLastSnapshotShade = _iLuminous;

												}
											)
								);

				}

}
