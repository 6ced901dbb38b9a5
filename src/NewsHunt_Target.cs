/*
 * Drives a single letter target spawned by the main camera. Deriving from NewsHunt_MainCamera lets
 * it reuse the shared scene lookups, but its SetReset only runs SetItems. SetItems places the
 * target at a random spot on the targets layer, adds a kinematic body and trigger collider for the
 * camera's tap raycast, and labels its Id child with the current letter read from the camera. When
 * the camera sends SetTargetHit, the target drops its collider, reports its letter through
 * SetAttempt and fades out until destroyed. Leaving every camera's view destroys it too, after
 * which the camera spawns the next one.
 */
using UnityEngine;

public class NewsHunt_Target : NewsHunt_MainCamera {

    public NewsHunt_Target() : base() {}

    //Attributes
    private bool MyFlagHit {get;set;}

    void Start() {
        //Initialize handlers and values.
        SetStart();
    }

    void Update() {
        SetUpdate();
    }

    /// <summary>
    /// Only SetItems runs; the camera's orientation change and coroutine restarts are not repeated
    /// for each target.
    /// </summary>
    protected override void SetReset() {
        SetItems();
    }

    protected override string GetGameStatus() {
        string aResult = string.Empty;
        return aResult;
    }

    protected override void SetUpdate() {
        // Re-running SetGameObjects each frame fills any scene reference that is still null.
        SetGameObjects();

        //Collectible Movement
        if(gameObject != null) {
            var aGameObjectSet = gameObject;
            var aVector = new Vector3();
            if(MyMainCamera.GetComponent<NewsHunt_MainCamera>().GetGameState().Equals(GAMESTATE_PLAYING)) {
                float aTimeStep;
                aTimeStep = Time.deltaTime * 10.0f;

                aVector = aGameObjectSet.transform.position;
                aGameObjectSet.transform.position = Vector3.MoveTowards(aGameObjectSet.transform.position, aVector, aTimeStep);
            }

            var aColor = new Color();
            // After a hit, alpha falls by 0.01 per frame, so a fully opaque sprite needs 100
            // frames (about 1.7 s at 60 fps); at that rate the one-second delayed Destroy from
            // SetTargetHit removes it first.
            if(MyFlagHit) {
                aColor = aGameObjectSet.GetComponent<SpriteRenderer>().color;
                aColor.a = Mathf.Clamp(aColor.a - 0.01f, 0.0f, 1.0f);
                if(aColor.a <= 0.0f) {
                    Destroy(aGameObjectSet);
                    return;
                }
                aGameObjectSet.GetComponent<SpriteRenderer>().color = aColor;
            }
        }
    }
    protected override void SetControlHandle() {}

    /// <summary>
    /// Going out of view destroys the clone, after which the camera's SetTargetsSpawn finds no
    /// clone and makes a new one.
    /// </summary>
    void OnBecameInvisible() {
        Destroy(gameObject);
    }

    void OnCollisionEnter2D(Collision2D aCollision2D) {
        OnTriggerEnter2D(aCollision2D.collider);
    }

    protected override void SetItems() {
        SetGameObjects();

        MyFlagHit = false;

        if(gameObject != null) {
            var aGameObjectSet = gameObject;

            //Hierarchy
            aGameObjectSet.transform.SetParent(MyLayerTargets.transform);
            aGameObjectSet.transform.localPosition = Vector3.zero;

            //Transform
            var aVector = new Vector3();
            aVector = aGameObjectSet.transform.position;
            // x and y are drawn within ±40% of the background's size: a 10-unit-wide background
            // gives x from -4 to 4, while z stays that of the layer.
            float w = MyBackground.GetComponent<SpriteRenderer>().bounds.size.x * 0.4f;
            aVector.x = Random.Range(-1.0f * w, 1.0f * w);
            w = MyBackground.GetComponent<SpriteRenderer>().bounds.size.y * 0.4f;
            aVector.y = Random.Range(-1.0f * w, 1.0f * w);
            aGameObjectSet.transform.position = aVector;

            //Rigid body
            if(aGameObjectSet.GetComponent<Rigidbody2D>() == null) {
                aGameObjectSet.AddComponent<Rigidbody2D>();
            }
            // A kinematic body and trigger collider give the camera's 2D raycast something to hit
            // without physics pushing the target.
            aGameObjectSet.GetComponent<Rigidbody2D>().isKinematic = true;

            //Collider
            if(aGameObjectSet.GetComponent<BoxCollider2D>() == null) {
                aGameObjectSet.AddComponent<BoxCollider2D>();
            }
            aGameObjectSet.GetComponent<BoxCollider2D>().isTrigger = true;

            //Id
            var aGameObject = aGameObjectSet.transform.Find(@"Id").gameObject;
            // Font size follows the sprite's height: a sprite 0.5 units tall gives size 50.
            aGameObject.GetComponent<TextMesh>().fontSize = (int)(aGameObjectSet.GetComponent<SpriteRenderer>().bounds.size.y * 100.0f);
            aGameObject.GetComponent<TextMesh>().alignment = TextAlignment.Center;
            aGameObject.GetComponent<TextMesh>().anchor = TextAnchor.MiddleCenter;
            aGameObject.GetComponent<Renderer>().enabled = true;

            var aJSONArray = MyMainCamera.GetComponent<NewsHunt_MainCamera>().MyList;

            if(aJSONArray != null && aJSONArray.Count > 0) {
                string aCharacter;
                var aListIndex = MyMainCamera.GetComponent<NewsHunt_MainCamera>().MyListIndex;
                var aCharacterIndex = MyMainCamera.GetComponent<NewsHunt_MainCamera>().MyCharacterIndex;
                var aTokenIndex = MyMainCamera.GetComponent<NewsHunt_MainCamera>().MyTokenIndex;

                // The letter comes from the camera's current word, at the index it chose just
                // before spawning this clone.
                if(aListIndex >= 0 && aCharacterIndex >= 0 && aTokenIndex >= 0) {
                    aCharacter = string.Empty + MyMainCamera.GetComponent<NewsHunt_MainCamera>().GetToken()[aCharacterIndex];
                    aGameObject.GetComponent<TextMesh>().text = string.Empty + aCharacter;
                }
            }

            //Text Color
            var aColor = Color.black;
            aGameObject.GetComponent<TextMesh>().color = aColor;

            //Text Transform
            aVector = aGameObject.transform.localScale;
            // Text is scaled to a tenth and pulled 0.1 toward the camera on z so it draws in front
            // of the sprite.
            aVector = Vector3.one;
            aVector *= 0.1f;
            aGameObject.transform.localScale = aVector;
            aVector = Vector3.zero;
            aVector.z -= 0.1f;
            aGameObject.transform.localPosition = aVector;

            //Sprite
            SetSpriteScreenFit(aGameObjectSet);

            // Shrinks the target to a tenth of the size SetSpriteScreenFit gave it.
            aVector = aGameObjectSet.transform.localScale;
            aVector *= 0.1f;
            aGameObjectSet.transform.localScale = aVector;
        }
    }

    //--------

    void OnTriggerEnter2D(Collider2D aCollider2D) {
    }

    //--------

    void SetTargetHit() {
        // Removing the collider keeps further taps from hitting this target while it fades;
        // MyFlagHit starts the fade in SetUpdate.
        MyFlagHit = true;
        GameObject aGameObjectSet;
        aGameObjectSet = gameObject;

        if(aGameObjectSet.GetComponent<BoxCollider2D>() != null) {
            Destroy(aGameObjectSet.GetComponent<BoxCollider2D>());
        }
        if(aGameObjectSet.GetComponent<Rigidbody2D>() != null) {
            aGameObjectSet.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        }

        GameObject aId;
        aId = aGameObjectSet.transform.Find(@"Id").gameObject;
        Destroy(aGameObjectSet, 1.0f);

        string text;
        text = aId.GetComponent<TextMesh>().text.Trim();

        // The trimmed label is the letter passed on; SetAttempt uses its first character.
        MyMainCamera.GetComponent<NewsHunt_MainCamera>().SetAttempt(string.Empty + text);
    }
}
