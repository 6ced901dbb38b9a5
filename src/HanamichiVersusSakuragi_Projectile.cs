/*
 * Moves a spinning projectile for one player and scores its hits. Nothing happens until MyParent
 * is assigned. On the first frame after that, the object is placed next to its owner and takes the
 * owner's facing. Once IsLaunched is set, each frame detaches it, keeps it inside the background
 * sprite, moves and rotates it, and destroys it near an edge after clearing the owner's IsShooting
 * flag. A trigger contact with the other player moves one point from that player to the owner.
 */
using UnityEngine;

using SimpleJSON;


public class HanamichiVersusSakuragi_Projectile : HanamichiVersusSakuragi_MainCamera
{
    /// <summary>
    /// Middle word of player object names: OnTriggerEnter2D matches names made of the module name,
    /// this word and a player type.
    /// </summary>
    const string TAG_NAME_PLAYER = "Player";


    /// <summary>
    /// Stays 0 unless the owner faces exactly DIRECTION_LEFT or DIRECTION_RIGHT. With 0, the
    /// launched branch skips both movement blocks.
    /// </summary>
    public int MyShootingDirection { get; set; }

    public GameObject MyParent { get; set; }

    public bool IsLaunched { get; set; }

    bool MyInitRun { get; set; }


    // Called on Load
    private void Start()
    {
        SetStart();
    }


    // Called Once per Frame
    private void Update()
    {
        SetUpdate();
    }


    //
    // Reset and Start
    //


    protected override void SetReset()
    {
        // Only reruns SetItems and does not call the base reset.
        SetItems();
    }


    //
    // Update on Start...
    //


    protected override void SetItems()
    {
        SetGameObjects();

        // Clearing these returns the object to its wait-for-owner, not-yet-launched state;
        // MyParent itself is kept.
        IsLaunched = false;

        MyShootingDirection = 0;

        MyInitRun = false;
    }
    protected override void SetGameObjects()
    {
        // Each lookup by name runs only while the reference is null. The background found here
        // supplies the bounds used on every launched frame, so it must exist before IsLaunched is
        // set.
        if (MyMainCamera == null)
        {
            MyMainCamera = GameObject.Find(string.Format("{0} {1}",GetModuleName(), "Main Camera"));
        }

        if (MyBackground == null)
        {
            MyBackground = GameObject.Find(string.Format("{0} {1}", GetModuleName(), "Background"));
        }
    }


    //
    // Update Regularly
    //


    protected override void SetControlHandle()
    {
    }
    protected override string GetGameStatus()
    {
        string Rdata = string.Empty;


        return (Rdata);
    }
    protected override void SetUpdate()
    {
        base.SetUpdate();


        Vector3 iPos;


        if (MyInitRun == false)
        {
            {
                // This return leaves the whole method, so without an owner the launched branch
                // below is skipped as well.
                if (MyParent == null)
                {
                    return;
                }


                MyInitRun = true;


                GameObject iObject;


                iObject = this.gameObject;


                if (iObject != null)
                {
                    {
                        iPos = MyParent.transform.position;


                        // Example: an owner at (3, 0) whose MyDirection is d gives a start point
                        // of (3 + 0.5·d, 1).
                        iPos.y += 1;
                        iPos.x += 0.5f * MyParent.GetComponent<HanamichiVersusSakuragi_Player>().MyDirection;


                        // The name ends with the owner's player type, the suffix that
                        // OnTriggerEnter2D compares to tell the shooter from its target.
                        iObject.name = string.Format("{0} {1} {2}", GetModuleName(), "Projectile", MyParent.GetComponent<HanamichiVersusSakuragi_Player>().MyPlayerType);
                        iObject.transform.position = iPos;


                        if (MyParent.GetComponent<HanamichiVersusSakuragi_Player>().MyDirection == HanamichiVersusSakuragi_Player.DIRECTION_LEFT)
                        {
                            MyShootingDirection = HanamichiVersusSakuragi_Player.DIRECTION_LEFT;
                        }
                        if (MyParent.GetComponent<HanamichiVersusSakuragi_Player>().MyDirection == HanamichiVersusSakuragi_Player.DIRECTION_RIGHT)
                        {
                            MyShootingDirection = HanamichiVersusSakuragi_Player.DIRECTION_RIGHT;
                        }
                    }
                }
            }
        }


        if (IsLaunched == true)
        {
            {
                this.gameObject.transform.SetParent(null);


                iPos = this.gameObject.transform.position;
                // Clamps to the background renderer's world bounds, which are its centre plus or
                // minus half its size on each axis.
                iPos.x = Mathf.Clamp(iPos.x, MyBackground.transform.position.x + MyBackground.GetComponent<Renderer>().bounds.size.x * -0.5f, MyBackground.transform.position.x + MyBackground.GetComponent<Renderer>().bounds.size.x * +0.5f);
                iPos.y = Mathf.Clamp(iPos.y, MyBackground.transform.position.y + MyBackground.GetComponent<Renderer>().bounds.size.y * -0.5f, MyBackground.transform.position.y + MyBackground.GetComponent<Renderer>().bounds.size.y * +0.5f);
                this.gameObject.transform.position = iPos;


                Quaternion iRotation;
                Vector3 iEuler;
                float iSpeed;
                if (MyShootingDirection == HanamichiVersusSakuragi_Player.DIRECTION_LEFT)
                {
                    iPos.x += HanamichiVersusSakuragi_Player.DIRECTION_LEFT;
                    // Sets the target's y to the background centre height, so each step pulls the
                    // projectile toward that line while x advances by the direction value.
                    iPos.y -= this.gameObject.transform.position.y - MyBackground.transform.position.y;
                    // At most 10 world units per second toward the target, scaled by frame time.
                    iSpeed = Time.deltaTime * 10.0f;
                    this.gameObject.transform.position = Vector3.MoveTowards(this.gameObject.transform.position, iPos, iSpeed);
                    iRotation = this.gameObject.transform.rotation;
                    iEuler = iRotation.eulerAngles;
                    iEuler.z += MyShootingDirection * 1;
                    iRotation.eulerAngles = iEuler;
                    // Spins by direction × 10 degrees about its own forward axis every frame, so
                    // the spin rate follows frame rate while the movement does not.
                    this.gameObject.transform.RotateAround(this.gameObject.transform.position, this.gameObject.transform.forward, MyShootingDirection * 10.0f);
                }
                if (MyShootingDirection == HanamichiVersusSakuragi_Player.DIRECTION_RIGHT)
                {
                    iPos.x += HanamichiVersusSakuragi_Player.DIRECTION_RIGHT;
                    iPos.y -= this.gameObject.transform.position.y - MyBackground.transform.position.y;
                    iSpeed = Time.deltaTime * 10.0f;
                    this.gameObject.transform.position = Vector3.MoveTowards(this.gameObject.transform.position, iPos, iSpeed);
                    iRotation = this.gameObject.transform.rotation;
                    iEuler = iRotation.eulerAngles;
                    iEuler.z += MyShootingDirection * 1;
                    iRotation.eulerAngles = iEuler;
                    this.gameObject.transform.RotateAround(this.gameObject.transform.position, this.gameObject.transform.forward, MyShootingDirection * 10.0f);
                }


                // The test uses the target point, not the current position. The projectile is
                // therefore removed once the target, one direction step ahead, reaches or passes
                // an edge.
                if ((iPos.x <= MyBackground.transform.position.x + MyBackground.GetComponent<Renderer>().bounds.size.x * -0.5f) || (iPos.x >= MyBackground.transform.position.x + MyBackground.GetComponent<Renderer>().bounds.size.x * +0.5f))
                {
                    MyParent.GetComponent<HanamichiVersusSakuragi_Player>().IsShooting = false;
                    Destroy(this.gameObject);
                }
                else
                if ((iPos.y <= MyBackground.transform.position.y + MyBackground.GetComponent<Renderer>().bounds.size.y * -0.5f) || (iPos.y >= MyBackground.transform.position.y + MyBackground.GetComponent<Renderer>().bounds.size.y * +0.5f))
                {
                    MyParent.GetComponent<HanamichiVersusSakuragi_Player>().IsShooting = false;
                    Destroy(this.gameObject);
                }
            }
        }
    }


    //
    // Status Start
    //


    protected override System.Collections.IEnumerator SetTimerStart()
    {
        yield return null;
    }


    //
    // Collide Callbacks...
    //


    void OnTriggerEnter2D(Collider2D aCollider2D)
    {
        // Only objects whose names start with the module name and " Player " count; other
        // colliders are ignored.
        if (aCollider2D.gameObject.name.StartsWith(GetModuleName() + " " + TAG_NAME_PLAYER + " "))
        {
            // A name ending with the owner's own type is the shooter itself and scores nothing.
            // Example: an owner of type 1 touching the type-2 player gives the owner +1 and player
            // 2 −1.
            if (aCollider2D.gameObject.name.EndsWith("" + MyParent.GetComponent<HanamichiVersusSakuragi_Player>().MyPlayerType) == false)
            {
                MyParent.GetComponent<HanamichiVersusSakuragi_Player>().SetPointsUpdate(1);


                aCollider2D.gameObject.GetComponent<HanamichiVersusSakuragi_Player>().SetPointsUpdate(-1);
            }
        }
    }
}
