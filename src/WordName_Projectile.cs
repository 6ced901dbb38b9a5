/*
 * Moves a projectile sideways at 10 units per second in the direction WordName_Player sets (-1, 0
 * or 1); on touching a spawned target clone it destroys the target and adds 10 points to the main
 * camera's score.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

using SimpleJSON;

public class WordName_Projectile : WordName_MainCamera
{
    /// <summary>
    /// Sign of horizontal travel; 0 keeps the projectile where the player parks it.
    /// </summary>
    public int MyDirection { get; set; }

    // Use this for initialization
    void Start()
    {
        this.SetStart();
    }

    // Update is called once per frame
    void Update()
    {
        this.SetUpdate();
    }

    protected override void SetReset()
    {
        this.SetItems();
    }

    protected override string GetGameStatus()
    {
        string rStr = string.Empty;
        return rStr;
    }

    protected override void SetUpdate ()
    {
        this.SetGameObjects();
        GameObject gameObjectNext = this.gameObject;

        if(this.MyDirection != 0)
        {
            float floatSpeed;
            Vector3 vector3Local;

            // Aims one unit ahead along x and steps at most deltaTime*10 toward it, for example
            // 0.2 units in a 0.02 s frame.
            floatSpeed = Time.deltaTime * 10;
            vector3Local = gameObjectNext.transform.position;
            vector3Local.x += this.MyDirection;
            gameObjectNext.transform.position = Vector3.MoveTowards(gameObjectNext.transform.position, vector3Local, floatSpeed);
        }
    }

    protected override void SetControlHandle()
    {
    }

    void OnCollisionEnter2D (Collision2D aCollision2D)
    {
        this.OnTriggerEnter2D (aCollision2D.collider);
    }

    protected override void SetItems ()
    {
        this.MyDirection = 0;
    }

    void OnTriggerEnter2D (Collider2D aCollider2D)
    {
        // Matches instances cloned from the target template, whose names end in " Target(Clone)".
        // The score goes up through SendMessage on the main camera's WordName_MainCamera
        // component, which calls its public SetPointsAdd with 10.
        if (aCollider2D.gameObject.name.EndsWith(" Target(Clone)"))
        {
            Destroy (aCollider2D.gameObject, 0f);
            Camera.main.gameObject.GetComponent<WordName_MainCamera>().SendMessage("SetPointsAdd", 10);
        }
    }

    /// <summary>
    /// Empty, so none of the base lookups or joypad creation run for the projectile.
    /// </summary>
    protected override void SetGameObjects()
    {
    }
}
