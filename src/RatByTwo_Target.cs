/*
 * A collectible for the RatByTwo module that reuses the camera class's lifecycle without its timer
 * or status text. A reset shrinks it to half size and gives it a trigger BoxCollider. When an
 * object named like the player clone enters, it removes its collider, adds a point through the
 * main camera's SetScoreAdd and destroys itself.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using ES3Types;

using UnityEngine.UI;
using SimpleJSON;

public class RatByTwo_Target : RatByTwo_MainCamera 
{
    private void Start()
    {
        SetStart();
    }

    private void Update()
    {
        SetUpdate();
    }

    /// <summary>
    /// Does not call the base reset, so no orientation change or coroutine restart happens for the
    /// target.
    /// </summary>
    protected override void SetReset()
    {
        SetItems();
    }

    protected override void SetItems()
    {
        SetGameObjects();

        if(gameObject != null)
        {
            GameObject aGo;
            Vector3 aScale;

            aGo = gameObject;

            aScale = Vector3.one;
            // Half size on every axis, e.g. a unit cube becomes 0.5 wide.
            aScale *= 0.5f;

            aGo.transform.localScale = aScale;

            if(aGo.GetComponent <BoxCollider>() == null)
            { 
                aGo.AddComponent <BoxCollider>(); 
            }

            // As a trigger it reports overlap to OnTriggerEnter instead of blocking the player.
            aGo.GetComponent <BoxCollider>().isTrigger = true;
        }
    }

    protected override void SetGameObjects()
    {
        if(MyMainCamera == null) 
        { 
            MyMainCamera = GameObject.Find (string.Format("{0} {1}", 
                GetModuleName(), "Main Camera")); 
        }
    }

    protected override void SetControlHandle()
    {
    }

    protected override string GetGameStatus()
    {
        string aStatus = string.Empty;
        return (aStatus);
    }

    protected override void SetUpdate()
    {
        if(MyMainCamera == null)
        { 
            return; 
        }

        if(MyMainCamera.GetComponent <RatByTwo_MainCamera>().GetGameState().Equals (GAMESTATE_PLAYING))
        {
        }
    }

    /// <summary>
    /// Yields once and ends, so the target runs no timer.
    /// </summary>
    protected override IEnumerator SetTimerStart()
    {
        yield return null;
    }


    void OnTriggerEnter (Collider aCollider)
    {
        // Only objects whose names begin with the module name and " Player(Clone)" count, i.e.
        // instantiated players.
        if(aCollider.gameObject.name.StartsWith (GetModuleName() + " Player(Clone)"))
        {
            Destroy (gameObject.GetComponent <BoxCollider>());
            MyMainCamera.GetComponent <RatByTwo_MainCamera>().SetScoreAdd ();
            Destroy (gameObject);
        }
    }
}
