/*
 * Sets up the player model that the main camera raycasts against and drives its walk animation.
 * SetItems shrinks and lifts the model, makes it a kinematic body without gravity, and swaps any
 * sphere collider for a solid capsule. Each frame, SetUpdate reads the game state from the
 * module's Main Camera and copies MyWalk into the Animator's "aWalk" flag. The camera's
 * SetSeekStart sets MyWalk around each download.
 */
using UnityEngine;

using System.Collections;


public class Hermit_Player : Hermit_MainCamera
{
    /// <summary>
    /// Forced to false whenever the game is not playing, but only when an Animator is attached.
    /// </summary>
    public bool MyWalk { get; set; }


    void Start()
    {
        SetStart();
    }


    // Called Once per Frame
    void Update()
    {
        SetUpdate();
    }


    protected override void SetReset()
    {
        SetItems();
    }


    protected override void SetItems()
    {
        SetGameObjects();


        MyWalk = false;


        if (this.gameObject != null)
        {
            GameObject iObject;
            Vector3 iPos;


            float iDelta;


            iObject = this.gameObject;


            iDelta = 0.25f;


            // Scale and lift both use 0.25. With no scaled parent, the capsule below is therefore
            // 1.25 units tall with a 0.75 radius in world space.
            iObject.transform.localScale = Vector3.one * iDelta;


            iPos = iObject.transform.position;
            iPos.y += iDelta;
            iObject.transform.position = iPos;


            if (this.gameObject.GetComponent<Rigidbody>() == null)
            {
                this.gameObject.AddComponent<Rigidbody>();
            }
            // Kinematic, so physics neither drops nor pushes the body while the camera's SetUpdate
            // sets its position directly.
            this.gameObject.GetComponent<Rigidbody>().useGravity = false;
            this.gameObject.GetComponent<Rigidbody>().isKinematic = true;


            if (this.gameObject.GetComponent<SphereCollider>() != null)
            {
                Destroy(this.gameObject.GetComponent<SphereCollider>());
            }
            if (this.gameObject.GetComponent<CapsuleCollider>() == null)
            {
                this.gameObject.AddComponent<CapsuleCollider>();
            }
            this.gameObject.GetComponent<CapsuleCollider>().isTrigger = false;
            this.gameObject.GetComponent<CapsuleCollider>().height = 5;
            this.gameObject.GetComponent<CapsuleCollider>().radius = 3;
            this.gameObject.GetComponent<CapsuleCollider>().center = new Vector3(0, 1, 0);
        }
    }
    protected override void SetGameObjects()
    {
        if (MyMainCamera == null)
        {
            MyMainCamera = GameObject.Find(string.Format("{0} {1}",GetModuleName(), "Main Camera"));
        }
    }


    protected override void SetControlHandle()
    {
    }
    protected override string GetGameStatus()
    {
        string Rdata = string.Empty;


        return (Rdata);
    }


    /// <summary>
    /// Does not call the base update, so none of the camera's game logic runs on the player. It
    /// does nothing until the camera is found.
    /// </summary>
    protected override void SetUpdate()
    {
        if (MyMainCamera == null)
        {
            return;
        }


        Animator iAnimator;
        if (MyMainCamera.GetComponent<Hermit_MainCamera>().GetGameState().Equals(GAMESTATE_PLAYING) == true)
        {
            iAnimator = this.gameObject.GetComponent<Animator>();
            if (iAnimator != null)
            {
                iAnimator.SetBool("aWalk", MyWalk);
            }
        }
        else
        {
            iAnimator = this.gameObject.GetComponent<Animator>();
            if (iAnimator != null)
            {
                MyWalk = false;


                iAnimator.SetBool("aWalk", MyWalk);
            }
        }
    }


    protected override IEnumerator SetTimerStart()
    {
        yield return null;
    }
}
