/*
 * Behaviour for each spinning ball clone. It reuses the camera class's hooks but overrides them,
 * so a ball only sets up its own collider and a random starting velocity, keeps its object lookups
 * current, and destroys itself once no camera renders it.
 */
using UnityEngine;
using System;
using SimpleJSON;

public class TripodSpinning_Ball : TripodSpinning_MainCamera
{

#region TripodSpinning simple Components

    #endregion

#region Monobehaviour Methods

    public TripodSpinning_Ball ()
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

#region TripodSpinning methods

    /// <summary>
    /// The base SetItems is not called, so no round state is reset. Each velocity component is
    /// drawn from -1 to 1, for example (0.3, -0.8). A Rigidbody2D must already be present, which
    /// clones of the camera's ball template carry.
    /// </summary>
    protected override void SetItems()
    {
        if (gameObject != null) {
            GameObject aGameObject = gameObject;
            if (aGameObject.GetComponent<CircleCollider2D>() == null) {
                aGameObject.AddComponent<CircleCollider2D> ();
            }
            aGameObject.GetComponent<CircleCollider2D> ().isTrigger = false;
            aGameObject.GetComponent<CircleCollider2D> ().radius = 0.099999994f;

            Vector2 aVector2 = Vector2.one;
            aVector2.x = UnityEngine.Random.Range (-aVector2.x, aVector2.x);
            aVector2.y = UnityEngine.Random.Range (-aVector2.y, aVector2.y);
            aGameObject.GetComponent<Rigidbody2D> ().velocity = aVector2;
        }
    }

    /// <summary>
    /// Running only SetItems keeps a ball from changing screen orientation or starting the tap and
    /// timer coroutines that the camera's SetReset starts.
    /// </summary>
    protected override void SetReset()
    {
        SetItems ();
    }

    /// <summary>
    /// After this, SetBalls in the camera no longer finds a ball of this name and clones a fresh
    /// one.
    /// </summary>
    void OnBecameInvisible() {
        Destroy (gameObject);
    }

    protected override string GetGameStatus()
    {
        string aGameStatus = string.Empty;

        return aGameStatus;
    }

    protected override void SetUpdate()
    {
        SetGameObjects ();
    }

    protected override void SetControlHandle()
    {

    }

    void OnCollisionEnter2D(Collision2D aCollision2D)
    {    
    }

    #endregion
}
