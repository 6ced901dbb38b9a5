/*
 * Acts as the board's goal marker: once the player piece touches it, it scores and opens the boss
 * scene with a location chosen from the colour of the destination cell. SetItems halves its scale
 * and adds a trigger box collider. The work happens in OnTriggerEnter, through the main camera's
 * BoardReality_MainCamera component. The location is passed through the static
 * BoardRealityBoss_MainCamera.MyLocation, which that scene reads when it resets.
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

public class BoardReality_Target : BoardReality_MainCamera {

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
        if (gameObject != null) {
            Vector3 sizeBase = Vector3.one;
            sizeBase *= 0.5f; 
            gameObject.transform.localScale = sizeBase;

            if (gameObject.GetComponent<BoxCollider>() == null) { gameObject.AddComponent<BoxCollider>(); }
            gameObject.GetComponent<BoxCollider>().isTrigger = true;
        }
    }

	protected override void SetGameObjects() {
		if (MyMainCamera == null) { MyMainCamera = GameObject.Find(string.Format("{0} {1}", GetModuleName(), "Main Camera")); }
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
        }
	}

	protected override IEnumerator SetTimerStart() {
		yield return null;
	}

	private void OnTriggerEnter (Collider aCollider) {
        // Matches only instantiated player pieces, named with the module prefix and
        // "Player(Clone)", and acts only while MyDieNum on the camera is zero.
        if (aCollider.gameObject.name.StartsWith(GetModuleName() + " Player(Clone)")) {
            if (MyMainCamera.GetComponent<BoardReality_MainCamera>().MyDieNum == 0) {
                // Removing the collider first stops further trigger events from this target before
                // the scene changes.
                Destroy(gameObject.GetComponent<BoxCollider>());
                MyMainCamera.GetComponent<BoardReality_MainCamera>().SetScoreAdd();
                GameObject aCell;
                GameObject aGridClone = MyMainCamera.GetComponent<BoardReality_MainCamera>().GetGridCurrent();
                if (aGridClone != null) {
                    // The cell is the one at the grid's MyGoToIndex, the player's current
                    // destination.
                    aCell = aGridClone.GetComponent<BoardReality_Grid>().MyCells[aGridClone.GetComponent<BoardReality_Grid>().MyGoToIndex];
                    // Each check compares the Quad's material colour exactly against one of the
                    // cell's colour constants; if none matches the location stays "none", and a
                    // later match overrides an earlier one.
                    string aLocation = BoardRealityBoss_MainCamera.LOCATION_NONE;
                    if (aCell.transform.Find("Quad").GetComponent<Renderer>().material.color.Equals(aCell.GetComponent<BoardReality_Cell>().COLOR_NONE)) { aLocation = BoardRealityBoss_MainCamera.LOCATION_NONE; }
                    if (aCell.transform.Find("Quad").GetComponent<Renderer>().material.color.Equals(aCell.GetComponent<BoardReality_Cell>().COLOR_AUSTRALIA)) { aLocation = BoardRealityBoss_MainCamera.LOCATION_AUSTRALIA; }
                    if (aCell.transform.Find("Quad").GetComponent<Renderer>().material.color.Equals(aCell.GetComponent<BoardReality_Cell>().COLOR_ASIA)) { aLocation = BoardRealityBoss_MainCamera.LOCATION_ASIA; }
                    if (aCell.transform.Find("Quad").GetComponent<Renderer>().material.color.Equals(aCell.GetComponent<BoardReality_Cell>().COLOR_EUROPE)) { aLocation = BoardRealityBoss_MainCamera.LOCATION_EUROPE; }
                    if (aCell.transform.Find("Quad").GetComponent<Renderer>().material.color.Equals(aCell.GetComponent<BoardReality_Cell>().COLOR_AFRICA)) { aLocation = BoardRealityBoss_MainCamera.LOCATION_AFRICA; }

                    JSONArray aGameList = GameMenu_MainCamera.GetGameList();
                    BoardRealityBoss_MainCamera.MyLocation = aLocation;
                    // The boss scene name comes from the menu's game list, at the boss game item's
                    // index.
                    string aNewScene = aGameList[GetGameItemIndex(GAMEITEM_BOARDREALITYBOSS)][FIELDKEY_GAMEITEM][FIELDKEY_GAMESCENENAME].Value;
                    SceneManager.LoadScene(aNewScene);
                }
                // The target is destroyed whether or not a grid was found.
                Destroy(gameObject);
            }
        }
	}

}
