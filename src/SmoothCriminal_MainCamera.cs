/*
 * Plays a dancer animation. While the game is in PLAYING, each frame sets the "aTrigger" parameter
 * on the Animator of the object found as "<module> Dancer Dummy".
 */
using UnityEngine;
using System;
using SimpleJSON;

public class SmoothCriminal_MainCamera : GameTemplate_MainCamera{

#region SmoothCriminal Properties

    private GameObject MyDummy{ get; set; }

#endregion

#region Monobehaviour Methods

    public SmoothCriminal_MainCamera ()
    {
    }

	void Start ()
	{
        SetStart();
	}
	
	void Update ()
	{
        SetUpdate();
	}

#endregion

#region SmoothCriminal methods

    protected override string GetModuleName()
    {
        return GAMEITEM_SMOOTHCRIMINAL;
    }

    protected override void SetGameObjects()
    {
        base.SetGameObjects ();

        if (MyDummy == null) {
            MyDummy = GameObject.Find (string.Format ("{0} {1}", GetModuleName (), "Dancer Dummy"));
        }
    }

    protected override void SetUpdate()
    {
        base.SetUpdate ();

        // The state is read from the SmoothCriminal_MainCamera component on the MyMainCamera
        // object, which need not be this instance; a null state skips the trigger.
        if ((MyMainCamera != null) && (MyMainCamera.GetComponent<SmoothCriminal_MainCamera>().GetGameState() != null) 
            && (MyMainCamera.GetComponent<SmoothCriminal_MainCamera>().GetGameState().Trim().Equals(GAMESTATE_PLAYING) == true)) {
            Animator aAnimator = MyDummy.GetComponent<Animator>();
            if (aAnimator != null) {
                aAnimator.SetTrigger ("aTrigger");
                if (Animator.StringToHash ("Base Layer.smoothcriminal_dance") == aAnimator.GetCurrentAnimatorStateInfo (0).fullPathHash) {
                }
            }
        }
    }

    #endregion
}
