using System;
using System.Collections;
using UnityEngine;
using SimpleJSON;
using FullSerializer;

public class RatBy_Player : RatBy_MainCamera {
    
    #region Properties
    
    private Vector3 MyGoTo { get; set; }
    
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

    protected override void SetReset() {
        SetItems();
    } // End SetReset:
    
    protected override void SetItems() {
        SetGameObjects();

        // We need to make sure the character shows up in the scene the way way wanted it to.
        Vector3 i_localScale = Vector3.zero;

        // MyPlayer ------------------------------
        if (this.gameObject != null) {
            // Make the 2D Player character smaller.
            i_localScale = this.gameObject.transform.localScale;
            // Halves the current scale, so every run of SetItems, including through SetReset,
            // halves it again and adds another 90 degree turn.
            i_localScale *= 0.5f;
            this.gameObject.transform.localScale = i_localScale;

            // Make sure we rotate the character perpendicular to the scene to show it off better.
            this.gameObject.transform.RotateAround(this.gameObject.transform.position, this.gameObject.transform.up, 90f);
        
            // Make sure there's a Rigidbody for Physics to move the character.
            if (this.gameObject.GetComponent<Rigidbody>() == null) {
                this.gameObject.AddComponent<Rigidbody>();
            } // End if:
            // Kinematic with no gravity, so the transform is moved directly and physics never
            // pushes the player.
            this.gameObject.GetComponent<Rigidbody>().isKinematic = true;
            this.gameObject.GetComponent<Rigidbody>().useGravity = false;
            // Make sure there's a Collider to carry the Rigidbody with Physics.
            if (this.gameObject.GetComponent<SphereCollider>() == null) {
                // Components are added only when missing, so repeated SetItems calls do not stack
                // duplicates.
                this.gameObject.AddComponent<SphereCollider>();
            } // End if:

            // Make sure we know we will test against these colliders for special behaviors.
            this.gameObject.GetComponent<SphereCollider>().isTrigger = true;
            
            // Make sure we don't need to render shadows.
            Renderer[] i_character = this.gameObject.GetComponentsInChildren<Renderer>();
            foreach (Renderer i_child in i_character) {
                i_child.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            } // End foreach:
           
            // MyPlayer ------------------------------
        } // End if:
        
        // MyBackground ------------------------------
        if (MyBackground != null) {
            // Let's make sure the player is aligned with the left side.
            i_localScale = MyBackground.transform.position;
            // Start a quarter of the background's width left of its centre, halfway to the left
            // edge. Example: centre x 0 and width 20 put the player at x -5.
            i_localScale.x += (MyBackground.GetComponent<SpriteRenderer>().bounds.size.x * -0.25f);
            
            // Move to the fudged position.
            this.gameObject.transform.position = i_localScale;
            // MyGoTo starts as the spawn point, so SetUpdate does not pull the player toward the
            // origin before the first tap.
            MyGoTo = i_localScale;
        } // End if:
        // MyBackground ------------------------------
    } // End SetItems:

    protected override void SetGameObjects() {
        if (MyMainCamera == null) {
            // Lookup depends on the scene naming "<module> Main Camera"; if nothing is found this
            // stays null and SetUpdate and SetControlHandle return early.
            MyMainCamera = GameObject.Find(string.Format("{0} {1}", GetModuleName(), "Main Camera"));
        } // End if:
        if (MyBackground == null) {
            MyBackground = GameObject.Find(string.Format("{0} {1}", GetModuleName(), "Background"));
        } // End if:
    } // End SetGameObjects:

    protected override void SetControlHandle() {

        // Can't do anything without this condition.
        if (MyMainCamera == null) {
            return;
        } // End if:

        // For Player, we tap to jump.
        if (Input.GetButtonDown("Fire1")) {

            if (Event.current.type.Equals(EventType.mouseDown)) {

                // The state is trimmed before comparing here, while SetUpdate compares it
                // untrimmed.
                if (MyMainCamera.GetComponent<RatBy_MainCamera>().GetGameState().Trim().Equals(GAMESTATE_PLAYING)) {

                    // For some reason a mouse project won't consistently register a 2D hit
                    // in the scene view because it can't use 0,0 as the viewport scale and is meant
                    // to use the distance of the camera against the 3D object in space relative to the camera.

                    // Cast a 2D Ray by using 3D projection and tracking the near clip plane position.
                    Vector3 i_goTo = MyMainCamera.GetComponent<Camera>().ScreenToWorldPoint(Input.mousePosition);

                    // Capture the position of the touch to use for moving to the right lane.
                    RaycastHit2D[] i_rayHits = Physics2D.RaycastAll(i_goTo, Vector3.zero, Mathf.Infinity);
                    // A zero direction returns every 2D collider under the tap point, so colliders
                    // in front of the background do not block it.
                    foreach (RaycastHit2D i_rayHit in i_rayHits) {
                        if (i_rayHit.collider == null) {
                            continue;
                        } // End if:
                        
                        // Keep going until we find the Background.
                        if (i_rayHit.collider.gameObject.name.StartsWith(string.Format("{0} {1}{2}", (string.Empty+GetModuleName()), "Background", string.Empty))) {
                            // Only y follows the tap; x and z keep the spawn lane, so a tap moves
                            // the player straight up or down.
                            MyGoTo = new Vector3(MyGoTo.x, i_goTo.y, MyGoTo.z);
                        } // End if:
                    } // End foreach:
                } // End if:
            } // End if:
        } // End if:
    } // End SetControlHandle:
    
    protected override string GetGameStatus() {
        string i_gameStatus = string.Empty;
        return i_gameStatus;
    } // End GetGameStatus:

    protected override void SetUpdate() {

        // Can't do anything without this setting.
        if (MyMainCamera == null) {
            return;
        } // End if:
        
        if (MyMainCamera.GetComponent<RatBy_MainCamera>().GetGameState().Equals(GAMESTATE_PLAYING)) {

            Animator i_animator = this.gameObject.GetComponent<Animator>();
            if (i_animator != null) {
                i_animator.SetTrigger("TriggerWalk");
                if (Animator.StringToHash("Base Layer.ratby_rat_walk") == i_animator.GetCurrentAnimatorStateInfo(0).fullPathHash) {
                } // End if:
            } // End if:

            // Let's make sure the player is aligned to the Background bounds.
            if (MyBackground != null) {
                // Let's move across the screen based on time.
                Vector3 i_goTo = Vector3.zero;
                float i_step = Time.deltaTime*10f;
                // Only y is compared because taps only ever change the y of MyGoTo.
                if (this.gameObject.transform.position.y != MyGoTo.y) {
                    // Moves at 10 units per second. Example: at 60 frames per second each step is
                    // about 0.167, and it never overshoots MyGoTo.
                    this.gameObject.transform.position = Vector3.MoveTowards(this.gameObject.transform.position, MyGoTo, i_step);
                } // End if:

                // Make sure we stay within the Background.
                i_goTo = this.gameObject.transform.position;
                // Keep the player inside the background rectangle, centre plus or minus half its
                // size. Example: centre x 0 and width 20 clamp x to [-10, 10].
                i_goTo.x = Mathf.Clamp(i_goTo.x, MyBackground.transform.position.x + (MyBackground.GetComponent<Renderer>().bounds.size.x * -0.5f), MyBackground.transform.position.x + (MyBackground.GetComponent<Renderer>().bounds.size.x * 0.5f));
                i_goTo.y = Mathf.Clamp(i_goTo.y, MyBackground.transform.position.y + (MyBackground.GetComponent<Renderer>().bounds.size.y * -0.5f), MyBackground.transform.position.y + (MyBackground.GetComponent<Renderer>().bounds.size.y * 0.5f));
                this.gameObject.transform.position = i_goTo;
                // Let's make sure the player is aligned to the Background bounds.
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
} // End RatBy_Player:
