/*
 * Runs the mouse-maze scene from the main camera. On reset it forces landscape, finds the grid,
 * restart button and player by names built from the module name, and starts the tap coroutine.
 * Each frame it marks the player as walking while the game is playing. It also builds a localized
 * status text from the player's distance to the target and the brain's output status. Scoring has
 * two values only: SetScoreAdd jumps to the maximum when a target is reached, and SetScoreDeduct
 * drops to the minimum whenever the player is placed back at the start.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;

public class MachineMouseMaze_MainCamera : GameTemplate_MainCamera {
    /// <summary>
    /// Joined with the module name to form the button's object name. The same name is used to
    /// create the clone, find it and decide its label and anchors, so all of these stay consistent
    /// only if they share this constant.
    /// </summary>
    private const string SUFFIX_BUTTON = "Button Current"; 

    protected override string GetModuleName() {
        string sTemp = GAMEITEM_MACHINEMOUSEMAZE;
        return sTemp;
    }

    private GameObject MyButton { get; set; }
    protected GameObject MyGrid { get; set; }
    protected GameObject MyPlayer { get; set; }

    // Use this for initialization
    void Start() {
      SetStart();
    }
    
    // Update is called once per frame
    void Update() {
      SetUpdate();
    }

    /// <summary>
    /// SetItems runs before any coroutine starts. StopAllCoroutines keeps repeated resets from
    /// stacking extra tap or timer loops.
    /// </summary>
    protected override void SetReset() {
        Screen.orientation = ScreenOrientation.LandscapeLeft;
      
        SetItems();
      
        StopAllCoroutines();
        StartCoroutine(SetTapStart());
        StartCoroutine(SetTimerStart());
    }

    /// <summary>
    /// Each lookup is guarded by a null check, so a reference is searched for once and then kept.
    /// The button clone is created before the Find, so the Find returns the fresh clone.
    /// </summary>
    protected override void SetGameObjects() {
        base.SetGameObjects();
      
        if (MyGrid == null) {
            MyGrid = GameObject.Find(string.Format("{0} {1}", GetModuleName(), "Grid"));
            SetGrid();
        }
        if (MyButton == null) {
            SetButtonCurrent();
            MyButton = GameObject.Find(string.Format("{0} {1}", GetModuleName(), SUFFIX_BUTTON));
        
        }
        if (MyPlayer == null) {
            MyPlayer = GameObject.Find(string.Format("{0} {1}", GetModuleName(), "Player"));
        }
    }

    /// <summary>
    /// The message is black here only until the first SetUpdate, which sets it to white every
    /// frame.
    /// </summary>
    protected override void SetItems() {
        base.SetItems();
      
        if (MyBackground != null) {
          MyBackground.SetActive(false);
        }
        if (MyGameMessage != null) {
          MyGameMessage.GetComponent<GUIText>().color = Color.black;
        }
    }

    protected override void SetUpdate() {
        base.SetUpdate();

        if (MyGameMessage != null) {
          MyGameMessage.GetComponent<GUIText>().color = Color.white;
        }
      
        // MachineMouseMaze_Player.SetUpdate passes this flag to the animator and forces it false
        // outside the playing state.
        if (MyGameState.Equals(GAMESTATE_PLAYING)) {
            MyPlayer.GetComponent<MachineMouseMaze_Player>().MyWalk = true;
        }
        if (MyScore >= GetScoreMax()) {
        }
    }

    /// <summary>
    /// Yields one frame and ends, so this module runs no countdown.
    /// </summary>
    protected override IEnumerator SetTimerStart() {
      yield return null;
    }

    /// <summary>
    /// Only the grid's direct children are checked, by trimmed, case-sensitive name prefix. Walls
    /// become triggers, so the kinematic player is never pushed back by them physically.
    /// </summary>
    void SetGrid() {
        GameObject oGrid = MyGrid;
        oGrid.GetComponent<MeshRenderer>().material.color = Color.green;
      
        foreach(Transform oTransform in oGrid.transform) {
            if (oTransform.gameObject.name.Trim().StartsWith("wall")) {
                oTransform.gameObject.GetComponent<MeshRenderer>().material.color = Color.red;
                oTransform.gameObject.GetComponent<BoxCollider>().isTrigger = true;
            }
            if (oTransform.gameObject.name.Trim().StartsWith("target")) {
                oTransform.gameObject.GetComponent<MeshRenderer>().material.color = Color.yellow;
            }
        }
    }
  
    /// <summary>
    /// Clones the Canvas/Button template under MyUI. Earlier copies with the same name prefix are
    /// destroyed first, so repeated calls leave a single button.
    /// </summary>
    protected void SetButtonCurrent() {
        if (MyUI == null) {
            return;
        }
        GameObject oCanvas;
        GameObject oCanvasOriginal = MyUI;
      
        string sTemp = string.Format("{0}/{1}", "Canvas", "Button");
        GameObject oButton = oCanvasOriginal.transform.Find(sTemp).gameObject;
      
        if (oButton == null) {
            return;
        }
      
        string[] sStrings = {
            string.Format("{0} {1}", this.GetModuleName(), SUFFIX_BUTTON),
        };
        foreach (string sName in sStrings) {
            MiniArcadeThree_MainCamera.DestroyByPrefix(sName);
            oCanvas = GameObject.Instantiate(oButton);
            oCanvas.name = sName;
          
            oCanvas.transform.SetParent(oCanvasOriginal.transform.Find(sTemp).parent);
          
            Vector3 v3Temp;
            v3Temp = Vector3.zero;
            oCanvas.GetComponent<RectTransform>().anchoredPosition3D = v3Temp;
            // The button is square, with a side of 10% of the smaller screen dimension. For
            // example, 1920x1080 gives 192x108, so 108x108, with a font size of 54.
            Vector2 v2Temp = new Vector2(
                Screen.width,
                Screen.height
            );
            v2Temp *= 0.1f;
            v2Temp = new Vector2(
                Mathf.Min(v2Temp.x, v2Temp.y),
                Mathf.Min(v2Temp.x, v2Temp.y)
            );
            oCanvas.GetComponent<RectTransform>().sizeDelta = v2Temp;
          
            oCanvas.transform.Find("Text").gameObject.GetComponent<Text>().fontSize = (int)(v2Temp.y * 0.5f);
            if (sName.Trim().Equals(string.Format("{0} {1}", GetModuleName(), SUFFIX_BUTTON))) {
                oCanvas.transform.Find("Text").gameObject.GetComponent<Text>().text = "M";
            }
            oCanvas.transform.Find("Text").gameObject.GetComponent<Text>().text = "↺";
            oCanvas.transform.Find("Text").gameObject.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
          
            MyFont = Resources.Load("BradBunR", typeof(Font)) as Font;
            oCanvas.transform.Find("Text").gameObject.GetComponent<Text>().font = MyFont;
          
            // The name always matches here, so both anchors become (0.5, 0.5). With a zero
            // anchored position, this centers the button on the canvas.
            v2Temp = oCanvas.GetComponent<RectTransform>().anchorMax;
            if (sName.Trim().Equals(string.Format("{0} {1}", GetModuleName(), SUFFIX_BUTTON))) {
                v2Temp = Vector2.one * 0.5f;
            }
            oCanvas.GetComponent<RectTransform>().anchorMax = v2Temp;
            oCanvas.GetComponent<RectTransform>().anchorMin = v2Temp;
            // The click reports the clone's name. Any non-null name resets the player in
            // SetButtonClick.
            oCanvas.GetComponent<Button>().onClick.AddListener(() => {
                SetButtonClick(oCanvas.name);
            });
            oCanvas.SetActive(true);
        }
    }
  
    /// <summary>
    /// Runs the base handling first, then ignores null names. SetPositionInit also resets the score
    /// to the minimum.
    /// </summary>
    protected override void SetButtonClick(string aName) {
        base.SetButtonClick(aName);
      
        if (aName == null) return;
      
        if (MyPlayer != null) {
            MyPlayer.GetComponent<MachineMouseMaze_Player>().SetPositionInit();
        }
    }

    public override void SetScoreAdd() {
        MyScore = GetScoreMax();
    }
    
    public override void SetScoreDeduct() {
        MyScore = SCORE_MIN;
    }
    
    public int GetScore() {
        int _MyScore = MyScore;
        return _MyScore;
    }

    /// <summary>
    /// On a Fire1 press in the ready state, play starts and the player is placed at the start cell.
    /// While playing, every 2D collider under the pointer sets the score to the maximum. The method
    /// returns after any press, whatever the state.
    /// </summary>
    protected override void SetControlHandle() {
    
        if (Input.GetButtonDown("Fire1")) {
            if (Event.current.type.Equals(EventType.MouseDown)) {
                if (MyGameState.Trim().Equals(GAMESTATE_READY)) {
                    MyGameState = GAMESTATE_PLAYING;
                
                    if (MyPlayer != null) {
                        MyPlayer.GetComponent<MachineMouseMaze_Player>().SetPositionInit();
                    }
                } else if (MyGameState.Trim().Equals(GAMESTATE_PLAYING)) {
                    if (Event.current.type.Equals(EventType.MouseDown)) {
                        Vector3 v3Temp = MyMainCamera.GetComponent<Camera>().ScreenToWorldPoint (Input.mousePosition);
                        // A zero direction makes this a point test at the clicked world position,
                        // not a ray along a path.
                        RaycastHit2D[] hits = Physics2D.RaycastAll (v3Temp, Vector3.zero, Mathf.Infinity);
                        foreach (RaycastHit2D hit in hits) {
                            if (hit.collider == null) continue;
                            
                            SetScoreAdd();
                        }
                    }
                } else if (MyGameState.Trim().Equals(GAMESTATE_ENDED)) {
                }
            }
            return;
        }
    }

    /// <summary>
    /// Lines are appended, each ending in \r\n. A language preference other than english, chinese
    /// or spanish contributes no text for that line.
    /// </summary>
    protected override string GetGameStatus() {
        string sStatus = string.Empty;
      
        if (MyGameState.Trim().Equals(GAMESTATE_READY)) {
          if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("english")) {
              sStatus += string.Format("{0}\r\n", "Tap to Start.");
          }
          if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("chinese")) {
              sStatus += string.Format("{0}\r\n", "點擊開始。");
          }
          if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("spanish")) {
              sStatus += string.Format("{0}\r\n", "Toque a Inicio.");
          }
        }
        if (MyGameState.Trim().Equals(GAMESTATE_PLAYING)) {
            string sTemp = string.Empty;
            sTemp = string.Format("{0}", 
                MyPlayer.GetComponent<MachineMouseMaze_Player>().GetDistanceFromTarget()
            );
            if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("english")) {
                sStatus += string.Format("{0}:{1}\r\n", "Distance from Scent", sTemp);
            }
            if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("chinese")) {
                sStatus += string.Format("{0}:{1}\r\n", "與香味的距離", sTemp);
            }
            if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("spanish")) {
                sStatus += string.Format("{0}:{1}\r\n", "distancia de olor", sTemp);
            }
            
            // Reads the status of the child object named "brain", which
            // MachineMouseMaze_Player.SetItems creates at each reset.
            SimpleJSON.JSONClass jsonOutputStatus = MyPlayer.transform.Find(
                string.Format("{0}", "brain")
            ).gameObject.GetComponent<MachineMouseMaze_PlayerBrain>().MyOutputStatus;
            string sShade = string.Empty;
            if (jsonOutputStatus.Count > 0) {
                  sShade = string.Format("#{0} B&W:{1} {2}% @{3}", 
                      jsonOutputStatus["counter"].Value,
                      jsonOutputStatus["shade"].Value,
                      jsonOutputStatus["chance"].Value,
                      jsonOutputStatus["action"].Value
                  );
                  sShade = string.Format("#{0} B/W:{1} {2}% @{3}", 
                      jsonOutputStatus["counter"].Value,
                      jsonOutputStatus["shade"].Value,
                      jsonOutputStatus["chance"].Value,
                      jsonOutputStatus["action"].Value
                  );
                  // Only this final form is shown. For example, counter 3, shade 0.4, chance 50
                  // and action forge give "#3 Hue:0.4 50% @forge". When the action is empty, the
                  // chance and action part is left out.
                  sShade = string.Empty;
                  if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("english")) {
                      sShade += string.Format("#{0} {1}:{2}", 
                          jsonOutputStatus["counter"].Value,
                          "Hue",
                          jsonOutputStatus["shade"].Value
                      );
                  }
                  if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("chinese")) {
                      sShade += string.Format("#{0} {1}:{2}", 
                          jsonOutputStatus["counter"].Value,
                          "色調",
                          jsonOutputStatus["shade"].Value
                      );
                  }
                  if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("spanish")) {
                      sShade += string.Format("#{0} {1}:{2}", 
                          jsonOutputStatus["counter"].Value,
                          "matiz",
                          jsonOutputStatus["shade"].Value
                      );
                  }
                  if (!jsonOutputStatus["action"].Value.Trim().Equals(string.Empty)) {
                    sShade += string.Format(" {0}% @{1}", 
                        jsonOutputStatus["chance"].Value,
                        jsonOutputStatus["action"].Value
                    );
                  }
            }
            
            // Appended even when the brain has no status yet, which leaves an empty line.
            sStatus += string.Format("{0}\r\n", sShade);
            
            // Reached only after a target trigger or a successful click sets the score to the
            // maximum.
            if (MyScore >= GetScoreMax()) {
                if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("english")) {
                    sStatus += string.Format("{0}\r\n", "Cheese !");
                }
                if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("chinese")) {
                    sStatus += string.Format("{0}\r\n", "芝士 !");
                }
                if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("spanish")) {
                    sStatus += string.Format("{0}\r\n", "el queso !");
                }
            }
        }
      
        return sStatus;
    }//protected override string GetGameStatus() {

}
