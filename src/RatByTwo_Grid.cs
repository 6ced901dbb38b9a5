/*
 * Builds and drives a 5 by 5 grid of cells: SetItems clones a template cell into every (i, j) slot
 * centred on the grid object, adds an outward departure cell at the middle of each edge, and sets
 * up a child orthographic camera. While the main camera reports the playing state, each frame
 * refreshes that camera's layers, points it at the grid and spawns a player on the centre cell if
 * none exists. A click on a cell or departure cell records it as the go-to object, and SetShift or
 * SetGridShiftStart move the grid one grid width in a direction and rebuild it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class RatByTwo_Grid : RatByTwo_MainCamera
{
    /// <summary>
    /// Cells per side; GetGridSideMid and the edge tests for departure cells derive from it.
    /// </summary>
    public const int MAX_SIDES = 5;
    /// <summary>
    /// Departure-cell names are '&lt;module&gt; celldepart ' followed by one of the direction words
    /// below; SetDirectionSensor and the click handler match on that prefix.
    /// </summary>
    public const string PREFIX_CELLDEPART = "celldepart";
    public const string DIRECTION_WEST = "west";
    public const string DIRECTION_EAST = "east";
    public const string DIRECTION_NORTH = "north";
    public const string DIRECTION_SOUTH = "south";
    private GameObject MyCell
    {
        get;
        set;
    }
    /// <summary>
    /// Filled by SetItems and indexed [i, j], with i along x and j along z; SetPlayerSpawn reads
    /// the centre entry, so SetItems must have run first.
    /// </summary>
    private GameObject[,] MyCells
    {
        get;
        set;
    }
    private GameObject MyCamera
    {
        get;
        set;
    }
    private GameObject MyPlayer
    {
        get;
        set;
    }
    /// <summary>
    /// The cell or departure cell hit by the latest matching click, returned by GetMyGoTo.
    /// </summary>
    private GameObject MyGoTo
    {
        get;
        set;
    }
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
        if (MyCell != null)
        {
            const int aSides = MAX_SIDES;
            MyCells = new GameObject[aSides, aSides];
            for (int i = 0; i < aSides; i++)
            {
                for (int j = 0; j < aSides; j++)
                {
                    GameObject aCell = Instantiate(MyCell, MyCell.transform.position, MyCell.transform.rotation)
                        as GameObject;
                    aCell.name = string.Format("{0} {1},{2}", MyCell.name, i, j);
                    aCell.transform.SetParent(this.gameObject.transform);
                    // With quad width w, a cell's x is i - 5w/2 + w/2, and z is worked out the
                    // same way from the quad height, so for w = 1 the columns sit at -2, -1, 0, 1
                    // and 2 around the grid's origin.
                    Vector3 v3 = new Vector3(i, Vector3.zero.y, j);

                    GameObject aQuad = MyCell.transform.Find("Quad").gameObject;

                    v3.x += (aSides * (aQuad.GetComponent<Renderer>().bounds.size.x) * -0.5f);
                    v3.x += ((aQuad.GetComponent<Renderer>().bounds.size.x) * 0.5f);
                    v3.z += (aSides * (aQuad.GetComponent<Renderer>().bounds.size.y) * -0.5f);
                    v3.z += ((aQuad.GetComponent<Renderer>().bounds.size.y) * 0.5f);
                    aCell.transform.localPosition = v3;
                    if (aCell.GetComponent<RatByTwo_Cell>() == null)
                    {
                        aCell.AddComponent<RatByTwo_Cell>();
                    }
                    MyCells[i, j] = aCell;
                    // Called for every slot, but only the four edge-middle slots produce a
                    // departure cell.
                    SetDirectionCell(i, j, aSides, aSides, v3.y);
                }
            }
        }
        if (MyCamera != null)
        {
            MyCamera.SetActive(true);
            MyCamera.GetComponent<AudioListener>().enabled = false;
            MyCamera.GetComponent<Camera>().orthographic = true;
            SetCameraUpdate();
            // The local position is fixed here; SetUpdate turns the camera towards the grid origin
            // in each playing frame.
            Vector3 v3 = new Vector3(7.5f, 10, -7.5f);
            MyCamera.transform.localPosition = v3;
        }

    }
    protected override void SetGameObjects()
    {
        if (MyMainCamera == null)
        {
            MyMainCamera = GameObject.Find(string.Format("{0} {1}", GetModuleName(), "Main Camera"));
        }
        if (MyCell == null)
        {
            MyCell = GameObject.Find(string.Format("{0} {1}", GetModuleName(), "Cell"));
        }
        if (MyCamera == null)
        {
            MyCamera = this.gameObject.transform.Find("Camera").gameObject;
        }
        if (MyPlayer == null)
        {
            MyPlayer = GameObject.Find(GetModuleName() + " Player");
        }
    }
    protected override void SetControlHandle()
    {
        if (MyMainCamera == null)
        {
            return;
        }
        if (MyCamera == null)
        {
            return;
        }
        if (Input.GetButtonDown("Fire1"))
        {
            // Fire1 alone is not enough: the current IMGUI event must also be a mouse press, and
            // the game must be playing.
            if (Event.current.type.Equals(EventType.MouseDown) &&
                MyMainCamera.GetComponent<RatByTwo_MainCamera>().GetGameState().Trim().Equals(
                    GAMESTATE_PLAYING)
                )
            {
                Ray ray = MyCamera.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
                RaycastHit[] hitArr = Physics.RaycastAll(ray, Mathf.Infinity);
                foreach (RaycastHit hit in hitArr)
                {
                    if (hit.collider == null)
                    {
                        continue;
                    }
                    // A hit collider belongs to a cell's quad, so the cell is its parent; with
                    // several hits, the last matching one in the RaycastAll array becomes MyGoTo.
                    if (((hit.collider.gameObject.transform.parent.gameObject).name.StartsWith(
                        string.Format("{0} {1}{2}", string.Empty + GetModuleName(), "Cell", " "))))
                    {
                        if (hit.collider.gameObject.GetComponent<Rigidbody>() != null)
                        {
                            // The push scales with frame time, 10 × 0.0167 ≈ 0.17 at 60 fps, and
                            // is applied along the ray at the hit point.
                            float aForce = Time.deltaTime * 10;
                            hit.collider.gameObject.GetComponent<Rigidbody>().AddForceAtPosition(ray.direction * aForce, hit.point);
                        }
                        MyGoTo = hit.collider.gameObject.transform.parent.gameObject;
                    }
                    if (((hit.collider.gameObject.transform.parent.gameObject).name.StartsWith(
                        string.Format("{0} {1}{2}", string.Empty + GetModuleName(), PREFIX_CELLDEPART, " "))))
                    {
                        MyGoTo = hit.collider.gameObject.transform.parent.gameObject;
                    }
                }
            }
        }
    }
    protected override string GetGameStatus()
    {
        string aResult = string.Empty;
        return aResult;
    }
    protected override void SetUpdate()
    {
        if (MyMainCamera == null)
        {
            return;
        }
        if (MyMainCamera.GetComponent<RatByTwo_MainCamera>().GetGameState().Equals(GAMESTATE_PLAYING))
        {
            if (MyCamera != null)
            {
                SetCameraUpdate();
                this.MyCamera.transform.LookAt(this.gameObject.transform.position);
            }
            // SetPlayerSpawn returns at once while a player clone exists, so calling it every
            // frame only spawns a player after the previous one is gone.
            SetPlayerSpawn();
        }
    }
    protected override IEnumerator SetTimerStart()
    {
        yield return null;
    }
    void OnTriggerEnter(Collider aCollider)
    {
    }
    private void SetPlayerSpawn()
    {
        if (MyPlayer == null)
        {
            return;
        }
        ArrayList aArr = MiniArcadeThree_MainCamera.GetGameObjectsByPrefix(
            MyPlayer.name + "(Clone)");
        if (aArr.Count > 0)
        {
            return;
        }
        GameObject aGo;
        Vector3 aVec;
        GameObject aStage = MyMainCamera.GetComponent<RatByTwo_MainCamera>().GetMyStage();
        if (aStage == null)
        {
            return;
        }
        MiniArcadeThree_MainCamera.DestroyByPrefix(MyPlayer.name + "(Clone)");
        aGo = Instantiate(MyPlayer, MyPlayer.transform.position, MyPlayer.transform.rotation)
            as GameObject;
        aGo.transform.SetParent(this.gameObject.transform);
        // The player goes to the centre cell, [2, 2] on a 5-wide grid, then is reparented to the
        // stage, so destroying the grid's children during a shift leaves it in place.
        aVec = this.MyCells[GetGridSideMid(), GetGridSideMid()].transform.position;
        aGo.transform.position = aVec;
        aGo.transform.SetParent(aStage.transform);
        if (aGo.GetComponent<RatByTwo_Player>() == null)
        {
            aGo.AddComponent<RatByTwo_Player>();
        }
        SetCameraUpdate();
    }
    private void SetCameraUpdate()
    {
        GameObject aStage = MyMainCamera.GetComponent<RatByTwo_MainCamera>().GetMyStage();
        GameObject aUI = MyMainCamera.GetComponent<RatByTwo_MainCamera>().GetMyUI();
        // The camera sees only the stage and UI layers, so layers 8 and 5 give (1 << 8) | (1 << 5)
        // = 288; the loop then moves every descendant, inactive ones included, onto its root's
        // layer so none of them is culled.
        MyCamera.GetComponent<Camera>().cullingMask = 1 << aStage.layer | 1 << aUI.layer;
        foreach (GameObject aRoot in new GameObject[] { aStage, aUI })
        {
            if (aRoot == null)
            {
                continue;
            }
            foreach (Transform t in aRoot.GetComponentsInChildren<Transform>(true))
            {
                if (t == null)
                {
                    continue;
                }
                if (t.gameObject == null)
                {
                    continue;
                }
                t.gameObject.layer = aRoot.layer;
            }
        }
    }
    public GameObject GetMyGoTo()
    {
        return MyGoTo;
    }
    public static int GetGridSideMid()
    {
        // 5 / 2.0 floors to 2, the centre index of a 0..4 side.
        int aMid = Mathf.FloorToInt(MAX_SIDES / 2.0f);
        return aMid;
    }
    private void SetDirectionCell(int aI, int aJ, int aX, int aZ, float aY)
    {
        GameObject aDepart = null;
        Vector3 v3 = Vector3.zero;
        v3 += new Vector3(aI, aY, aJ);
        // Only slots on the middle row or column qualify, and of those only the outer ones: (0, 2)
        // west, (4, 2) east, (2, 0) south and (2, 4) north.
        if ((aI == GetGridSideMid()) ||
            (aJ == GetGridSideMid()))
        {
            if (aJ == GetGridSideMid())
            {
                if ((aI == 0) || (aI == MAX_SIDES - 1))
                {
                    aDepart = Instantiate(MyCell, MyCell.transform.position, MyCell.transform.rotation)
                        as GameObject;
                    // The format leaves a trailing space after the prefix, so the direction word
                    // follows it, giving '<module> celldepart west'.
                    aDepart.name = string.Format("{0} {1} {2}", GetModuleName(),
                        PREFIX_CELLDEPART, string.Empty);
                    if (aI == 0)
                    {
                        aDepart.name += string.Format("{0}", DIRECTION_WEST);
                        v3.x += -(1.00f);
                    }
                    if (aI == MAX_SIDES - 1)
                    {
                        aDepart.name += string.Format("{0}", DIRECTION_EAST);
                        v3.x += (1.00f);
                    }
                }
            }
            if (aI == GetGridSideMid())
            {
                if ((aJ == 0) || (aJ == MAX_SIDES - 1))
                {
                    aDepart = Instantiate(MyCell, MyCell.transform.position, MyCell.transform.rotation)
                                            as GameObject;
                    aDepart.name = string.Format("{0} {1} {2}", GetModuleName(),
                            PREFIX_CELLDEPART, string.Empty);
                    if (aJ == 0)
                    {
                        aDepart.name += string.Format("{0}", DIRECTION_SOUTH);
                        v3.z += -(1.00f);
                    }
                    if (aJ == MAX_SIDES - 1)
                    {
                        aDepart.name += string.Format("{0}", DIRECTION_NORTH);
                        v3.z += (1.00f);
                    }

                }
            }
        }
        if (aDepart != null)
        {
            {
                GameObject aChildQuad = aDepart.transform.Find("Quad").gameObject;
                // The departure cell gets the same centring as the grid cells after a one-unit
                // outward step: for (0, 2) with a unit quad, x = -1 - 2.5 + 0.5 = -3 and z = 2 -
                // 2.5 + 0.5 = 0, one slot beyond the west edge.
                v3.x += (aX * (aChildQuad.GetComponent<Renderer>().bounds.size.x) * -0.5f);
                v3.x += ((aChildQuad.GetComponent<Renderer>().bounds.size.x) * 0.5f);
                v3.z += (aZ * (aChildQuad.GetComponent<Renderer>().bounds.size.y) * -0.5f);
                v3.z += ((aChildQuad.GetComponent<Renderer>().bounds.size.y) * 0.5f);
                // The departure cell's quad is laid flat here directly, after its size has been
                // measured.
                aChildQuad.transform.RotateAround(aChildQuad.transform.position,
                       aChildQuad.transform.right, 90f);
            }
            aDepart.transform.SetParent(this.gameObject.transform);
            aDepart.transform.localPosition = v3;
        }
    }

    public void SetDirectionSensor(bool aFlag)
    {
        string aName = string.Format("{0} {1} {2}", GetModuleName(),
                               PREFIX_CELLDEPART, string.Empty);
        foreach (Transform t in this.gameObject.transform)
        {
            // Only departure cells match, so all of them are switched on or off together.
            if (t.gameObject.name.StartsWith(string.Empty + aName))
            {
                t.gameObject.SetActive(aFlag);
            }
        }
    }
    public IEnumerator SetGridShiftStart(string aDirection)
    {
        float aCellSideMeasure = 1;
        // The search for the clone name only guards the run; the shift itself always acts on this
        // grid's own object.
        GameObject aGo = GameObject.Find(GetModuleName() + " Grid(Clone)");
        if (aGo == null)
        {
            yield break;
        }
        aGo = this.gameObject;
        Vector3 v3 = aGo.transform.position;
        if (aDirection.Equals(string.Format("{0}", DIRECTION_EAST)))
        {
            // The step is one grid width, MAX_SIDES × 1 = 5 units; a direction matching none of
            // the four words leaves the position unchanged, but the grid is still rebuilt.
            v3.x += Mathf.FloorToInt(MAX_SIDES * aCellSideMeasure);
        }
        if (aDirection.Equals(string.Format("{0}", DIRECTION_WEST)))
        {
            v3.x -= Mathf.FloorToInt(MAX_SIDES * aCellSideMeasure);
        }
        if (aDirection.Equals(string.Format("{0}", DIRECTION_NORTH)))
        {
            v3.z += (Mathf.FloorToInt(MAX_SIDES * aCellSideMeasure));
        }
        if (aDirection.Equals(string.Format("{0}", DIRECTION_SOUTH)))
        {
            v3.z -= (Mathf.FloorToInt(MAX_SIDES * aCellSideMeasure));
        }

        // Every child except the camera is destroyed; Destroy is deferred to the end of the frame,
        // so removing children while enumerating them does not disturb the loop.
        foreach (Transform t in aGo.transform)
        {
            if (!((t.gameObject).name.Equals("Camera")))
            {
                Destroy(t.gameObject);
            }
        }
        aGo.transform.position = v3;
        if (aGo.GetComponent<RatByTwo_Grid>() != null)
        {
            // SetReset calls SetItems, which rebuilds the cells and departure cells at the new
            // position.
            aGo.GetComponent<RatByTwo_Grid>().SetReset();
        }
        foreach (Transform t in this.gameObject.transform)
        {
            if (t == null)
            {
                continue;
            }
            // For each cell child holding a target clone, three named parts of the target take the
            // grid's layer so the layer-masked camera draws them.
            if ((t.gameObject).name.StartsWith(GetModuleName() + " Cell ") &&
                t.Find(GetModuleName() + " Target(Clone)") != null)
            {
                t.Find(GetModuleName() + " Target(Clone)" + "/kylesmile/Curve").gameObject.layer
                    = this.gameObject.layer;
                t.Find(GetModuleName() + " Target(Clone)" + "/kylesmile/Cylinder").gameObject.layer
                    = this.gameObject.layer;
                t.Find(GetModuleName() + " Target(Clone)" + "/kylesmile/Cylinder/kylesmile (1)/Curve")
                    .gameObject.layer = this.gameObject.layer;
            }
        }
        yield return null;
    }
    /// <summary>
    /// Runs the same steps as SetGridShiftStart, but at once rather than as a coroutine.
    /// </summary>
    public void SetShift(string aDirection)
    {
        float aCellSideMeasure = 1;
        GameObject aGo = GameObject.Find(GetModuleName() + " Grid(Clone)");
        if (aGo == null)
        {
            return;
        }
        aGo = this.gameObject;
        Vector3 v3 = aGo.transform.position;
        if (aDirection.Equals(string.Format("{0}", DIRECTION_EAST)))
        {
            v3.x += Mathf.FloorToInt(MAX_SIDES * aCellSideMeasure);
        }
        if (aDirection.Equals(string.Format("{0}", DIRECTION_WEST)))
        {
            v3.x -= Mathf.FloorToInt(MAX_SIDES * aCellSideMeasure);
        }
        if (aDirection.Equals(string.Format("{0}", DIRECTION_NORTH)))
        {
            v3.z += (Mathf.FloorToInt(MAX_SIDES * aCellSideMeasure));
        }
        if (aDirection.Equals(string.Format("{0}", DIRECTION_SOUTH)))
        {
            v3.z -= (Mathf.FloorToInt(MAX_SIDES * aCellSideMeasure));
        }

        foreach (Transform t in aGo.transform)
        {
            if (!((t.gameObject).name.Equals("Camera")))
            {
                Destroy(t.gameObject);
            }
        }
        aGo.transform.position = v3;
        if (aGo.GetComponent<RatByTwo_Grid>() != null)
        {
            aGo.GetComponent<RatByTwo_Grid>().SetReset();
        }
        foreach (Transform t in this.gameObject.transform)
        {
            if (t == null)
            {
                continue;
            }
            if ((t.gameObject).name.StartsWith(GetModuleName() + " Cell ") &&
                t.Find(GetModuleName() + " Target(Clone)") != null)
            {
                t.Find(GetModuleName() + " Target(Clone)" + "/kylesmile/Curve").gameObject.layer
                    = this.gameObject.layer;
                t.Find(GetModuleName() + " Target(Clone)" + "/kylesmile/Cylinder").gameObject.layer
                    = this.gameObject.layer;
                t.Find(GetModuleName() + " Target(Clone)" + "/kylesmile/Cylinder/kylesmile (1)/Curve")
                    .gameObject.layer = this.gameObject.layer;
            }
        }
    }
}
