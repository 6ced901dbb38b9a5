/*
 * Drives the player sprite from the action-state object that WordName_MainCamera fills from the
 * joypad each frame. Left and Right only flip and animate the sprite, B starts a rise toward half
 * the background height, and A launches the projectile. Movement always aims at points on the
 * vertical axis through the origin, so the player falls back after a rise and is also pulled there
 * horizontally. The projectile stays a child of the player until fired, then travels in the facing
 * direction until it leaves the background or play stops.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

using SimpleJSON;

public class WordName_Player : WordName_MainCamera
{
    /// <summary>
    /// Keys used in MyActionStates, matching the joypad's button names; GetActionSet lists all
    /// four.
    /// </summary>
    public const string STATE_LEFT = "Left";
    public const string STATE_RIGHT = "Right";
    public const string STATE_A = "A";
    public const string STATE_B = "B";

    /// <summary>
    /// True means facing left; Left sets it, Right clears it, and it decides both the sprite flip
    /// and the shot direction.
    /// </summary>
    private bool IsFlipped = false;
    /// <summary>
    /// True during a rise; B sets it only at or below y = 0, and it clears once the top is reached.
    /// </summary>
    private bool IsGoingUp = false;
    /// <summary>
    /// Stays true from an A press until SetProjectileHandler resets it, so A is ignored while a
    /// shot is in flight.
    /// </summary>
    private bool IsFired = false;

    /// <summary>
    /// Walk-cycle speed in sprite frames per second.
    /// </summary>
    public int MyFramesPerSecond = 4;

    private Sprite[] MySprites { get; set; }
    /// <summary>
    /// Held-button set written by WordName_MainCamera.SetPlayerHandler; a key is present only while
    /// its button is pressed.
    /// </summary>
    public SimpleJSON.JSONClass MyActionStates { get; set; }

    protected GameObject MyProjectile { get; set; }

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

    /// <summary>
    /// Lookups come first so MyProjectile is found before the items are set.
    /// </summary>
    protected override void SetReset()
    {
        this.SetGameObjects();
        this.SetItems();
    }

    protected override string GetGameStatus()
    {
        string rStr = string.Empty;
        return rStr;
    }

    protected override void SetUpdate ()
    {
        // The lookups repeat each frame but search only while fields are null, and the empty
        // SetJoypad override keeps the base from creating a joypad for the player.
        this.SetGameObjects();
        GameObject gameObjectNext = this.gameObject;

        if (this.IsFlipped)
        {
            gameObjectNext.GetComponent<SpriteRenderer>().flipX = true;
        }
        else
        {
            gameObjectNext.GetComponent<SpriteRenderer>().flipX = false;
        }

        int intSpriteIndex;

        Vector3 vector3Which;
        float floatSpeed;

        if(this.IsGoingUp)
        {
            // MoveTowards with a step of deltaTime*10 moves at 10 units per second, for example
            // 0.2 units in a 0.02 s frame. The rise aims at (0, half the background height, 0) and
            // ends once y reaches it, after which the else branch pulls the player back toward the
            // origin.
            floatSpeed = Time.deltaTime * 10;
            vector3Which = Vector3.zero;
            vector3Which.y += (this.MyBackground.GetComponent<SpriteRenderer>().bounds.size.y * 0.5f);
            gameObjectNext.transform.position = Vector3.MoveTowards(gameObjectNext.transform.position, vector3Which, floatSpeed);
            if(gameObjectNext.transform.position.y >= vector3Which.y)
            {
                this.IsGoingUp = false;
            }
        }
        else
        {
            floatSpeed = Time.deltaTime * 10;
            vector3Which = Vector3.zero;
            vector3Which.y = Vector3.zero.y;
            gameObjectNext.transform.position = Vector3.MoveTowards(gameObjectNext.transform.position, vector3Which, floatSpeed);
        }

        this.SetProjectileHandler();

        // With neither direction held, the idle frame 0 shows.
        if(this.MyActionStates[WordName_Player.STATE_LEFT] == null && this.MyActionStates[WordName_Player.STATE_RIGHT] == null)
        {
            intSpriteIndex = 0;

            gameObjectNext.GetComponent<SpriteRenderer>().sprite = this.MySprites[intSpriteIndex];
        }
        else
        {
            if(this.MyActionStates[WordName_Player.STATE_LEFT].Value.Trim().Equals(WordName_Player.STATE_LEFT))
            {
                this.IsFlipped = true;

                // Frame index from elapsed time: at 4 frames per second and 2.6 s, (int)10.4 = 10
                // and 10 % 4 = 2, an idle frame, so the cycle runs idle, walk 1, idle, walk 2.
                intSpriteIndex = (int)(Time.timeSinceLevelLoad * this.MyFramesPerSecond);
                intSpriteIndex %= this.MySprites.Length;
            
                gameObjectNext.GetComponent<SpriteRenderer>().sprite = this.MySprites[intSpriteIndex];
            }

            if(this.MyActionStates[WordName_Player.STATE_RIGHT].Value.Trim().Equals(WordName_Player.STATE_RIGHT))
            {
                this.IsFlipped = false;
                intSpriteIndex = (int)(Time.timeSinceLevelLoad * this.MyFramesPerSecond);
                intSpriteIndex %= this.MySprites.Length;
            
                gameObjectNext.GetComponent<SpriteRenderer>().sprite = this.MySprites[intSpriteIndex];
            }
        }

        if(this.MyActionStates[WordName_Player.STATE_B] != null)
        {
            if(this.MyActionStates[WordName_Player.STATE_B].Value.Trim().Equals(WordName_Player.STATE_B))
            {
                if(!this.IsGoingUp)
                {
                    // A jump starts only from the ground line y <= 0 and never mid-rise.
                    if(base.gameObject.transform.position.y <= Vector3.zero.y)
                    {
                        this.IsGoingUp = true;
                    }
                }
            }
        }

        if(this.MyActionStates[WordName_Player.STATE_A] != null)
        {
            if(this.MyActionStates[WordName_Player.STATE_A].Value.Trim().Equals(WordName_Player.STATE_A))
            {
                if(!this.IsFired)
                {
                    this.IsFired = true;
                }
            }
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
        // Starts with an empty action set, so no button counts as held.
        this.MyActionStates = JSONNode.Parse("{}") as JSONClass;

        // Slots 0 and 2 keep the idle texture and slots 1 and 3 get the two walk textures; each
        // sprite spans its whole texture with a centred pivot.
        this.MySprites = new Sprite[4];
        for(int intIndexer = 0; intIndexer < this.MySprites.Length; intIndexer ++)
        {
            string stringLocal = "freeman_aye_black_idle_1";
            if (intIndexer == 1)
            {
                stringLocal = "freeman_aye_black_walk_1";
            }
            if (intIndexer == 3)
            {
                stringLocal = "freeman_aye_black_walk_2";
            }

            Texture2D texture2DLocal = Resources.Load(string.Empty + stringLocal, typeof(Texture2D)) as Texture2D;
            Rect rectLocal = new Rect (0, 0, texture2DLocal.width, texture2DLocal.height);
            Vector2 vector2Local = Vector2.one * 0.5f;
            this.MySprites [intIndexer] = Sprite.Create (texture2DLocal, rectLocal, vector2Local);
        }
    }

    void OnTriggerEnter2D (Collider2D aCollider2D)
    {
    }

    protected override void SetGameObjects()
    {
        base.SetGameObjects();

        if(this.MyProjectile == null)
        {
            this.MyProjectile = GameObject.Find(string.Format("{0} {1}", this.GetModuleName(), "Projectile"));
        }
    }

    /// <summary>
    /// Builds a JSON object mapping each action name to itself, for example A to A and Left to
    /// Left.
    /// </summary>
    protected JSONClass GetMapAction ()
    {
        JSONClass rNode;

        string[] stringActionSet = GetActionSet();

        rNode = JSONNode.Parse("{}") as JSONClass;
        foreach (string stringNext in stringActionSet)
        {
            rNode.Add(stringNext, stringNext);
        }
        return rNode;
    }

    /// <summary>
    /// Returns the actions in the order A, B, Left, Right, as a new array on every call.
    /// </summary>
    public static string[] GetActionSet ()
    {
        string[] rStrings = new string[]{
            WordName_Player.STATE_A, WordName_Player.STATE_B, WordName_Player.STATE_LEFT, WordName_Player.STATE_RIGHT
        };
        return rStrings;
    }

    protected virtual void SetProjectileHandler()
    {
        // Without a projectile there is nothing to fire, so the flag is cleared; a later lookup in
        // SetGameObjects can still find one.
        GameObject gameObjectLocal = this.MyProjectile;
        if(gameObjectLocal == null)
        {
            this.IsFired = false;
            return;
        }

        // Leaving the playing state or crossing either horizontal edge of the background ends the
        // shot; these checks only clear the flag, and the branch below then returns the projectile
        // to the player.
        if(!this.MyMainCamera.GetComponent<WordName_MainCamera>().GetGameState().Equals(WordName_MainCamera.GAMESTATE_PLAYING))
        {
            this.IsFired = false;
        }

        if(this.MyBackground != null)
        {
            if(gameObjectLocal.transform.position.x < this.MyBackground.transform.position.x - (this.MyBackground.GetComponent<SpriteRenderer>().bounds.size.x * 0.5f) || //
                gameObjectLocal.transform.position.x > this.MyBackground.transform.position.x + (this.MyBackground.GetComponent<SpriteRenderer>().bounds.size.x * 0.5f))
            {
                this.IsFired = false;
            }
        }

        Vector3 vector3Local;
        // While fired, the projectile is detached each frame and kept 0.1 in front of the player
        // in z, with direction -1 when facing left and 1 otherwise; WordName_Projectile moves it
        // by that direction.
        if(this.IsFired)
        {
            gameObjectLocal.transform.SetParent(null);
            vector3Local = gameObjectLocal.transform.position;
            vector3Local.z = this.gameObject.transform.position.z - 0.1f;
            gameObjectLocal.transform.position = vector3Local;

            if (this.IsFlipped)
            {
                gameObjectLocal.GetComponent<WordName_Projectile>().MyDirection = -1;
            }
            else
            {
                gameObjectLocal.GetComponent<WordName_Projectile>().MyDirection = 1;
            }
        }
        else
        {
            // When idle, direction 0 stops its own movement, and it is parented to the player at
            // local x and y of zero, with z taken from the main camera's position.
            gameObjectLocal.GetComponent<WordName_Projectile>().MyDirection = 0;
            gameObjectLocal.transform.SetParent(this.gameObject.transform);
            vector3Local = new Vector3();
            vector3Local.z = Camera.main.gameObject.transform.position.z - 0.1f;
            gameObjectLocal.transform.localPosition = vector3Local;
        }
    }

    protected override void SetJoypad()
    {
    }
}
