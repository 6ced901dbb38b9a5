/*
 * Draws a green cover sprite that sits against the west or east edge of the screen and widens each
 * frame during play until it touches another cover. SetReset runs SetItems, which creates a
 * texture sized to the strip a square leaves on the current screen. SetItems then fits the sprite
 * to the screen, snaps it to the edge given by its name suffix and adds a kinematic body with a
 * trigger box. SetUpdate grows the x scale while MyFlagExpand is set, and a trigger or collision
 * with another cover clears that flag.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.Analytics;
using SimpleJSON;

public class CoverMe_Cover : CoverMe_MainCamera {

    /// <summary>
    /// Starts true in SetItems and is cleared when this cover meets another cover, which stops the
    /// growth in SetUpdate.
    /// </summary>
    public bool MyFlagExpand                                          { get; set; }
										   							  
	private void Start () 											  {
		SetStart();					   								   
	}				   												   
					   												   
	private void Update () 											   {			
		SetUpdate();										   		   
	}										   		   		   		   
									   								   
    protected void SetItems1 () {
        SetGameObjects();
        if (gameObject != null) {
            var theObj = gameObject;
            theObj.transform.SetParent(MyLayerCovers.transform);
            var newPos = Vector3.zero;
            theObj.transform.localPosition = newPos;

            Texture2D aTexture = Texture2D.whiteTexture;
            Rect aRect = new Rect(0, 0, aTexture.width, aTexture.height);
            // The sprite takes a one-pixel-wide column of the white texture, with a centred pivot.
            aRect = new Rect(0, 0, 1, aTexture.height);
            theObj.GetComponent<SpriteRenderer>().sprite = Sprite.Create(aTexture, aRect, Vector2.one * 0.5f);
            theObj.GetComponent<SpriteRenderer>().color = Color.green;

            SetSpriteScreenFit(theObj);
            var aScale = theObj.transform.localScale;
            // Multiplying the x scale by height over width makes the bounds square: bounds 2 wide
            // and 4 tall double the x scale, giving 4 by 4.
            aScale.x = aScale.x * theObj.GetComponent<SpriteRenderer>().bounds.size.y / theObj.GetComponent<SpriteRenderer>().bounds.size.x;
            theObj.transform.localScale = aScale;

            newPos = theObj.transform.position;
            newPos = MyMainCamera.GetComponent<Camera>().WorldToViewportPoint(newPos);
            if (theObj.name.StartsWith(string.Empty + string.Format("{0} {1} {2}", GetModuleName(), "Cover", LAYERCOVERS_COVERSUFFIXWEST))) { newPos.x = 0f; }
            if (theObj.name.StartsWith(string.Empty + string.Format("{0} {1} {2}", GetModuleName(), "Cover", LAYERCOVERS_COVERSUFFIXEAST))) { newPos.x = 1f; }
            newPos = MyMainCamera.GetComponent<Camera>().ViewportToWorldPoint(newPos);
            theObj.transform.position = newPos;
        }	
    }

    protected override void SetReset() {
        SetItems();
    }

    /// <summary>
    /// Removed once no camera renders it any more.
    /// </summary>
    private void OnBecameInvisible () {
        Destroy(gameObject);
    }

    protected override string GetGameStatus() {
        string retVal = string.Empty;
        return retVal;
    }

    protected override void SetUpdate () {            
        
        SetGameObjects();
        if (gameObject != null) {
            var theObj = gameObject;

            if (MyMainCamera.GetComponent<CoverMe_MainCamera>().GetGameState().Equals(GAMESTATE_PLAYING) && MyFlagExpand) {
                var aScale = theObj.transform.localScale;
                // Grows by a fixed 0.005 per frame, so the speed depends on the frame rate.
                aScale.x += 0.005f;
                theObj.transform.localScale = aScale;    
            }
        }
	}

    protected override void SetControlHandle() {


    }

    private void OnCollisionEnter2D(Collision2D aCollision2D) {
        // Collisions go through the same cover check as triggers.
        OnTriggerEnter2D(aCollision2D.collider);
    }

    protected override void SetItems() {
        SetGameObjects();
        MyFlagExpand = true;
        if (gameObject != null) {
            var theObj = gameObject;
            theObj.transform.SetParent(MyLayerCovers.transform);
            var newPos = Vector3.zero;
            theObj.transform.localPosition = newPos;

            var aTexture = Texture2D.whiteTexture;
            // Portrait screens get width by |height − width| and landscape screens |width −
            // height| by height; a 1080 by 1920 portrait screen gives a 1080 by 840 texture, the
            // part a square leaves uncovered.
            if (MiniArcadeThree_MainCamera.IsPortrait(Screen.width, Screen.height)) {
                aTexture = new Texture2D(Screen.width, Mathf.Abs(Screen.height - Screen.width), TextureFormat.RGB24, false);
            } else {
                aTexture = new Texture2D(Mathf.Abs(Screen.width - Screen.height), Screen.height, TextureFormat.RGB24, false);
            }
            Rect aRect = new Rect(0, 0, aTexture.width, aTexture.height);
            theObj.GetComponent<SpriteRenderer>().sprite = Sprite.Create(aTexture, aRect, Vector2.one * 0.5f);
            theObj.GetComponent<SpriteRenderer>().color = Color.green;

            SetSpriteScreenFit(theObj);

            newPos = theObj.transform.position;
            // Converted to viewport space so x can be pinned to 0 for the west cover or 1 for the
            // east cover, keeping y and depth, before converting back.
            newPos = MyMainCamera.GetComponent<Camera>().WorldToViewportPoint(newPos);

            if (theObj.name.StartsWith(string.Empty + string.Format("{0} {1} {2}", GetModuleName(), "Cover", LAYERCOVERS_COVERSUFFIXWEST))) { newPos.x = 0f; }
            if (theObj.name.StartsWith(string.Empty + string.Format("{0} {1} {2}", GetModuleName(), "Cover", LAYERCOVERS_COVERSUFFIXEAST))) { newPos.x = 1f; }

            newPos = MyMainCamera.GetComponent<Camera>().ViewportToWorldPoint(newPos);

            theObj.transform.position = newPos;

            // A kinematic 2D body lets the trigger collider report contacts while the object is
            // placed only through its transform.
            if (theObj.GetComponent<Rigidbody2D>() == null) { theObj.AddComponent<Rigidbody2D>(); }
            theObj.GetComponent<Rigidbody2D>().isKinematic = true;

            if (theObj.GetComponent<BoxCollider2D>() == null) { theObj.AddComponent<BoxCollider2D>(); }
            theObj.GetComponent<BoxCollider2D>().isTrigger = true;
        }	
    }
									   								   
    /// <summary>
    /// Textures and sprites made at runtime are not freed with the object, so they are destroyed
    /// here.
    /// </summary>
    private void OnDestroy() {
        Destroy(gameObject.GetComponent<SpriteRenderer>().sprite.texture);
        Destroy(gameObject.GetComponent<SpriteRenderer>().sprite);
    }

	private void OnTriggerEnter2D (Collider2D aCollider2D) {
        // Any object named with the module prefix followed by "Cover " stops the expansion, so the
        // covers stop growing where they meet.
        if (aCollider2D.gameObject.name.StartsWith(string.Empty + string.Format("{0} {1} ", string.Empty + GetModuleName(), "Cover"))) {
            MyFlagExpand = false;
        }
	}			   							  
}
