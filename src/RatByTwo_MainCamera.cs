/*
 * Adapts the game template camera to the RatByTwo module. A reset forces landscape, restores items
 * and layers, colours the game message red and restarts the tap and timer coroutines. The first
 * Update in the playing state spawns one clone of the scene's grid template under the stage.
 * SetGridShift replaces that clone with a fresh one moved by MAX_SIDES along a compass direction.
 * The grid clone is always found by the template's name plus "(Clone)", the name Instantiate
 * gives, and Player and Target reach it through GetGridCurrent, SetGridDirectionSensor and
 * SetScoreAdd.
 */
using UnityEngine;
using System;
using System.Collections;
using ES3Types;

public class RatByTwo_MainCamera : GameTemplate_MainCamera 
{
    /// <summary>
    /// Both layer names must exist in the project's layer settings for NameToLayer to resolve them.
    /// </summary>
    public string MyStageLayerName = "UserLayer8Stage";
    public string MyUILayerName = "UI";

    protected GameObject MyGrid { get; set; }
    /// <summary>
    /// Set true on every SetItems so the next playing frame spawns the grid exactly once.
    /// </summary>
    private bool MyFirstGrid { get; set; }

    private void Start()
    {
        SetStart();
    }

    private void Update()
    {
        SetUpdate();
    }

    protected override string GetModuleName()
    {
        return (GAMEITEM_RATBYTWO);
    }

    protected override void SetReset()
    {
        Screen.orientation = ScreenOrientation.LandscapeLeft;

        SetItems();

        // Stopping first keeps repeated resets from leaving older tap or timer coroutines running
        // beside the new ones.
        StopAllCoroutines();
        StartCoroutine(SetTapStart());
        StartCoroutine(SetTimerStart());
    }

    protected override void SetGameObjects()
    {
        base.SetGameObjects();

        if(MyGrid == null)
        { 
            // Looked up once by name, e.g. the module name followed by " Grid", and kept for later
            // frames.
            MyGrid = GameObject.Find (GetModuleName () + " Grid"); 
        }
    }

    protected override void SetItems()
    {
        base.SetItems();

        MyFirstGrid = true;

        if(MyBackground != null)
        { 
            MyBackground.SetActive (false); 
        }

        if(MyStage != null)
        { 
            MyStage.layer = LayerMask.NameToLayer (MyStageLayerName); 
        }

        if(MyUI != null)
        { 
            MyUI.layer = LayerMask.NameToLayer (MyUILayerName); 
        }

        if(MyGameMessage != null)
        {
            MyGameMessage.GetComponent<GUIText>().color = Color.red;
        }
    }

    protected override void SetUpdate()
    {
        base.SetUpdate ();

        // Reaching SCORE_MAX ends the game whatever the timer shows.
        if(MyScore >= SCORE_MAX)
        { 
            MyGameState = GAMESTATE_ENDED; 
        }

        // Clearing the flag before spawning makes this run once per reset rather than every frame.
        if(MyGameState.Equals (GAMESTATE_PLAYING) && MyFirstGrid)
        {
            MyFirstGrid = false;

            SetGridSpawn ();
        }
    }

    protected override string GetGameStatus()
    {
        string aStatus = string.Empty;

        GameObject aCurrent = GetGridCurrent ();

        // The language preference is compared after trimming; if it matches none of the three, the
        // status is empty.
        if(GameMenuTwo_MainCamera.GetPrefLang ().Trim ().Equals ("english"))
        {
            aStatus += string.Format("{0}:{1} ", "Time", MyTimer);
            aStatus += string.Format("{0}:{1}\r\n", "Score", MyScore);

            if(aCurrent != null)
            {
                // Coordinates are truncated toward zero, e.g. x 2.7 shows 2 and -2.7 shows -2; the
                // second value is z because the grid lies on the X/Z plane.
                aStatus += string.Format("{0}:[{1},{2}]\r\n", "Position", 
                    (int) aCurrent.transform.position.x, 
                    (int) aCurrent.transform.position.z);
            }
        }

        if(GameMenuTwo_MainCamera.GetPrefLang ().Trim ().Equals ("chinese"))
        {
            aStatus += string.Format("{0}:{1} ", "時間", MyTimer);
            aStatus += string.Format("{0}:{1}\r\n", "得分", MyScore);

            if(aCurrent != null)
            {
                aStatus += string.Format("{0}:[{1},{2}]\r\n", "位置", 
                    (int) aCurrent.transform.position.x, 
                    (int) aCurrent.transform.position.z);
            }
        }

        if(GameMenuTwo_MainCamera.GetPrefLang ().Trim ().Equals ("spanish"))
        {
            aStatus += string.Format("{0}:{1} ", "Hora", MyTimer);
            aStatus += string.Format("{0}:{1}\r\n", "Puntuación", MyScore);

            if(aCurrent != null)
            {
                aStatus += string.Format("{0}:[{1},{2}]\r\n", "Posición", 
                    (int) aCurrent.transform.position.x, 
                    (int) aCurrent.transform.position.z);
            }
        }

        if(MyGameState.Trim ().Equals (GAMESTATE_ENDED))
        {
            if(GameMenuTwo_MainCamera.GetPrefLang ().Trim ().Equals ("english"))
            { 
                aStatus += string.Format("{0}\r\n", "Game Ended. Tap Again."); 
            }

            if(GameMenuTwo_MainCamera.GetPrefLang ().Trim ().Equals ("chinese"))
            { 
                aStatus += string.Format("{0}\r\n", "比賽結束了。再次點擊。"); 
            }

            if(GameMenuTwo_MainCamera.GetPrefLang ().Trim ().Equals ("spanish"))
            { 
                aStatus += string.Format("{0}\r\n", "Juego terminó. Toque de nuevo."); 
            }
        }

        if(MyGameState.Trim ().Equals (GAMESTATE_READY))
        { 
            if(GameMenuTwo_MainCamera.GetPrefLang ().Trim ().Equals ("english"))
            { 
                aStatus += string.Format("{0}\r\n", "Tap to Start."); 
            }

            if(GameMenuTwo_MainCamera.GetPrefLang ().Trim ().Equals ("chinese"))
            { 
                aStatus += string.Format("{0}\r\n", "點擊開始。"); 
            }

            if(GameMenuTwo_MainCamera.GetPrefLang ().Trim ().Equals ("spanish"))
            { 
                aStatus += string.Format("{0}\r\n", "Toque a Inicio."); 
            }
        }

        return(aStatus);
    }

    private void SetGridSpawn()
    {
        if(MyGrid == null) { return; }
        if(MyStage == null) { return; }

        GameObject aGrid;

        // Any object whose name starts with the clone name blocks a second spawn.
        ArrayList aTargets = MiniArcadeThree_MainCamera.GetGameObjectsByPrefix (MyGrid.name + "(Clone)");
        if(aTargets.Count > 0) { return; }

        aGrid = Instantiate (MyGrid, MyGrid.transform.position, MyGrid.transform.rotation) as GameObject;
        aGrid.transform.SetParent (MyStage.transform);

        Vector3 aPosition = Vector3.zero;
        // The clone sits at the stage's local origin, overriding the template position passed to
        // Instantiate.
        aGrid.transform.localPosition = aPosition;

        if(aGrid.GetComponent<RatByTwo_Grid>() == null)
        { 
            aGrid.AddComponent <RatByTwo_Grid>(); 
        }
    }

    public GameObject GetMyStage()
    {
        return (MyStage);
    }

    public GameObject GetMyUI()
    {
        return (MyUI);
    }

    public void SetGridShift(string aDirection)
    {
        GameObject aGrid;
        Vector3 aPosition;
        // With scale 1 each shift is the floor of MAX_SIDES, e.g. a MAX_SIDES of 5 moves the grid
        // 5 units.
        float aScale = 1.0f;

        if(MyGrid == null)
        { 
            return; 
        }

        aGrid = GameObject.Find (MyGrid.name + "(Clone)");
        if(aGrid == null)
        { 
            return; 
        }

        // The position is read before the old clone is destroyed, since the new clone is placed
        // there.
        aPosition = aGrid.transform.position;

        // A direction string matching none of the four constants leaves the position unchanged, so
        // the grid is respawned in place.
        if(aDirection.Equals (string.Format("{0}", RatByTwo_Grid.DIRECTION_EAST)))
        { 
            aPosition.x += Mathf.FloorToInt (RatByTwo_Grid.MAX_SIDES * aScale); 
        }

        if(aDirection.Equals (string.Format("{0}", RatByTwo_Grid.DIRECTION_WEST)))
        { 
            aPosition.x -= Mathf.FloorToInt (RatByTwo_Grid.MAX_SIDES * aScale); 
        }

        if(aDirection.Equals (string.Format("{0}", RatByTwo_Grid.DIRECTION_NORTH)))
        { 
            aPosition.z += Mathf.FloorToInt (RatByTwo_Grid.MAX_SIDES * aScale); 
        }

        if(aDirection.Equals (string.Format("{0}", RatByTwo_Grid.DIRECTION_SOUTH)))
        { 
            aPosition.z -= Mathf.FloorToInt (RatByTwo_Grid.MAX_SIDES * aScale); 
        }

        // SetGridSpawn returns early while a clone is found, so the old one is removed first.
        MiniArcadeThree_MainCamera.DestroyByPrefix (MyGrid.name + "(Clone)");
        SetGridSpawn ();

        aGrid = GameObject.Find (MyGrid.name + "(Clone)");
        // Module-prefixed children are switched off while the new clone is moved to the saved
        // position and switched back on afterwards.
        foreach (Transform aTransform in aGrid.transform)
        { 
            if(aTransform.gameObject.name.StartsWith (GetModuleName() + " "))
            { 
                aTransform.gameObject.SetActive (false); 
            }
        }

        if(aGrid != null)
        { 
            aGrid.transform.position = aPosition; 
        }

        foreach (Transform aTransform in aGrid.transform)
        { 
            if(aTransform.gameObject.name.StartsWith (GetModuleName() + " "))
            { 
                aTransform.gameObject.SetActive (true); 
            }
        }
    }

    /// <summary>
    /// Forwards the flag to the current grid clone; does nothing while no template or clone is
    /// found.
    /// </summary>
    public void SetGridDirectionSensor(bool aFlag)
    {
        if(MyGrid == null)
        { 
            return; 
        }

        GameObject aGrid = GameObject.Find (MyGrid.name + "(Clone)");
        if(aGrid == null)
        { 
            return; 
        }

        aGrid.GetComponent <RatByTwo_Grid>().SetDirectionSensor (aFlag);
    }

    /// <summary>
    /// Returns null when no clone exists, which callers such as GetGameStatus check.
    /// </summary>
    public GameObject GetGridCurrent()
    {
        GameObject aGrid = GameObject.Find (MyGrid.name + "(Clone)");
        return (aGrid);
    }
}
