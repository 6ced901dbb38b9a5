using System;
using System.Collections;
using UnityEngine;
using FullSerializer;
using SimpleJSON;

public class RatByBoss_Projectile : RatBy_Collectible {

    #region Properties
    
    public Vector3 MyAim {get; set;}
    
    #endregion

    #region MonoBehaviour

    // Use this for initialization
    private void Start() {
        SetStart();
    } // End Start:

    // Update is called once per frame
    private void Update() {
        SetUpdate();
    } // End Update:

    protected override string GetModuleName() {
        string i_moduleName = GAMEITEM_RATBYBOSS;
        return i_moduleName;
    } // End GetModuleName:

    protected override void SetReset() {
        SetItems();

        // Make sure only one clock is running at a time.
        StopAllCoroutines();
        StartCoroutine(SetTimerStart());
    } // End SetReset:

    protected override void SetItems() {
        // Override to avoid unnecessary scaling.
        SetGameObjects();

        if (this.gameObject.GetComponent<Rigidbody>() == null) {
            this.gameObject.AddComponent<Rigidbody>();
        }
        if (this.gameObject.GetComponent<Rigidbody>() != null) {
            this.gameObject.GetComponent<Rigidbody>().isKinematic = false;
            this.gameObject.GetComponent<Rigidbody>().useGravity = true;
            Vector3 i_aim = MyAim;
            i_aim += this.gameObject.transform.forward*10;
            i_aim += this.gameObject.transform.up*10;
            float i_step = Time.fixedDeltaTime*100f;
            // The impulse is (aim + forward*10 + up*10) * fixedDeltaTime*100. Example:
            // fixedDeltaTime 0.02, aim (1,0,0), forward (0,0,1) and up (0,1,0) give (2,20,20). The
            // torque uses the vector before this scaling.
            this.gameObject.GetComponent<Rigidbody>().AddForceAtPosition(i_aim*i_step, this.gameObject.transform.position, ForceMode.Impulse);
            this.gameObject.GetComponent<Rigidbody>().AddTorque(i_aim);
        }
        if (this.gameObject.GetComponent<BoxCollider>() == null) {
            this.gameObject.AddComponent<BoxCollider>();
        }
        // It is a trigger so it passes through and reports contact through OnTriggerEnter.
        this.gameObject.GetComponent<BoxCollider>().isTrigger = true;        
    } // End SetItems:

    private void OnTriggerEnter(Collider aCollider) {
        // Can't do anything without this condition.
        if (MyTarget == null) {
            return;
        } // End if:
        
        // We have to check the Target if we get this back then let's score.
        if (aCollider.gameObject.transform.parent == null) {
            return;
        } // End if:
        // Only a collider whose parent is named exactly like the target clone scores, so the
        // target's colliders must sit on its children.
        if (aCollider.gameObject.transform.parent.gameObject.name.Equals(MyTarget.name+"(Clone)")) {
            
            if (MyMainCamera != null) {
                MyMainCamera.GetComponent<RatByBoss_MainCamera>().MyHits++;
            } // End if:
            
            // A hit also counts as an attempt and destroys the projectile. The camera then ends
            // the round on its next update.
            SetAttempted();            
        } // End if:
    } // End OnTriggerEnter:

    protected override void SetUpdate() {
        // Can't do anything without this condition.
        if (MyMainCamera == null) {
            return;
        } // End if:
        
        // Jusy take a regualr look at the start of the game. Reduce the power consumption on mobile.
        if (MyMainCamera.GetComponent<RatByBoss_MainCamera>().GetGameState().Equals(GAMESTATE_PLAYING)) {
            // The icon is loaded once per clone, when the material still has no texture.
            if (this.gameObject.GetComponent<Renderer>().material.mainTexture == null) {
                if (MyMainCamera.GetComponent<RatByBoss_MainCamera>().MyBossType != null) {
                    if (MyMainCamera.GetComponent<RatByBoss_MainCamera>().MyBossType.Equals(BOSSTYPE_BAT)) {
                        this.gameObject.GetComponent<Renderer>().material.mainTexture = Resources.Load("icon_loudspeaker", typeof(Texture2D)) as Texture;
                    } // End if:
                    // icon_prohibit
                    if (MyMainCamera.GetComponent<RatByBoss_MainCamera>().MyBossType.Equals(BOSSTYPE_NOBODY)) {
                        this.gameObject.GetComponent<Renderer>().material.mainTexture = Resources.Load("icon_prohibit", typeof(Texture2D)) as Texture;
                    } // End if:
                } // End if:
            } // End if:
        } // End if:
    } // End SetUpdate:

    protected override void SetGameObjects() {
        base.SetGameObjects();

        // The default object get cloned.
        if (MyTarget == null && MyMainCamera.GetComponent<RatByBoss_MainCamera>().MyBossType != null) {
            if (MyMainCamera.GetComponent<RatByBoss_MainCamera>().MyBossType.Equals(BOSSTYPE_BAT)) {
                MyTarget = GameObject.Find(GetModuleName()+" Bat").gameObject;
            } // End if:
            if (MyMainCamera.GetComponent<RatByBoss_MainCamera>().MyBossType.Equals(BOSSTYPE_NOBODY)) {
                MyTarget = GameObject.Find(GetModuleName()+" Nobody").gameObject;
            } // End if:
        } // End if:
    } // End SetGameObjects:

    protected override IEnumerator SetTimerStart() {

        // After two seconds without a hit, the shot counts as a missed attempt.
        yield return new WaitForSeconds(2f);

        // The time has ended. Shoot again.
        SetAttempted();

        // End of SetTimerStart:
        yield return null;
    } // End SetTimerStart:

    /// <summary>
    /// Destroying the clone is what lets the camera spawn the next projectile, since it only spawns
    /// when none exist.
    /// </summary>
    private void SetAttempted() {
        // Cann't decide the winner wihtout this condition.
        if (MyMainCamera != null) {
            MyMainCamera.GetComponent<RatByBoss_MainCamera>().MyAttempts++;
        } // End if:

        // Destroy the clone.
        Destroy(this.gameObject);
    } // End SetAttempted:

    #endregion
} // End RatByBoss_Projectile:
