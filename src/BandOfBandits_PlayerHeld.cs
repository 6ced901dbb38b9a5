/*
 * Acts as the temporary marker a human piece spawns when clicked: it follows the pointer while
 * dragged and, on release, acts on the grid cell under the pointer. An empty cell receives the
 * originating piece. An occupied cell becomes that piece's attack or defend target, but only in
 * the playing state. Each release then removes the marker clones.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Runtime;

public class BandOfBandits_PlayerHeld : BandOfBandits_MainCamera //Doubles as means of taking the selected player and putting it somewhere (moreover in the hierarchy layout sense) or means of taking the selected player and making it a target of another player
{
	public GameObject MyPlayerOrigin { get; set; } //The selected player that this held player object is created from when it is clicked on
	
	
	
	void Start()
	{
		SetStart();
	}

	void Update()
	{
		SetUpdate();
	}

	protected override void SetReset()
	{
		SetItems();
	}
	
	protected override void SetItems()
	{
		SetGameObjects();

		// The collider lets the drag raycast below find this marker under the pointer.
		if(this.gameObject.GetComponent<BoxCollider2D>() == null)
		{
			this.gameObject.AddComponent<BoxCollider2D>();
		}
	}

	protected override void SetGameObjects()
	{
		if(MyMainCamera == null)
		{
			MyMainCamera = GameObject.Find(string.Format("{0} {1}", GetModuleName(), "Main Camera"));
		}
	}

	protected override void SetControlHandle()
	{
		// A marker without an origin piece ignores input, as with a template never cloned by a
		// click.
		if(MyPlayerOrigin == null)
		{
			return;
		}

		Vector2  wMousePosition;
		RaycastHit2D[] wRaycastHit2D;
		
		GameObject wGridCell;
		string wGameState = MyMainCamera.GetComponent<BandOfBandits_MainCamera>().GetGameState();
		if(wGameState == null)
		{
			return;
		}

		Vector3 wUpdated;
		ArrayList wGameStates;

		// A release is accepted during team selection or play. The first collider whose parent is
		// a grid cell decides the outcome and ends the search, even if that cell has no grid cell
		// component.
		if(Input.GetButtonUp("Fire1") && Event.current.type.Equals(EventType.MouseUp))
		{
			wGameStates = new ArrayList(); wGameStates.Add(GAMESTATE_PLAYERTEAM); wGameStates.Add(GAMESTATE_PLAYING);
			if(wGameStates.Contains(wGameState.Trim()))
			{
				wMousePosition = MyMainCamera.GetComponent<Camera>().ScreenToWorldPoint(Input.mousePosition);
				wRaycastHit2D  = Physics2D.RaycastAll(wMousePosition, Vector3.zero);
				foreach(RaycastHit2D wItem in wRaycastHit2D)
				{
					if(wItem.collider == null){ continue; }
					if(wItem.collider.gameObject.transform.parent == null){ continue; }
					if(wItem.collider.gameObject.transform.parent.gameObject.name.StartsWith(string.Format("{0} {1} ", GetModuleName(), "Grid Cell")))
					{
						wGridCell = wItem.collider.gameObject.transform.parent.gameObject;
						if(wGridCell.GetComponent<BandOfBandits_GridCell>() != null)
						{
							if(!wGridCell.GetComponent<BandOfBandits_GridCell>().IsCellOccupied())
							{
								// Moving clears any old target. The piece is then centred in the
								// cell's container at local x and y 0, with its z kept.
								MyPlayerOrigin.GetComponent<BandOfBandits_Player>().MyPlayerTarget = null;
								MyPlayerOrigin.transform.SetParent(wGridCell.transform.Find("container"));
								wUpdated = MyPlayerOrigin.transform.localPosition;
								wUpdated.x = 0f;
								wUpdated.y = 0f;
								MyPlayerOrigin.transform.localPosition = wUpdated;
							}
							else
							{
								wGameStates = new ArrayList(); wGameStates.Add(GAMESTATE_PLAYING); //Only while playing can a player be made the target of another player
								if(wGameStates.Contains(wGameState.Trim()))
								{
									// The cell's occupant is the container's first child. During
									// team selection, dropping on an occupied cell does nothing.
									MyPlayerOrigin.GetComponent<BandOfBandits_Player>().MyPlayerTarget = wGridCell.transform.Find("container").GetChild(0).gameObject;
								}
							}
						}
						break;
					}
				}
			}
			// Runs on each release, even when no cell is hit, in which case the piece stays where
			// it was. The name passed is the one Unity gives cloned objects, so the uncloned
			// template's name does not start with it.
			MiniArcadeThree_MainCamera.DestroyByPrefix(string.Format("{0} {1}(Clone)", GetModuleName(), "Player Held"));
		}
		if(Input.GetButton("Fire1") && Event.current.type.Equals(EventType.MouseDrag))
		{
			wGameStates = new ArrayList(); wGameStates.Add(GAMESTATE_PLAYERTEAM); wGameStates.Add(GAMESTATE_PLAYING);
			if(wGameStates.Contains(wGameState.Trim()))
			{
				wMousePosition = MyMainCamera.GetComponent<Camera>().ScreenToWorldPoint(Input.mousePosition);
				wRaycastHit2D = Physics2D.RaycastAll(wMousePosition, Vector3.zero);
				foreach(RaycastHit2D wItem in wRaycastHit2D)
				{
					if(wItem.collider == null){ continue; }
					// The marker follows only while the pointer stays over its own collider. X and
					// y copy the pointer, and z is kept so it stays above the piece.
					if(wItem.collider.gameObject.Equals(this.gameObject))
					{
						wUpdated = this.gameObject.transform.position;
						wUpdated.x = wMousePosition.x;
						wUpdated.y = wMousePosition.y;
						this.gameObject.transform.position = wUpdated;
						break;
					}
				}
			}
		}
	}

	protected override string GetGameStatus()
	{
		string wReturn = string.Empty;
		return wReturn;
	}

	protected override void SetUpdate()
	{
		if(MyMainCamera == null)
		{
			return;
		}
	}

	protected override IEnumerator SetTimerStart()
	{
		yield return null;
	}

	void OnTriggerEnter(Collider aCollider)
	{

	}

}
