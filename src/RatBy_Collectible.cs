/*
 * Moves one collectible from the background's right edge to its left edge while the main camera is
 * playing, spinning it as it goes. SetItems gives it a kinematic, gravity-free body and a trigger
 * box collider, a texture chosen by the camera's MyBossType, and a random height within the
 * background. Touching a player clone adds to the camera's collected tally, and reaching the left
 * edge adds to the missed tally. Either way the object is destroyed, which lets the camera spawn
 * the next one.
 */
using UnityEngine;
using System.Collections;

public class RatBy_Collectible : RatBy_MainCamera {

    public RatBy_Collectible() : base() {}

    void Start() {
        //Initialize handlers and values.
        SetStart();
    }

    void Update() {
        SetUpdate();
    }

    protected override void SetReset() {
        SetItems();
    }

    /// <summary>
    /// Overrides the camera's SetItems without calling it, so no boss type or tally is reset from
    /// here; the texture follows the camera's choice.
    /// </summary>
    protected override void SetItems() {
        SetGameObjects();

        if(gameObject.GetComponent<Rigidbody>() == null) {
            gameObject.AddComponent<Rigidbody>();
        }
        // Kinematic and gravity-free, so only the per-frame position change moves it, while the
        // trigger collider still reports contact with the player.
        gameObject.GetComponent<Rigidbody>().isKinematic = true;
        gameObject.GetComponent<Rigidbody>().useGravity = false;

        if(gameObject.GetComponent<BoxCollider>() == null) {
            gameObject.AddComponent<BoxCollider>();
        }
        gameObject.GetComponent<BoxCollider>().isTrigger = true;

        if(MyMainCamera != null) {
            if(MyMainCamera.GetComponent<RatBy_MainCamera>().MyBossType.Equals(BOSSTYPE_BAT)) {
                gameObject.GetComponent<Renderer>().material.mainTexture = Resources.Load(@"icon_loudspeaker", typeof(Texture2D)) as Texture;
            }
            if(MyMainCamera.GetComponent<RatBy_MainCamera>().MyBossType.Equals(BOSSTYPE_NOBODY)) {
                gameObject.GetComponent<Renderer>().material.mainTexture = Resources.Load(@"icon_prohibit", typeof(Texture2D)) as Texture;
            }
        }

        //Transform
        if(MyBackground != null) {
            var aVector = new Vector3(MyBackground.transform.position.x, MyBackground.transform.position.y, MyBackground.transform.position.z);
            // Starts at the right edge, x = background centre + half width, with y anywhere from
            // the bottom edge to the top edge.
            aVector.x += MyBackground.GetComponent<SpriteRenderer>().bounds.size.x * 0.5f;
            aVector.y += Random.Range(MyBackground.GetComponent<SpriteRenderer>().bounds.size.y * -0.5f, MyBackground.GetComponent<SpriteRenderer>().bounds.size.y * 0.5f);
            gameObject.transform.position = aVector;
        }
    }

    /// <summary>
    /// Looks up only the camera and the background, unlike the camera's own SetGameObjects.
    /// </summary>
    protected override void SetGameObjects() {
        if(MyMainCamera == null) {
            MyMainCamera = GameObject.Find(string.Format("{0} {1}", GetModuleName(), @"Main Camera"));
        }

        if(MyBackground == null) {
            MyBackground = GameObject.Find(string.Format("{0} {1}", GetModuleName(), @"Background"));
        }
    }

    protected override void SetControlHandle() {}

    protected override string GetGameStatus() {
        string aResult = string.Empty;
        return aResult;
    }

    //--------

    protected override void SetUpdate() {
        if(MyMainCamera == null) {
            return;
        }

        if(MyMainCamera.GetComponent<RatBy_MainCamera>().GetGameState().Equals(GAMESTATE_PLAYING)) {
            //Destroy outside background.
            if(MyBackground != null) {
                var aVector = new Vector3(MyBackground.transform.position.x, MyBackground.transform.position.y, MyBackground.transform.position.z);
                aVector.x += MyBackground.GetComponent<SpriteRenderer>().bounds.size.x * -0.5f;
                // Reaching or crossing the background's left edge counts as a miss.
                if(gameObject.transform.position.x <= aVector.x) {
                    MyMainCamera.GetComponent<RatBy_MainCamera>().SetMissedTally();
                    Destroy(gameObject);
                    return;
                }

                float aTimeStep;
                aTimeStep = Time.deltaTime * 10.0f;

                // Set bullet moving right to left
                aVector = gameObject.transform.position;
                aVector.x += -0.1f;
                // MoveTowards caps the step at deltaTime × 10: at 60 fps the cap is about 0.167,
                // more than the 0.1 offset, so the collectible moves 0.1 left per frame; above 100
                // fps the cap is smaller and becomes the step.
                gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, aVector, aTimeStep);
            }

            // Spins 1 degree per frame about each axis through its own centre, so its position is
            // unchanged.
            gameObject.transform.RotateAround(gameObject.transform.position, Vector3.forward, 1f);
            gameObject.transform.RotateAround(gameObject.transform.position, Vector3.up, 1f);
            gameObject.transform.RotateAround(gameObject.transform.position, Vector3.right, 1f);
        }
    }

    /// <summary>
    /// No timer: the collectible's life is bounded by its position and collisions.
    /// </summary>
    protected override IEnumerator SetTimerStart() {
        yield return null;
    }

    //--------

    void OnTriggerEnter(Collider aCollider) {
        // Only a spawned player clone collects, and the name must match exactly.
        if(aCollider.gameObject.name.Equals(GetModuleName() + @" Player(Clone)")) {
            if(MyMainCamera != null) {
                MyMainCamera.GetComponent<RatBy_MainCamera>().SetCollectedTally();
            }
            Destroy(gameObject);
        }
    }
}
