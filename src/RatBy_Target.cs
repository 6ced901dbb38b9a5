using System;
using System.Collections;
using UnityEngine;
using SimpleJSON;
using FullSerializer;

public class RatBy_Target : RatBy_MainCamera {

    #region MonoBehaviour

    // Use this for initialization
    private void Start() {
        SetStart();
    } // End Start:

    // Update is called once per frame
    private void Update() {
        SetUpdate();
    } // End Update:

    protected override void SetReset() {
        SetItems();
    } // End SetReset:
    
    protected override void SetItems() {
        SetGameObjects();

        // MyBackground ------------------------------
        if (MyBackground != null) {
            // Let's make sure the target is aligned with the right side.
            Vector3 i_MyTarget = MyBackground.transform.position;
            // Spawn on the background's right edge, its centre plus half its width. Example:
            // centre x 0 and width 20 give x 10.
            i_MyTarget.x += (MyBackground.GetComponent<SpriteRenderer>().bounds.size.x * 0.5f);
            this.gameObject.transform.position = i_MyTarget;
        } // End if:
        // MyBackground ------------------------------
    } // End SetItems:

    protected override void SetGameObjects() {
        if (MyMainCamera == null) {
            // Uses the same "<module> Main Camera" naming as the player; without a match SetUpdate
            // does nothing.
            MyMainCamera = GameObject.Find(string.Format("{0} {1}", GetModuleName(), "Main Camera"));
        } // End if:
        if (MyBackground == null) {
            MyBackground = GameObject.Find(string.Format("{0} {1}", GetModuleName(), "Background"));
        } // End if:
    } // End SetGameObjects:

    protected override void SetControlHandle() {

    } // End SetControlHandle:
    
    protected override string GetGameStatus() {
        string i_gameStatus = string.Empty;
        return i_gameStatus;
    } // End GetGameStatus:

    protected override void SetUpdate() {

        // Can't do anything without this condition.
        if (MyMainCamera == null) {
            return;
        } // End if:
     
        if (MyMainCamera.GetComponent<RatBy_MainCamera>().GetGameState().Equals(GAMESTATE_PLAYING)) {
            Animator i_animator = this.gameObject.GetComponent<Animator>();
            if (i_animator != null) {
                // The trigger is set on every frame while playing, not only once.
                i_animator.SetTrigger("TriggerFly");
                if (Animator.StringToHash("Base Layer.ratby_bat_fly") == i_animator.GetCurrentAnimatorStateInfo(0).fullPathHash) {
                } // End if:
            } // End if:
            
            // Let's make sure the target is aligned to the Background bounds.
            if (MyBackground != null) {
                // Since we're here, we are reaching off stage so move the target out of the game.
                Vector3 i_goTo = Vector3.zero;
                i_goTo = MyBackground.transform.position;
                i_goTo.x += (MyBackground.GetComponent<SpriteRenderer>().bounds.size.x * -0.5f);
                // Once the target reaches the left edge it is removed; the return stops this frame
                // from moving an object already marked for destruction.
                if (this.gameObject.transform.position.x <= i_goTo.x) {
                    // Let's destroy this.
                    UnityEngine.Object.Destroy(this.gameObject);
                    return;
                } // End if:

                // Let's move across the screen based on time.
                float i_step = Time.deltaTime*1f;
                    // Aim 0.1 left of the current position and step deltaTime toward it, about 1
                    // unit per second but never more than 0.1 per frame. Example: at 60 frames per
                    // second each step is about 0.0167.
                    i_goTo = this.gameObject.transform.position;
                    i_goTo.x += -0.1f;
                    this.gameObject.transform.position = Vector3.MoveTowards(this.gameObject.transform.position, i_goTo, i_step);
            } // End if:
        } // End if:
    } // End SetUpdate:

    protected override IEnumerator SetTimerStart() {
        // Do nothing for now.

        // End of SetTimerStart:
        yield return null;
    } // End SetTimerStart:

    #endregion

    #region Collider2D

    private void OnTriggerEnter(Collider aCollider) {

    } // End OnTriggerEnter:
    
    #endregion
} // End RatBy_Target:
