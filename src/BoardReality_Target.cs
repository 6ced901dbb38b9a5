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
            GameObject obj_sp = gameObject;
            Vector3 sizeBase = Vector3.one;
            sizeBase *= 0.5f; 
            obj_sp.transform.localScale = sizeBase;

            if (obj_sp.GetComponent<BoxCollider>() == null) { obj_sp.AddComponent<BoxCollider>(); }
            obj_sp.GetComponent<BoxCollider>().isTrigger = true;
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
        if (aCollider.gameObject.name.StartsWith(GetModuleName() + " Player(Clone)")) {
            if (MyMainCamera.GetComponent<BoardReality_MainCamera>().MyDieNum == 0) {
                Destroy(gameObject.GetComponent<BoxCollider>());
                MyMainCamera.GetComponent<BoardReality_MainCamera>().SetScoreAdd();
                GameObject obj_sp;
                GameObject aGridClone = MyMainCamera.GetComponent<BoardReality_MainCamera>().GetGridCurrent();
                if (aGridClone != null) {
                    obj_sp = aGridClone.GetComponent<BoardReality_Grid>().MyCells[aGridClone.GetComponent<BoardReality_Grid>().MyGoToIndex];
                    string myColorKey = "none";
                    if (obj_sp.transform.Find("Quad").GetComponent<Renderer>().material.color.Equals(obj_sp.GetComponent<BoardReality_Cell>().COLOR_NONE)) { myColorKey = "none"; }
                    if (obj_sp.transform.Find("Quad").GetComponent<Renderer>().material.color.Equals(obj_sp.GetComponent<BoardReality_Cell>().COLOR_AUSTRALIA)) { myColorKey = "australia"; }
                    if (obj_sp.transform.Find("Quad").GetComponent<Renderer>().material.color.Equals(obj_sp.GetComponent<BoardReality_Cell>().COLOR_ASIA)) { myColorKey = "asia"; }
                    if (obj_sp.transform.Find("Quad").GetComponent<Renderer>().material.color.Equals(obj_sp.GetComponent<BoardReality_Cell>().COLOR_EUROPE)) { myColorKey = "europe"; }
                    if (obj_sp.transform.Find("Quad").GetComponent<Renderer>().material.color.Equals(obj_sp.GetComponent<BoardReality_Cell>().COLOR_AFRICA)) { myColorKey = "africa"; }

                    JSONArray aGameList = GameMenu_MainCamera.GetGameList();
                    BoardRealityBoss_MainCamera.MyLocation = myColorKey;
                    string aNewScene = aGameList[GetGameItemIndex(GAMEITEM_BOARDREALITYBOSS)][FIELDKEY_GAMEITEM][FIELDKEY_GAMESCENENAME].Value;
                    SceneManager.LoadScene(aNewScene);
                }
                Destroy(gameObject);
            }
        }
	}

}
