/*
 * Moves the maze mouse over a grid in 0.1-unit steps and right-angle turns. A coroutine polls
 * every DELAY_SECONDS while the main camera reports the playing state. When no action is pending,
 * it snaps the pose to the grid, then turns if the sensor child reports a touch; otherwise it asks
 * the brain for an action. If the brain's answer is neither action, a random pick is made,
 * weighted one turn to two forward moves. The pending action lives in MyActions: "turn" holds a
 * target yaw and "forge" holds target x and z. The matching Go method advances toward that target
 * on each tick and clears MyActions on arrival, which brings the loop back to the decision step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class MachineMouseMaze_Player : MachineMouseMaze_MainCamera {
  /// <summary>
  /// These names serve both as MyActions keys and as the brain's input and output values, so
  /// renaming one breaks the comparisons in SetTimerStart.
  /// </summary>
  public const string ACTION_FORGE = "forge";
  public const string ACTION_TURNCLOCKWISE = "turn";
    
  /// <summary>
  /// Serves as both the polling interval and the arrival tolerance in SetForgeGo.
  /// </summary>
  private const float DELAY_SECONDS = 0.01f;
    
  public bool MyWalk { get; set; }
  private SimpleJSON.JSONClass MyActions { get; set; }
  
  private GameObject MyBrain { get; set; }

  // Use this for initialization
  void Start() {
    SetStart();
  }
    
  // Update is called once per frame
  void Update() {
    SetUpdate();
  }
  
  protected override void SetReset() {
      SetItems();
    
      StopAllCoroutines();
      StartCoroutine(SetTimerStart());
  }
    
  /// <summary>
  /// SetGameObjects runs first so that MyMainCamera and MyGrid are available. The brain is
  /// destroyed and rebuilt on every reset, so its state never carries over. It must be named
  /// "brain" because the main camera finds it by that name.
  /// </summary>
  protected override void SetItems() {
    SetGameObjects();
    
    MyActions = SimpleJSON.JSON.Parse("{}") as SimpleJSON.JSONClass;
    MyWalk = false;
    
    Destroy(MyBrain);
    MyBrain = new GameObject();
    MyBrain.AddComponent<MachineMouseMaze_PlayerBrain>();
    MyBrain.transform.parent = this.gameObject.transform;
    MyBrain.transform.localPosition = Vector3.zero;
    MyBrain.name = "brain";
    MyBrain.GetComponent<MachineMouseMaze_PlayerBrain>().MyPlayer = this.gameObject;
  
    if (this.gameObject != null) {
        GameObject go;
        Vector3 v3Temp;
        // Scales the mouse to 0.2 and raises it by the same amount.
        float ratioScale = 0.2f;
        go = this.gameObject;
        v3Temp = Vector3.one * ratioScale;
        go.transform.localScale = v3Temp;

        v3Temp = go.transform.position;
        v3Temp.y += ratioScale;
        go.transform.position = v3Temp;
        
        // Unity raises trigger events only when a rigidbody is present. Making it kinematic with
        // no gravity leaves all movement to the transform changes made here.
        if (this.gameObject.GetComponent<Rigidbody>() == null) {
            this.gameObject.AddComponent<Rigidbody>();
        }
        this.gameObject.GetComponent<Rigidbody>().useGravity = false;
        this.gameObject.GetComponent<Rigidbody>().isKinematic = true;
        
        if (this.gameObject.GetComponent<SphereCollider>() != null) {
            Destroy(this.gameObject.GetComponent<SphereCollider>());
        }
        if (this.gameObject.GetComponent<CapsuleCollider>() == null) {
            this.gameObject.AddComponent<CapsuleCollider>();
        }
        // These sizes are in local units before any parent scale. At the 0.2 scale they give a
        // height of 1 and a radius of 0.6.
        this.gameObject.GetComponent<CapsuleCollider>().isTrigger = true;
        this.gameObject.GetComponent<CapsuleCollider>().height = 5;
        this.gameObject.GetComponent<CapsuleCollider>().radius = 3;
        this.gameObject.GetComponent<CapsuleCollider>().center = new Vector3(0f, 1f, 0f);
    }
  }//protected override void SetItems() {
  
  /// <summary>
  /// Replaces the base lookup with only the camera and the grid.
  /// </summary>
  protected override void SetGameObjects() {
    if (MyMainCamera == null) {
        MyMainCamera = GameObject.Find(string.Format("{0} {1}", GetModuleName(), "Main Camera"));
    }
    if (MyGrid == null) {
        MyGrid = GameObject.Find(string.Format("{0} {1}", GetModuleName(), "Grid"));
    }
  }//protected override void SetGameObjects() {
    
  protected override void SetControlHandle() {
  }
  
  protected override string GetGameStatus() {
    string sStatus = string.Empty;
    
    return sStatus;
  }

  /// <summary>
  /// Sends the walk flag to the animator's "aWalk" bool while playing. In every other state it
  /// forces the flag to false.
  /// </summary>
  protected override void SetUpdate() {
      if (MyMainCamera == null) {
        return;
      }
      Animator oAnimator;
      
      if (MyMainCamera.GetComponent<MachineMouseMaze_MainCamera>().GetGameState().Equals(GAMESTATE_PLAYING)) {
          oAnimator = this.gameObject.GetComponent<Animator>();
          if (oAnimator != null) {
              oAnimator.SetBool("aWalk", MyWalk);
          }
      } else {
          oAnimator = this.gameObject.GetComponent<Animator>();
          if (oAnimator != null) {
              MyWalk = false;
              oAnimator.SetBool("aWalk", MyWalk);
          }
      }
  }//protected override void SetUpdate() {

  protected override IEnumerator SetTimerStart() {
    while (true) {
      yield return new WaitForSeconds(DELAY_SECONDS);
      
      if (!MyMainCamera.GetComponent<MachineMouseMaze_MainCamera>().GetGameState().Equals(GAMESTATE_PLAYING)) {
          continue;
      }
      
      // An empty MyActions serializes as "{}", which means no action is pending and a new one must
      // be chosen.
      if (MyActions.ToString().Equals("{}")) {
          yield return new WaitForSeconds(DELAY_SECONDS);

            // Snapping to the nearest right angle and the nearest cell center keeps the
            // exact-angle checks in SetForgeInit working.
            this.gameObject.transform.rotation = Quaternion.Euler(GetFixAngle(this.gameObject.transform.eulerAngles));
            this.gameObject.transform.localPosition = GetFixPoint(this.gameObject.transform.localPosition);
            
            if (this.gameObject.transform.Find(GetModuleName() + " " + "Player Sensor") != null) {
                GameObject goSensor = this.gameObject.transform.Find(GetModuleName() + " " + "Player Sensor").gameObject;
              
                if (goSensor.GetComponent<MachineMouseMaze_PlayerSensor>().GetTouch()) {
                    SetTurnInit();
                    continue;
                }
            }
            
            if (UnityEngine.Random.Range(0, 2) >= 0) {
                string sOutput = MyBrain.GetComponent<MachineMouseMaze_PlayerBrain>().GetOutput();
      
                sOutput = sOutput.Trim();
                if (sOutput.Equals(ACTION_FORGE)) {
                    SetForgeInit();
                    continue;
                }
                if (sOutput.Equals(ACTION_TURNCLOCKWISE)) {
                    SetTurnInit();
                    continue;
                }
            }
            
            string[] sStrings = {
                ACTION_TURNCLOCKWISE,
                ACTION_FORGE,
                ACTION_FORGE,
            };
            // The integer Range has an exclusive upper bound, so iTemp is 0, 1 or 2. Only 0 turns,
            // which makes forward moves twice as likely as turns.
            int iTemp = UnityEngine.Random.Range(0, sStrings.Length) % sStrings.Length;
            if (iTemp == 0) {
                    SetTurnInit();
                    continue;
            }
            if (iTemp != 0) {
                SetForgeInit();
                continue;
            }
        }//if (MyActions.ToString().Equals("{}")) {
      
      if (MyActions[ACTION_TURNCLOCKWISE] != null) {
          SetTurnGo();
          continue;
      }
      if (MyActions[ACTION_FORGE] != null) {
          SetForgeGo();
          continue;
      }
    }//while (true) {
  }
  
  /// <summary>
  /// Drops the score to the minimum before the grid check, so the score resets even without a grid.
  /// The start cell is local (-0.35, 1, -0.35), facing a yaw of 0.
  /// </summary>
  public void SetPositionInit() {
      MyMainCamera.GetComponent<MachineMouseMaze_MainCamera>().SetScoreDeduct();
    
      GameObject goGrid = MyGrid;
      if (goGrid == null) {
        return;
      }
      
      this.gameObject.transform.SetParent(goGrid.transform);

      Vector3 v3Temp = Vector3.zero;
      v3Temp.x = -0.35f;
      v3Temp.y = 1f;
      v3Temp.z = -0.35f;
      this.gameObject.transform.localPosition = v3Temp;
      
      v3Temp = Vector3.zero;
      this.gameObject.transform.rotation = Quaternion.identity;
  }
    
  /// <summary>
  /// Touching any object whose name starts with "target" sets the score to the maximum.
  /// </summary>
  void OnTriggerEnter(Collider aCollider) {
      string sNameKey = aCollider.gameObject.name;
      sNameKey = sNameKey.Trim();

      if (sNameKey.StartsWith(string.Format("{0}", "target"))) {
          MyMainCamera.GetComponent<MachineMouseMaze_MainCamera>().SetScoreAdd();
      }
  }
  
  /// <summary>
  /// Rotates toward the stored yaw at 100 degrees per second of frame time. For example, a
  /// deltaTime of 0.02 gives 2 degrees per call. Within 1 degree of the target, it snaps to a right
  /// angle and clears the action.
  /// </summary>
  private void SetTurnGo() {
      Vector3 v3Euler;
      float fSpeedRatio = Time.deltaTime * 100f;
      
      Quaternion qTurn = this.gameObject.transform.rotation;
      v3Euler = qTurn.eulerAngles;
      if (Mathf.Abs(v3Euler.y - MyActions[ACTION_TURNCLOCKWISE].AsFloat) <= 1f) {
          this.gameObject.transform.rotation = Quaternion.Euler(GetFixAngle(this.gameObject.transform.eulerAngles));
          MyActions = SimpleJSON.JSON.Parse("{}") as SimpleJSON.JSONClass;
      } else {
            v3Euler.y = MyActions[ACTION_TURNCLOCKWISE].AsFloat;
            qTurn = Quaternion.Euler(v3Euler);
            this.gameObject.transform.rotation = Quaternion.RotateTowards(this.gameObject.transform.rotation, qTurn, fSpeedRatio);
      }
  }

  /// <summary>
  /// The target yaw is the current yaw plus 90, wrapped. For example, 270 gives 360, which becomes
  /// 0.
  /// </summary>
  private void SetTurnInit() {
      MyBrain.GetComponent<MachineMouseMaze_PlayerBrain>().SetInput(ACTION_TURNCLOCKWISE);
      
      Vector3 v3Temp = this.gameObject.transform.eulerAngles;
      v3Temp.y += 90;
      v3Temp.y = v3Temp.y % 360;
      MyActions[ACTION_TURNCLOCKWISE].AsFloat = v3Temp.y;
  }
  
  /// <summary>
  /// The step is 0.1 along the facing direction: yaw 0 moves +z, 90 moves +x, 180 moves -z and 270
  /// moves -x. Any other yaw gives no step, and the move finishes at once. The invariant culture
  /// keeps a period as the decimal separator in the JSON text.
  /// </summary>
  private void SetForgeInit() {
      MyBrain.GetComponent<MachineMouseMaze_PlayerBrain>().SetInput(ACTION_FORGE);
      
      float fX = 0;
      float fZ = 0;
      if (Mathf.Approximately(this.gameObject.transform.eulerAngles.y, 0)) {
          fZ += 0.1f;
      }
      if (Mathf.Approximately(this.gameObject.transform.eulerAngles.y, 90)) {
          fX += 0.1f;
      }
      if (Mathf.Approximately(this.gameObject.transform.eulerAngles.y, 180)) {
          fZ += -0.1f;
      }
      if (Mathf.Approximately(this.gameObject.transform.eulerAngles.y, 270)) {
          fX += -0.1f;
      }
      
      Vector3 v3Temp = this.gameObject.transform.localPosition;
      v3Temp.x += fX;
      v3Temp.z += fZ;
      MyActions[ACTION_FORGE] = SimpleJSON.JSON.Parse(
          string.Concat(
            "{",
            "x:",
            v3Temp.x.ToString(System.Globalization.CultureInfo.InvariantCulture),
            ",",
            "z:",
            v3Temp.z.ToString(System.Globalization.CultureInfo.InvariantCulture),
            "}"
            )
            ) as SimpleJSON.JSONClass;
  }
  
  /// <summary>
  /// Moves at 0.1 units per second and finishes within 0.01 of the target. For example, one 0.1
  /// step takes about 0.9 seconds before the tolerance is met.
  /// </summary>
  private void SetForgeGo() {
    Vector3 v3Temp = this.gameObject.transform.localPosition;
    v3Temp.x = MyActions[ACTION_FORGE]["x"].AsFloat;
    v3Temp.z = MyActions[ACTION_FORGE]["z"].AsFloat;

    float fDistance = Mathf.Abs(Vector3.Distance(this.gameObject.transform.localPosition, v3Temp));
    float fSpeedRatio;
    fSpeedRatio = Time.deltaTime * 0.1f;

    v3Temp = this.gameObject.transform.localPosition;
    if (fDistance <= DELAY_SECONDS) {
        MyActions = SimpleJSON.JSON.Parse("{}") as SimpleJSON.JSONClass;
    } else {
        v3Temp.x = MyActions[ACTION_FORGE]["x"].AsFloat;
        v3Temp.z = MyActions[ACTION_FORGE]["z"].AsFloat;
        this.gameObject.transform.localPosition = Vector3.MoveTowards(
          this.gameObject.transform.localPosition,
          v3Temp,
          (fSpeedRatio)
        );
    }
  }

    /// <summary>
    /// Snaps x and z to cell centers at odd multiples of 0.05, clamped to ±0.35. For example, 0.12
    /// becomes 1.2, ceils to 2, then 20, 15 and finally 0.15. A value of -0.35 gives -3.5, ceils to
    /// -3, then -30, -35 and -0.35. The y value is left unchanged.
    /// </summary>
    private Vector3 GetFixPoint(Vector3 aVector3) {
        Vector3 v3 = aVector3;
        v3.x = v3.x * 10;
        v3.x = Mathf.CeilToInt(v3.x);
        v3.x = v3.x * 10;
        v3.x = v3.x - 5;
        v3.x = v3.x / 100;
        v3.z = v3.z * 10;
        v3.z = Mathf.CeilToInt(v3.z);
        v3.z = v3.z * 10;
        v3.z = v3.z - 5;
        v3.z = v3.z / 100;
        
        v3.x = Mathf.Min(0.35f, v3.x);
        v3.x = Mathf.Max(-0.35f, v3.x);
        v3.z = Mathf.Min(0.35f, v3.z);
        v3.z = Mathf.Max(-0.35f, v3.z);
        return v3;
    }
    
    /// <summary>
    /// Picks the nearest of 0, 90, 180 and 270 using DeltaAngle, so 350 maps to 0. On a tie, the
    /// earlier angle is kept.
    /// </summary>
    private Vector3 GetFixAngle(Vector3 aVector3) {
        Vector3 v3;
        int iIndex;
        float fTemp;
        
        float[] fAngleCurrent = {
            0,
            90,
            180,
            270,
        };
        
        v3 = aVector3;
        iIndex = -1;
        fTemp = -1;
        for (int iCount = 0; iCount < fAngleCurrent.Length; iCount++) {
            if (iIndex == -1) {
                iIndex = iCount;
                fTemp = Mathf.Abs(Mathf.DeltaAngle(v3.y, fAngleCurrent[iCount]));
                continue;
            }
            if (Mathf.Abs(Mathf.DeltaAngle(v3.y, fAngleCurrent[iCount])) < fTemp) {
                iIndex = iCount;
                fTemp = Mathf.Abs(Mathf.DeltaAngle(v3.y, fAngleCurrent[iCount]));
                continue;
            }
        }
        
        if (iIndex >= 0) {
            v3.y = fAngleCurrent[iIndex];
        }
        
        return v3;
    }

  /// <summary>
  /// Finds the object named "target" in the scene and measures from the mouse using the local
  /// positions of both objects.
  /// </summary>
  public float GetDistanceFromTarget() {
      float fTemp = Vector3.Distance(this.gameObject.transform.localPosition, GameObject.Find("target").transform.localPosition);
      return fTemp;
  }
  
  public string GetModuleNamePlayer() {
    string sTemp = GetModuleName();
    return sTemp;
  }
}
