/*
 * Tracks which objects whose names start with "wall" currently overlap this object's trigger, so
 * GetTouch reports contact with any wall.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using SimpleJSON;

using System;


public class MachineMouseMaze_PlayerSensor : MachineMouseMaze_Player {

				JSONClass MyTouches { get; set; }
			
				// Use this for initialization
				void Start ()
				{
				 
								SetStart();

				}
			
				// Update is called once per frame
				new void Update ()
				{
				 
								SetUpdate();

				}

				protected override void SetItems()
				{
								SetGameObjects();

								MyTouches = JSONClass.Parse( "{}" ) as JSONClass;
				}


				protected override void SetUpdate()
				{
				}


				void OnTriggerEnter (Collider aCollider)
				{
								string _aLocalName = aCollider.gameObject.name;
								if(_aLocalName.StartsWith("wall"))
								{
												// Entries are keyed by object name, so walls sharing
												// a name share one entry, and the first exit removes
												// it.
												MyTouches[""+_aLocalName] = _aLocalName;
								}
				}

				void OnTriggerExit (Collider aCollider)
				{
								string _aLocalName = aCollider.gameObject.name;
								if(_aLocalName.StartsWith("wall"))
								{
												MyTouches.Remove(""+_aLocalName);
								}
				}

				public bool GetTouch()
				{
								bool retval = false;
								if(MyTouches.Count>0) retval = true;
									return retval;
				}


				/// <summary>
				/// Yields once and finishes, with no timing.
				/// </summary>
				protected override IEnumerator SetTimerStart()
				{
								yield return null;
				}



}
