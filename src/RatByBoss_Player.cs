using System;
using UnityEngine;
using SimpleJSON;
using FullSerializer;

/// <summary>
/// Rat player for the boss round. It sits on the bottom edge of the background and is clamped
/// inside it while playing.
/// </summary>
public class RatByBoss_Player : RatBy_Player {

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

    protected override void SetGameObjects() {
        base.SetGameObjects();
    } // End SetGameObjects:

    protected override string GetGameStatus() {
        string i_gameStatus = string.Empty;
        return i_gameStatus;
    } // End GetGameStatus:

    protected override void SetItems() {
        SetGameObjects();

        // We need to make sure the character shows up in the scene the way way wanted it to.
        Vector3 i_position = Vector3.zero;
        GameObject i_go;

        // MyPlayer ------------------------------
        if (this.gameObject != null) {

            // We don't need to make the character smaller because are seeing it front on.

            // Make sure we don't need to render shadows.
            Renderer[] i_character = this.gameObject.GetComponentsInChildren<Renderer>();
            foreach (Renderer i_child in i_character) {
                // Shadows are turned off on every renderer under the player.
                i_child.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            } // End foreach:
        } // End if:
        // MyPlayer ------------------------------
        
        // MyBackground ------------------------------
        if (MyBackground != null) {
            i_go = MyBackground;
            // Let's make sure the player is aligned with the bottom side.
            i_position = i_go.transform.position;
            // Places the player on the background's bottom edge, 5 lower in z. Example: centre y 0
            // and height 6 give y -3.
            i_position.y += (i_go.GetComponent<SpriteRenderer>().bounds.size.y * -0.5f);
            i_position.z = i_go.transform.position.z - 5;
            
            // Move to the fudged position.
            this.gameObject.transform.position = i_position;
        } // End if:
        // MyBackground ------------------------------
        

    } // End SetItems:

    protected override void SetUpdate() {

        // Can't do anything without this condition.
        if (MyMainCamera == null) {
            return;
        } // End if:
        
        // The main camera must carry RatByBoss_MainCamera, or this line throws.
        if (MyMainCamera.GetComponent<RatByBoss_MainCamera>().GetGameState().Equals(GAMESTATE_PLAYING)) {

            Animator i_animator = this.gameObject.GetComponent<Animator>();
            if (i_animator != null) {
                // The walk trigger is set on every frame while playing.
                i_animator.SetTrigger("TriggerWalk");
                if (Animator.StringToHash("Base Layer.ratby_rat_walk") == i_animator.GetCurrentAnimatorStateInfo(0).fullPathHash) {
                } // End if:
            } // End if:
            
            // Let's make sure the player is aligned to the Background bounds.
            if (MyBackground != null) {
                Vector3 i_goTo = this.gameObject.transform.position;

                // Make sure we stay within the Background.
                i_goTo.x = Mathf.Clamp(i_goTo.x, MyBackground.transform.position.x + (MyBackground.GetComponent<Renderer>().bounds.size.x * -0.5f), MyBackground.transform.position.x + (MyBackground.GetComponent<Renderer>().bounds.size.x * 0.5f));
                i_goTo.y = Mathf.Clamp(i_goTo.y, MyBackground.transform.position.y + (MyBackground.GetComponent<Renderer>().bounds.size.y * -0.5f), MyBackground.transform.position.y + (MyBackground.GetComponent<Renderer>().bounds.size.y * 0.5f));
                this.gameObject.transform.position = i_goTo;
                // Let's make sure the player is aligned to the Background bounds.
            } // End if:
        } // End if:
    } // End SetUpdate:

    #endregion
} // End RatByBoss_Player:
