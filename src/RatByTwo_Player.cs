/*
 * Drives the RatByTwo player character. It reuses the camera class's lifecycle but overrides
 * reset, setup and update, so it only finds the main camera and grid template and configures its
 * own body. Each playing frame it moves toward the current grid's go-to object at one unit per
 * second, faces it, and sets the "aWalk" animator flag. Its trigger callbacks count overlapped
 * cell colliders to switch the grid's direction sensor. Entering a departure cell snaps the player
 * to that cell and asks the grid to shift in the direction named after the prefix.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using ES3Types;

using UnityEngine.UI;
using SimpleJSON;

public class RatByTwo_Player : RatByTwo_MainCamera 
{
    private bool MyWalk { get; set; }
    /// <summary>
    /// Number of cell triggers currently overlapped: raised on enter, lowered on exit, and the
    /// sensor stays on while it is above zero.
    /// </summary>
    private int MyCellsUnder { get; set; }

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
    /// player.
    /// </summary>
    protected override void SetReset()
    {
        SetItems();
    }

    protected override void SetItems()
    {
        SetGameObjects();

        MyWalk = false;

        if(gameObject != null)
        {
            GameObject aGo;
            Vector3 aScale;
            Vector3 aPosition;
            float aFactor = 0.25f;

            aGo = gameObject;

            // Scale and lift share the factor, e.g. a player at y 0 ends at y 0.25 with a
            // quarter-size body.
            aScale = Vector3.one * aFactor;
            aGo.transform.localScale = aScale;

            aPosition = aGo.transform.position;
            aPosition.y += aFactor;
            aGo.transform.position = aPosition;

            if(gameObject.GetComponent <Rigidbody>() == null)
            { 
                gameObject.AddComponent <Rigidbody>(); 
            }

            // A kinematic body without gravity moves only through its transform, while still
            // letting Unity raise the trigger callbacks below.
            gameObject.GetComponent <Rigidbody>().useGravity = false;
            gameObject.GetComponent <Rigidbody>().isKinematic = true;

            // The sphere is removed so the capsule is the body's collider.
            if(gameObject.GetComponent <SphereCollider>() != null)
            { 
                Destroy (gameObject.GetComponent <SphereCollider>()); 
            }

            if(gameObject.GetComponent <CapsuleCollider>() == null)
            { 
                gameObject.AddComponent <CapsuleCollider>(); 
            }

            gameObject.GetComponent <CapsuleCollider>().isTrigger = true;
            // The height is in local units, so with the 0.25 scale the capsule spans 1.25 world
            // units.
            gameObject.GetComponent <CapsuleCollider>().height = 5.0f;
        }
    }

    protected override void SetGameObjects()
    {
        if(MyMainCamera == null) 
        { 
            MyMainCamera = GameObject.Find (string.Format("{0} {1}", 
                GetModuleName(), "Main Camera")); 
        }

        if(MyGrid == null)
        { 
            MyGrid = GameObject.Find (string.Format("{0} {1}", 
                GetModuleName(), "Grid")); 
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
            // Movement needs both a grid clone carrying RatByTwo_Grid and a go-to object;
            // otherwise the frame is skipped.
            if(GameObject.Find (MyGrid.name + "(Clone)") != null)
            {
                GameObject aGrid = GameObject.Find (MyGrid.name + "(Clone)");
                if(aGrid.GetComponent <RatByTwo_Grid>() == null)
                { 
                    return; 
                }

                GameObject aGoTo = aGrid.GetComponent <RatByTwo_Grid>().GetMyGoTo();

                if(aGoTo == null)
                { 
                    return; 
                }

                // One unit per second, e.g. about 0.0167 units per frame at 60 fps.
                float aSpeed = (Time.deltaTime * 1.0f);

                Vector3 aPosition = aGoTo.transform.position;
                // Keeping the player's own height limits motion to the ground plane and keeps
                // LookAt from tilting.
                aPosition.y = gameObject.transform.position.y;
                gameObject.transform.position = Vector3.MoveTowards (
                    gameObject.transform.position,
                    aPosition,
                    aSpeed);

                gameObject.transform.LookAt (aPosition);

                Animator aCharacter = gameObject.GetComponent <Animator>();
                if(aCharacter != null)
                {
                    MyWalk = true;
                    // MoveTowards returns the target itself once within one step, so this exact
                    // comparison turns true on arrival.
                    if(aPosition.Equals (gameObject.transform.position))
                    { 
                        MyWalk = false; 
                    }
                    aCharacter.SetBool ("aWalk", MyWalk);
                }
            }
        }
        else
        {
            // Outside play the walk animation is always switched off.
            Animator aCharacter = gameObject.GetComponent <Animator>();
            if(aCharacter != null)
            {
                MyWalk = false;
                aCharacter.SetBool ("aWalk", MyWalk);
            }
        }
    }

    /// <summary>
    /// Yields once and ends, so the player runs no timer.
    /// </summary>
    protected override IEnumerator SetTimerStart()
    {
        yield return null;
    }

    void OnTriggerEnter (Collider aCollider)
    {
        if(aCollider.gameObject.transform.parent != null)
        {
            string aItem = aCollider.gameObject.transform.parent.gameObject.name;
            aItem = aItem.Trim ();

            // The prefix is the module name, "Cell" and a trailing space, matched against the
            // trimmed name of the collider's parent.
            if(aItem.StartsWith (string.Format("{0} {1} {2}", GetModuleName(), "Cell", string.Empty)))
            {
                MyCellsUnder++;
                MyMainCamera.GetComponent <RatByTwo_MainCamera>().SetGridDirectionSensor (true);
            }

            // Whatever follows the departure prefix in the parent's name is passed to SetShift as
            // the direction.
            if(aItem.StartsWith (string.Format("{0} {1} {2}", GetModuleName(), RatByTwo_Grid.PREFIX_CELLDEPART, string.Empty)))
            {
                Vector3 aPosition = aCollider.gameObject.transform.parent.gameObject.transform.position;
                aPosition.y = gameObject.transform.position.y;
                // The player is snapped onto the departure cell at its own height before the grid
                // shifts.
                gameObject.transform.position = aPosition;

                MyMainCamera.GetComponent <RatByTwo_MainCamera>().GetGridCurrent ().GetComponent <RatByTwo_Grid>().SetShift (
                    aItem.Replace (string.Format("{0} {1} {2}", GetModuleName(), RatByTwo_Grid.PREFIX_CELLDEPART, string.Empty), string.Empty));
            }
        }
    }

    void OnTriggerExit (Collider aCollider)
    {
        if(aCollider.gameObject.transform.parent != null)
        {
            string aItem = aCollider.gameObject.transform.parent.gameObject.name;
            aItem = aItem.Trim ();

            if(aItem.StartsWith (string.Format("{0} {1} {2}", GetModuleName(), "Cell", string.Empty)))
            {
                // Pre-decrement, e.g. leaving one of two overlapped cells gives 1 and keeps the
                // sensor on; leaving the last gives 0 and turns it off.
                MyMainCamera.GetComponent <RatByTwo_MainCamera>().SetGridDirectionSensor (--MyCellsUnder > 0);
            }
        }
    }
}
