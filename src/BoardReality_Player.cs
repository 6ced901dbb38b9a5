/*
 * Moves the board's player piece toward the cell that the current grid clone marks as its
 * destination, while the main camera's game state is playing. SetReset only runs SetItems, which
 * shrinks and lifts the piece. SetItems also gives it a kinematic rigidbody and a tall trigger
 * capsule so trigger contacts register as it slides. Each frame SetUpdate looks up the grid clone
 * by name, steps toward its GoTo object and drives the Animator's walk flag.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using SimpleJSON;
using System;
using System.Xml.Schema;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.Analytics;

public class BoardReality_Player : BoardReality_MainCamera {

	public bool MyWalk { get; set; }

	private void Start () {
		SetStart();
	}
	
	private void Update () {
		SetUpdate();
	}

    protected override void SetReset() {
        SetItems();
    }

    protected override void SetItems() {
        SetGameObjects();
        MyWalk = false;
        if (gameObject != null) {
            // Scale is 0.25 on each axis and the piece is lifted by the same 0.25, so it stands
            // above the board.
            float sizeRatio = 0.25f;
            var sizeBase = Vector3.one * sizeRatio;
            gameObject.transform.localScale = sizeBase;
            var posBase = gameObject.transform.position;
            posBase.y += sizeRatio;
            gameObject.transform.position = posBase;

            // A kinematic body without gravity is moved only by the transform changes in
            // SetUpdate, yet still receives trigger callbacks.
            if (gameObject.GetComponent<Rigidbody>() == null) { gameObject.AddComponent<Rigidbody>(); }
            gameObject.GetComponent<Rigidbody>().useGravity = false;
            gameObject.GetComponent<Rigidbody>().isKinematic = true;


            // Any sphere collider is replaced by a trigger capsule 5 units tall.
            if (gameObject.GetComponent<SphereCollider>() != null){Destroy(gameObject.GetComponent<SphereCollider>());}

            if (gameObject.GetComponent<CapsuleCollider>() == null) { gameObject.AddComponent<CapsuleCollider>(); }
            gameObject.GetComponent<CapsuleCollider>().isTrigger = true;
            gameObject.GetComponent<CapsuleCollider>().height = 5f;
        }
    }

	protected override void SetGameObjects() {
		// Lookups go by name with the module name as prefix, such as "<module> Main Camera", and
		// run only while the field is still null.
		if (MyMainCamera == null) { MyMainCamera = GameObject.Find(string.Format("{0} {1}", GetModuleName(), "Main Camera")); }
		if (MyGrid == null) { MyGrid = GameObject.Find(string.Format("{0} {1}", GetModuleName(), "Grid")); }
	}

	protected override void SetControlHandle() {

	}

    protected override string GetGameStatus() {
        string retVal = string.Empty;
        return retVal;
    }

	protected override void SetUpdate() {
		if (MyMainCamera == null){return;}

        if (MyMainCamera.GetComponent<BoardReality_MainCamera>().GetGameState().Equals(GAMESTATE_PLAYING)){
            // The clone is found by the Grid object's name plus "(Clone)", the suffix Unity gives
            // instantiated copies.
            if (GameObject.Find(MyGrid.name + "(Clone)") != null) {
                GameObject aGridClone = GameObject.Find(MyGrid.name + "(Clone)");
                if (aGridClone.GetComponent<BoardReality_Grid>() == null) { return; }
                GameObject aGoTo = aGridClone.GetComponent<BoardReality_Grid>().GetMyGoTo();
                if (aGoTo == null) { return; }
                // About 10 units per second; at 60 frames per second each step is about 0.167.
                float moveSpeed = Time.deltaTime * 10f;
                var posGoto = aGoTo.transform.position;
                // The target keeps the player's own height, so the movement and LookAt stay level.
                posGoto.y = gameObject.transform.position.y;
                gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, posGoto, moveSpeed);
                gameObject.transform.LookAt(posGoto);


                Animator anim = gameObject.GetComponent<Animator>();
                if (anim != null) {
                    MyWalk = true;
                    // MoveTowards returns exactly the target once it is within one step, so this
                    // exact comparison ends the walk animation on arrival.
                    if (posGoto.Equals(gameObject.transform.position)) { MyWalk = false; }
                    anim.SetBool("aWalk", MyWalk);
                }
            }
        } else {
            // Outside play the walk flag is forced off so the piece stands idle.
            Animator anim = gameObject.GetComponent<Animator>();
            if (anim != null) {
                MyWalk = false;
                anim.SetBool("aWalk", MyWalk);
            }
        }
	}

	protected override IEnumerator SetTimerStart() {
		yield return null;
	}

	private void OnTriggerEnter (Collider aCollider) {
        if (aCollider.gameObject.transform.parent != null) {
            string name = aCollider.gameObject.transform.parent.gameObject.name;
            name = name.Trim();
            if (name.StartsWith(string.Format("{0} {1} {2}", GetModuleName(), "Cell", string.Empty))) {
            }
        }
	}

    private void OnTriggerExit(Collider aCollider) {
        if (aCollider.gameObject.transform.parent != null) {
            string name = aCollider.gameObject.transform.parent.gameObject.name;
            name = name.Trim();
            if (name.StartsWith(string.Format("{0} {1} {2}", GetModuleName(), "Cell", string.Empty))) {
            }
        }
    }

}
