/*
 * Sets up one square of the board: its quad is laid flat, tinted by which edge of the board the
 * square sits on, and given trigger colliders. The square named as the grid's target cell also
 * receives a copy of the scene's target object. All setup runs in SetItems; per-frame update and
 * input handling do nothing beyond a camera check.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Runtime;

public class BoardReality_Cell : BoardReality_MainCamera
{
    public Color COLOR_NONE = Color.white;
    public Color COLOR_AUSTRALIA = Color.red;
    public Color COLOR_ASIA = Color.yellow;
    public Color COLOR_EUROPE = Color.green;
    public Color COLOR_AFRICA = Color.blue;

    

    
    public BoardReality_Cell()
	{

	}

	private GameObject MyQuad { get; set; } //Reference to the GameObject named "Quad" in the hierarchy
	private GameObject MyTarget { get; set; } //Reference to the GameObject named "BoardReality Target" in the hierarchy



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

		if(MyQuad != null)
		{
			// Turns the quad 90 degrees about its own right axis, pivoting on its own position.
			MyQuad.transform.RotateAround(MyQuad.transform.position, MyQuad.transform.right, 90);
			SetQuadColour(MyQuad);

			// The mesh collider is swapped for a trigger box collider on a kinematic, gravity-free
			// rigidbody, so the quad registers overlaps without being moved by physics.
			if(MyQuad.GetComponent<MeshCollider>() != null)
			{
				Destroy(MyQuad.GetComponent<MeshCollider>());
			}
			if(MyQuad.GetComponent<Rigidbody>() == null)
			{
				MyQuad.AddComponent<Rigidbody>();
			}
			MyQuad.GetComponent<Rigidbody>().useGravity = false;
			MyQuad.GetComponent<Rigidbody>().isKinematic = true;
			if(MyQuad.GetComponent<BoxCollider>() == null)
			{
				MyQuad.AddComponent<BoxCollider>();
			}
			MyQuad.GetComponent<BoxCollider>().isTrigger = true;

			if(this.gameObject.GetComponent<BoxCollider>() == null)
			{
				this.gameObject.AddComponent<BoxCollider>();
			}
			this.gameObject.GetComponent<BoxCollider>().isTrigger = true;
		}
		
		if(MyTarget != null)
		{
			// Checking for an existing clone by name keeps repeated resets from stacking several
			// targets on the target cell.
			if(this.gameObject.transform.Find(MyTarget.name + "(Clone)") == null)
			{
                if(MyMainCamera.GetComponent<BoardReality_MainCamera>().GetGridCurrent().GetComponent<BoardReality_Grid>().MyTargetCell.Equals(this.gameObject))
                {
                    GameObject wTarget = Instantiate(MyTarget, MyTarget.transform.position, MyTarget.transform.rotation) as GameObject;
                    wTarget.transform.SetParent(this.gameObject.transform);
                    Vector3 wUpdated = this.gameObject.transform.position;
                    // The copy sits 0.1 above the cell's position and is parented to the cell, so
                    // it moves with it.
                    wUpdated.y += 0.1f;
                    wTarget.transform.position = wUpdated;
                    if(wTarget.GetComponent<BoardReality_Target>() == null)
                    {
                        wTarget.AddComponent<BoardReality_Target>();
                    }
                }
			}
		}
	}

	protected override void SetGameObjects()
	{
		if(MyMainCamera == null)
		{
			MyMainCamera = GameObject.Find(string.Format("{0} {1}", GetModuleName(), "Main Camera"));
		}
		
		if(MyQuad == null)
		{
			MyQuad = this.gameObject.transform.Find(string.Format("{0}", "Quad")).gameObject;
		}
		
		if(MyTarget == null)
		{
			MyTarget = GameObject.Find(string.Format("{0} {1}", GetModuleName(), "Target"));
		}
	}

	protected override void SetControlHandle()
	{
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

    private void SetQuadColour(GameObject aQuad)
    {
        if(aQuad == null)
        {
            return;
        }

        Color wColor = COLOR_NONE;

        // Coordinates come from the object's name with the module's Cell prefix removed.
        int[] wCoordinates = MiniArcadeThree_MainCamera.GetString2dIntCoord(this.gameObject.name.Replace(string.Format("{0} {1}", GetModuleName(), "Cell"), string.Empty).Trim());
        // Later checks override earlier ones. Index 0 at 0 or 4 sets green or red, index 1 at 0 or
        // 4 sets yellow or blue, and a corner reverts to white. For example, [0,2] is green, [2,4]
        // is blue, and [4,0] passes through red and yellow and ends white.
        if(wCoordinates[0] == 0)
        {
            wColor = COLOR_EUROPE;
        }
        if(wCoordinates[0] == 4)
        {
            wColor = COLOR_AUSTRALIA;
        }
        if(wCoordinates[1] == 0)
        {
            wColor = COLOR_ASIA;
        }
        if(wCoordinates[1] == 4)
        {
            wColor = COLOR_AFRICA;
        }
        if(IsCornerCell())
        {
            wColor = COLOR_NONE;
        }
        // Material returns this renderer's own material instance, so tinting one square leaves
        // others sharing the material unchanged.
        aQuad.GetComponent<Renderer>().material.SetColor("_Color", wColor);
    }

    public bool IsCornerCell()
    {
        bool wReturn = false;
        int[] wCoordinates = MiniArcadeThree_MainCamera.GetString2dIntCoord(this.gameObject.name.Replace(string.Format("{0} {1}", GetModuleName(), "Cell"), string.Empty).Trim());
        // True only when both indices are 0 or 4, which covers the four combinations [0,0], [0,4],
        // [4,0] and [4,4].
        if(wCoordinates[0] == 0 || wCoordinates[0] == 4)
        {
            if(wCoordinates[1] == 0 || wCoordinates[1] == 4)
            {
                wReturn = true;
            }
        }
        return wReturn;
    }
}
