/*
 * Moves a maze player one discrete step at a time, driven by a coroutine that ticks every 0.01
 * seconds. When no move is pending, it snaps the player to its cell centre and nearest right angle
 * and hands a camera to its brain child. It then stores a new move in MyActions: a 90-degree
 * clockwise turn if the sensor child reports contact, otherwise a turn one time in three or a
 * 0.1-unit forward step. Later ticks ease toward the stored target, then empty MyActions so the
 * next move can be chosen. Touching objects named target adds score, and SetPositionInit deducts
 * score.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using SimpleJSON;

///////////////////////////////////////////////////////////////////////////
// Main Program
///////////////////////////////////////////////////////////////////////////
public class MachineMouseMaze_Player1 : MachineMouseMaze_MainCamera
{
    /// <summary>
    /// Key in MyActions for a pending forward step; its value is an object holding the target local
    /// x and z.
    /// </summary>
    private const string ACTION_FORGE = "forge";
    /// <summary>
    /// Key in MyActions for a pending turn; its value is the target yaw in degrees, wrapped into 0
    /// to 359.
    /// </summary>
    private const string ACTION_TURNCLOCKWISE = "turn";
    /// <summary>
    /// Used both as the coroutine tick interval in seconds and as the distance within which a
    /// forward step counts as finished.
    /// </summary>
    private const float DELAY_SECONDS = 0.01f;

    public bool MyWalk { get; set; }
    /// <summary>
    /// Holds at most one pending move, because a move is stored only while the object is empty;
    /// SetTurnGo and SetForgeGo empty it again on arrival.
    /// </summary>
    private JSONClass MyActions { get; set; }
    /// <summary>
    /// Child object carrying the brain component; it is rebuilt on every reset, so brain state does
    /// not outlive a reset.
    /// </summary>
    private GameObject MyBrain { get; set; }

    ///////////////////////////////////////////////////////////////////////
    // System Functions
    ///////////////////////////////////////////////////////////////////////
    void Start()
    {
        SetStart();
    }

    ///////////////////////////////////////////////////////////////////////
    void Update()
    {
        SetUpdate();
    }

    ///////////////////////////////////////////////////////////////////////
    // User Functions
    ///////////////////////////////////////////////////////////////////////
    override protected void SetReset()
    {
        // SetItems must run first, because it creates MyActions and finds the main camera, and the
        // coroutine reads both from its first tick. Stopping coroutines before starting one keeps
        // a single loop running after repeated resets.
        SetItems();
        StopAllCoroutines();
        StartCoroutine(SetTimerStart());
    }

    ///////////////////////////////////////////////////////////////////////
    override protected void SetItems()
    {
        SetGameObjects();
        MyActions = JSON.Parse("{}") as JSONClass;
        MyWalk = false;

        // Replaces the previous brain, so each reset leaves one child named brain whose MyPlayer
        // points back at this player.
        Destroy(MyBrain);
        MyBrain = new GameObject();
        MyBrain.AddComponent<MachineMouseMaze_PlayerBrain1>();
        MyBrain.transform.parent = gameObject.transform;
        MyBrain.name = "brain";
        MyBrain.GetComponent<MachineMouseMaze_PlayerBrain1>().MyPlayer = gameObject;

        if(gameObject != null) {
            float aScale = 0.2f;
            gameObject.transform.localScale = Vector3.one * aScale;
            Vector3 aPosition = gameObject.transform.position;
            aPosition.y += aScale;
            gameObject.transform.position = aPosition;

            if(gameObject.GetComponent<Rigidbody>() == null) {
                gameObject.AddComponent<Rigidbody>();
            }

            // A kinematic rigidbody without gravity lets the trigger collider set up below raise
            // OnTriggerEnter while the player is moved only through its transform.
            gameObject.GetComponent<Rigidbody>().useGravity  = false;
            gameObject.GetComponent<Rigidbody>().isKinematic = true;

            // The sphere collider is swapped for a capsule trigger; its sizes are in local units,
            // so the 0.2 scale above shrinks them as well.
            if(gameObject.GetComponent<SphereCollider>() != null) {
                Destroy(gameObject.GetComponent<SphereCollider>());
            }

            if(gameObject.GetComponent<CapsuleCollider>() == null) {
                gameObject.AddComponent<CapsuleCollider>();
            }

            gameObject.GetComponent<CapsuleCollider>().isTrigger = true;
            gameObject.GetComponent<CapsuleCollider>().height    = 5f;
            gameObject.GetComponent<CapsuleCollider>().radius    = 3f;
            gameObject.GetComponent<CapsuleCollider>().center    = new Vector3(0, 1, 0);
        }        
    }

    ///////////////////////////////////////////////////////////////////////
    override protected void SetGameObjects()
    {
        // Each lookup runs only while its reference is unset, so later calls keep the first object
        // found with the module name prefix.
        if(MyMainCamera == null) {
            MyMainCamera = GameObject.Find(string.Format("{0} {1}", GetModuleName(), "Main Camera"));
        }

        if(MyGrid == null) {
            MyGrid = GameObject.Find(string.Format("{0} {1}", GetModuleName(), "Grid"));
        }
    }

    ///////////////////////////////////////////////////////////////////////
    override protected void SetControlHandle()
    {
    }

    ///////////////////////////////////////////////////////////////////////
    override protected string GetGameStatus()
    {
        string aStatus = string.Empty;

        return aStatus;
    }

    ///////////////////////////////////////////////////////////////////////
    override protected void SetUpdate()
    {
        if(MyMainCamera == null) {
            return ;
        }

        // Outside the playing state, MyWalk is forced to false, so the walk animation stops
        // whatever the flag held before.
        if(MyMainCamera.GetComponent<MachineMouseMaze_MainCamera>().GetGameState().Equals(GAMESTATE_PLAYING)) {
            Animator aAnimator = gameObject.GetComponent<Animator>();
            if(aAnimator != null) {
                aAnimator.SetBool("aWalk", MyWalk);
            }
        } else {
            Animator aAnimator = gameObject.GetComponent<Animator>();
            if(aAnimator != null) {
                MyWalk = false;
                aAnimator.SetBool("aWalk", MyWalk);
            }
        }
    }

    ///////////////////////////////////////////////////////////////////////
    override protected IEnumerator SetTimerStart()
    {
        while(true) {
            yield return new WaitForSeconds(DELAY_SECONDS);

            // Requires MyMainCamera to be set; nothing moves unless the main camera reports the
            // playing state.
            if(MyMainCamera.GetComponent<MachineMouseMaze_MainCamera>().GetGameState().Equals(GAMESTATE_PLAYING)) {
                // An empty MyActions serializes to {}, which means no move is pending; only then
                // is a new move chosen.
                if(MyActions.ToString().Equals("{}")) {
                    yield return new WaitForSeconds(DELAY_SECONDS);

                    // Snapping removes drift left by the previous eased move before the next one
                    // is planned: yaw goes to the nearest right angle, and x and z go to their
                    // cell centre.
                    gameObject.transform.rotation      = Quaternion.Euler(GetFixAngle(gameObject.transform.eulerAngles));
                    gameObject.transform.localPosition = GetFixPoint(gameObject.transform.localPosition);

                    if(MyBrain != null) {
                        MyBrain.GetComponent<MachineMouseMaze_PlayerBrain1>().SetSnapshot(gameObject.transform.Find(string.Format("{0} {1}", GetModuleName(), "Camera Player")).gameObject.GetComponent<Camera>());
                    }

                    // Contact reported by the sensor child forces a turn; continue skips the Go
                    // step, so the new move starts on the next tick.
                    if(gameObject.transform.Find(GetModuleName() + " Player Sensor") != null) {
                        GameObject aGo = gameObject.transform.Find(GetModuleName() + " Player Sensor").gameObject;
                        if(aGo.GetComponent<MachineMouseMaze_PlayerSensor>().GetTouch()) {
                            SetTurnInit();
                            continue ;
                        }
                    }

                    string[] aStrings = new string[3] { ACTION_TURNCLOCKWISE, ACTION_FORGE, ACTION_FORGE };
                    // Range with int bounds excludes the upper bound, giving 0, 1 or 2; only 0
                    // means turn, so a turn is chosen one time in three and a forward step two
                    // times in three.
                    int      aInt     = UnityEngine.Random.Range(0, aStrings.Length) % aStrings.Length;
                    if(aInt == 0) {
                        SetTurnInit();
                        continue ;
                    }
                    if(aInt != 0) {
                        SetForgeInit();
                        continue ;
                    }
                }

                // A pending turn is served before a pending step; in SimpleJSON an absent key
                // reads as null.
                if(MyActions[ACTION_TURNCLOCKWISE] != null) {
                    SetTurnGo();
                } else if(MyActions[ACTION_FORGE] != null) {
                    SetForgeGo();
                }
            }
        }
    }

    ///////////////////////////////////////////////////////////////////////
    public void SetPositionInit()
    {
        // The score is deducted before the grid check, so the deduction happens even when no grid
        // is found.
        MyMainCamera.GetComponent<MachineMouseMaze_MainCamera>().SetScoreDeduct();

        GameObject aGrid = MyGrid;
        if(aGrid == null) {
            return ;
        }

        gameObject.transform.SetParent(aGrid.transform);
        Vector3 aPosition = Vector3.zero;
        aPosition.x = -0.35f;
        aPosition.y = 1.0f;
        aPosition.z = -0.35f;
        // Puts the player at local (-0.35, 1, -0.35) on the grid, the corner value that
        // GetFixPoint also clamps to, facing yaw 0.
        gameObject.transform.localPosition = aPosition;

        aPosition = Vector3.zero;
        gameObject.transform.rotation = Quaternion.identity;
    }

    ///////////////////////////////////////////////////////////////////////
    void OnTriggerEnter(Collider aCollider)
    {
        string aString = aCollider.gameObject.name;
        aString        = aString.Trim();
        // The name is trimmed first, and any name that starts with target adds score, so names
        // with suffixes count too.
        if(aString.StartsWith(string.Format("{0}", "target"))) {
            MyMainCamera.GetComponent<MachineMouseMaze_MainCamera>().SetScoreAdd();
        }
    }

    ///////////////////////////////////////////////////////////////////////
    // Private Functions
    ///////////////////////////////////////////////////////////////////////
    private void SetTurnGo()
    {
        // Limits rotation to at most 100 degrees per second.
        float   aFloat       = Time.deltaTime * 100;
        Vector3 aEulerAngles = gameObject.transform.rotation.eulerAngles;
        // Within 1 degree of the target yaw, the turn is finished: the rotation snaps to the right
        // angle, and MyActions is emptied so a new move can be chosen.
        if(Mathf.Abs(aEulerAngles.y - MyActions[ACTION_TURNCLOCKWISE].AsFloat) <= 1) {
            gameObject.transform.rotation = Quaternion.Euler(GetFixAngle(gameObject.transform.eulerAngles));
            MyActions = JSON.Parse("{}") as JSONClass;
        } else {
            aEulerAngles.y                = MyActions[ACTION_TURNCLOCKWISE].AsFloat;
            Quaternion aRotation          = Quaternion.Euler(aEulerAngles);
            gameObject.transform.rotation = Quaternion.RotateTowards(gameObject.transform.rotation, aRotation, aFloat);
        }
    }

    ///////////////////////////////////////////////////////////////////////
    private void SetTurnInit()
    {
        Vector3 aVector3 = gameObject.transform.eulerAngles;
        // Adds 90 degrees and wraps the result, so 270 becomes 360 and then 0.
        aVector3.y += 90;
        aVector3.y %= 360;

        // Assigning through the missing key adds it, which makes MyActions non-empty and marks the
        // turn as pending.
        MyActions[ACTION_TURNCLOCKWISE].AsFloat = aVector3.y;
    }

    ///////////////////////////////////////////////////////////////////////
    private void SetForgeInit()
    {
        float aX = 0;
        float aZ = 0;
        // Each check matches only a yaw at a right angle, which the snap before choosing provides;
        // yaw 0 steps +z, 90 steps +x, 180 steps -z and 270 steps -x. If none match, the target
        // equals the current position, and SetForgeGo ends the move on its first run.
        if(Mathf.Approximately(gameObject.transform.eulerAngles.y, 0)) {
            aZ += 0.1f;
        }
        if(Mathf.Approximately(gameObject.transform.eulerAngles.y, 90)) {
            aX += 0.1f;
        }
        if(Mathf.Approximately(gameObject.transform.eulerAngles.y, 180)) {
            aZ += -0.1f;
        }
        if(Mathf.Approximately(gameObject.transform.eulerAngles.y, 270)) {
            aX += -0.1f;
        }

        Vector3 aVector3;
        aVector3   = gameObject.transform.localPosition;
        aVector3.x += aX;
        aVector3.z += aZ;

        // The target is written as JSON text with the invariant culture, so a dot stays the
        // decimal separator when it is parsed back. For example, at x -0.35 facing 90, the stored
        // x is -0.25.
        MyActions[ACTION_FORGE] = JSON.Parse("{" + 
                                             "x:" + aVector3.x.ToString(System.Globalization.CultureInfo.InvariantCulture) + 
                                             ",z:" + aVector3.z.ToString(System.Globalization.CultureInfo.InvariantCulture) + 
                                             "}") as JSONClass;
    }

    ///////////////////////////////////////////////////////////////////////
    private void SetForgeGo()
    {
        Vector3 aVector3 = gameObject.transform.localPosition;
        aVector3.x = MyActions[ACTION_FORGE]["x"].AsFloat;
        aVector3.z = MyActions[ACTION_FORGE]["z"].AsFloat;

        float aDistance = Mathf.Abs(Vector3.Distance(gameObject.transform.localPosition, aVector3));
        // Moves at most 0.1 units per second, so a 0.1 step takes about one second of frames.
        float aSpeedRatio = Time.deltaTime * 0.1f;
        
        aVector3 = gameObject.transform.localPosition;
        // Within 0.01 units the step is finished; MyActions is emptied, and the next snap corrects
        // whatever small gap is left.
        if(aDistance <= DELAY_SECONDS) {
            MyActions = JSON.Parse("{}") as JSONClass;
        } else {
            aVector3.x = MyActions[ACTION_FORGE]["x"].AsFloat;
            aVector3.z = MyActions[ACTION_FORGE]["z"].AsFloat;

            gameObject.transform.localPosition = Vector3.MoveTowards(gameObject.transform.localPosition, aVector3, aSpeedRatio);
        }
    }
    ///////////////////////////////////////////////////////////////////////
    private Vector3 GetFixPoint(Vector3 aVector3)
    {
        // Maps x and z to the centre of the 0.1-wide cell that holds them. For example, 0.12
        // becomes 1.2, then ceiling 2, then 20, then 15, then 0.15; and -0.12 becomes -1.2, then
        // ceiling -1, then -10, then -15, then -0.15. The results are clamped to between -0.35 and
        // 0.35, and y is left unchanged.
        Vector3 fVector3 = aVector3;

        fVector3.x *= 10;
        fVector3.x = Mathf.CeilToInt(fVector3.x);
        fVector3.x *= 10;
        fVector3.x -= 5;
        fVector3.x /= 100;

        fVector3.z *= 10;
        fVector3.z = Mathf.CeilToInt(fVector3.z);
        fVector3.z *= 10;
        fVector3.z -= 5;
        fVector3.z /= 100;

        fVector3.x = Mathf.Min(fVector3.x, 0.35f);
        fVector3.x = Mathf.Max(fVector3.x, -0.35f);
        fVector3.z = Mathf.Min(fVector3.z, 0.35f);
        fVector3.z = Mathf.Max(fVector3.z, -0.35f);

        return fVector3;
    }
    ///////////////////////////////////////////////////////////////////////
    private Vector3 GetFixAngle(Vector3 aVector3)
    {
        // Replaces yaw with whichever of 0, 90, 180 or 270 has the smallest DeltaAngle, so
        // wrap-around counts: 350 is 10 from 0 and becomes 0. On a tie the earlier angle wins,
        // because the comparison is strict.
        Vector3 fVector3 = aVector3;

        int    xIndex = -1;
        float  xValue = -1f;
        float[] aArray  = new float[] { 0, 90, 180, 270 };
        for(int i = 0; i < aArray.Length; i++) {
            if(xIndex == -1) {
                xIndex = i;
                xValue = Mathf.Abs(Mathf.DeltaAngle(fVector3.y, aArray[i]));
            } else if(Mathf.Abs(Mathf.DeltaAngle(fVector3.y, aArray[i])) < xValue) {
                xIndex = i;
                xValue = Mathf.Abs(Mathf.DeltaAngle(fVector3.y, aArray[i]));
            }
        }
        if(xIndex >= 0) {
            fVector3.y = aArray[xIndex];
        }

        return fVector3;
    }

    ///////////////////////////////////////////////////////////////////////
    public float GetDistanceFromTarget()
    {
        // Looks up the object named target on each call and compares local positions, so the
        // result depends on both objects' parents.
        float aFloat = Vector3.Distance(gameObject.transform.localPosition, GameObject.Find("target").transform.localPosition);

        return aFloat;
    }
}
