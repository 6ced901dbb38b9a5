/*
 * Sets up one grid cell: its child quad is laid flat, coloured from the cell's position and the
 * clock, and turned into a kinematic trigger, and light-coloured cells get a target placed on
 * them. The main camera, the quad and the target template are looked up by names built from
 * GetModuleName and cached in properties, so SetGameObjects runs first in SetItems. Cell names
 * carry their grid coordinates as 'i,j', and the centre and border checks match against that text.
 */
using UnityEngine;
using System.Collections;
public class RatByTwo_Cell : RatByTwo_MainCamera
{
    private GameObject MyQuad
    {
        get;
        set;
    }
    private GameObject MyTarget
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
        if (MyQuad != null)
        {
            // Rotating 90 degrees about its own right axis turns the quad from upright to lying
            // flat on the grid.
            MyQuad.transform.RotateAround(MyQuad.transform.position, MyQuad.transform.right, 90f);
            SetQuadColour(MyQuad);
            // The mesh collider is swapped for a trigger box collider on a kinematic, gravity-free
            // rigidbody, so the quad reports overlaps without being moved by physics; the cell
            // gets its own trigger box too.
            if (MyQuad.GetComponent<MeshCollider>() != null)
            {
                Destroy(MyQuad.GetComponent<MeshCollider>());
            }
            if (MyQuad.GetComponent<Rigidbody>() == null)
            {
                MyQuad.AddComponent<Rigidbody>();
            }
            MyQuad.GetComponent<Rigidbody>().useGravity = (false);
            MyQuad.GetComponent<Rigidbody>().isKinematic = (true);
            if (MyQuad.GetComponent<BoxCollider>() == null)
            {
                MyQuad.AddComponent<BoxCollider>();
            }
            MyQuad.GetComponent<BoxCollider>().isTrigger = (true);
            if (this.gameObject.GetComponent<BoxCollider>() == null)
            {
                this.gameObject.AddComponent<BoxCollider>();
            }
            this.gameObject.GetComponent<BoxCollider>().isTrigger = (true);
        }
        if (MyTarget != null)
        {
            // A target clone already under the cell means SetItems has run before, for example
            // through SetReset, so no second target is spawned.
            if (this.gameObject.transform.Find(MyTarget.name + "(Clone)") == null)
            {
                bool isFound = ((this.gameObject.name.EndsWith(
                    string.Format("{0} {1} {2},{3}", GetModuleName(), "Cell",
                    RatByTwo_Grid.GetGridSideMid(), RatByTwo_Grid.GetGridSideMid()))));

                if ((isFound) || (Random.Range(0, 2) == 0))
                {
                }
                // This reads the colour SetQuadColour has just written, so the order of the two
                // calls matters; grayscale weights red, green and blue by 0.299, 0.587 and 0.114,
                // so (0.2, 0.8, 0.1) gives about 0.54 and spawns a target, while (0.8, 0.2, 0.1)
                // gives about 0.37 and does not.
                if (this.gameObject.transform.Find("Quad").gameObject.GetComponent<Renderer>().material.color.grayscale > 0.5f)
                {
                    GameObject g = Instantiate(MyTarget, MyTarget.transform.position, MyTarget.transform.rotation)
                        as GameObject;
                    g.transform.SetParent(this.gameObject.transform);
                    Vector3 v3 = this.gameObject.transform.position;
                    v3.y += 0.1f;
                    g.transform.position = v3;
                    if (g.GetComponent<RatByTwo_Target>() == null)
                    {
                        g.AddComponent<RatByTwo_Target>();
                    }
                }
            }
        }
    }
    protected override void SetGameObjects()
    {
        if (MyMainCamera == null)
        {
            MyMainCamera = GameObject.Find(string.Format("{0} {1}", GetModuleName(), "Main Camera"));
        }
        if (MyQuad == null)
        {
            MyQuad = this.gameObject.transform.Find(string.Format("{0}", "Quad")).gameObject;
        }
        if (MyTarget == null)
        {
            MyTarget = GameObject.Find(string.Format("{0} {1}", GetModuleName(), "Target"));
        }
    }
    protected override void SetControlHandle()
    {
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
        }
    }
    protected override IEnumerator SetTimerStart()
    {
        yield return null;
    }
    void OnTriggerEnter(Collider aCollider)
    {
        // '0' and '4' are the first and last indices of the 5-wide grid, so the prefix and suffix
        // checks pick out border cells such as '<module> Cell 0,3' or '<module> Cell 3,4'.
        string[] aTags = new string[] { "0", string.Empty + Mathf.FloorToInt(4f) };
        if (aCollider.gameObject.name.StartsWith(GetModuleName() + " Player(Clone)") &&
            this.gameObject.name.StartsWith(string.Format("{0} {1} ", GetModuleName(), "Cell")))
        {
            foreach (string aTag in aTags)
            {
                if (this.gameObject.name.StartsWith(string.Format("{0} {1} {2},",
                    GetModuleName(), "Cell", string.Empty + aTag)))
                {

                }
                if (this.gameObject.name.EndsWith(string.Format(",{0}", string.Empty + aTag)))
                {

                }
            }
        }
    }
    private void SetQuadColour(GameObject aQuad)
    {
        if (aQuad == null)
        {
            return;
        }
        Color v4 = new Color(Random.value,
                        Random.value, Random.value);
        System.DateTime aDate = System.DateTime.UtcNow;
        int aDateIndex = aDate.Year / (Mathf.Abs((aDate.Month * (aDate.Day + (aDate.Hour - aDate.Minute)))) + 1);
        // The seed mixes the clock with the position: a date-based quotient plus one and the
        // position sum are each taken mod 100, the larger is divided by one more than the smaller,
        // and the current minute is added.
        int aIndex = 1;
        const string cByOff = "0";
        Vector3 v3 = this.gameObject.transform.position;
        v3.x = (Mathf.Abs((this.gameObject.transform.position).x));
        v3.y = (Mathf.Abs((this.gameObject.transform.position).y));
        v3.z = (Mathf.Abs((this.gameObject.transform.position).z));
        if (cByOff.Equals("0"))
        {
            const int cMaxMod = 100;
            int aTime = (aDateIndex + 1) % cMaxMod;
            // For a cell at (2, 0, 3) the position term is (2 + 0 + 3 + 1) % 100 = 6.
            int aVector = (Mathf.FloorToInt((int)v3.x + (int)v3.y + (int)v3.z) + 1) % cMaxMod;
            aIndex = Mathf.FloorToInt((Mathf.Max(aTime, aVector) / (Mathf.Min(aTime, aVector) + 1))) % cMaxMod;
            aIndex += aDate.Minute;
            aIndex = Mathf.Abs(aIndex);
        }
        System.Random aRandom = new System.Random(aIndex);
        v3.y = v3.y + 1000f;
        // Each channel is Next(0, n) / n with n = floor(coordinate) + 1, so it stays in [0, 1); a
        // coordinate below 1 gives n = 1 and a channel of 0, and y is first raised by 1000 so
        // green ranges over about a thousand steps.
        v3.x = ((float)aRandom.Next(0,
                (Mathf.FloorToInt(v3.x) + 1)) /
                (Mathf.FloorToInt(v3.x) + 1));
        v3.y = ((float)aRandom.Next(0,
        (Mathf.FloorToInt(v3.y) + 1)) /
        (Mathf.FloorToInt(v3.y) + 1));
        v3.z = ((float)aRandom.Next(0,
        (Mathf.FloorToInt(v3.z) + 1)) /
        (Mathf.FloorToInt(v3.z) + 1));
        v4 = new Color(v3.x, v3.y, v3.z);
        aQuad.GetComponent<Renderer>().material.SetColor("_Color", v4);
    }
}
