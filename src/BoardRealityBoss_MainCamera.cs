/*
 * Runs the boss view of the board game as a gyroscope-driven look-around inside a skybox built
 * from per-location photos. The location is a static string that the board's target sets before
 * loading this scene. SetReset enables the gyro, then reads that string to pull six textures from
 * Resources onto the camera's Skybox material. Each frame SetUpdate turns the camera with the
 * device attitude. Clicks move the game from ready to playing to ended, after which the board
 * scene is loaded again.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using SimpleJSON;
using System.Xml.Schema;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Analytics;


public class BoardRealityBoss_MainCamera : GameTemplate_MainCamera {         

    public const string LOCATION_NONE                                 = "none";
    public const string LOCATION_AUSTRALIA                            = "australia";
    public const string LOCATION_ASIA                                 = "asia";
    public const string LOCATION_EUROPE                               = "europe";
    public const string LOCATION_AFRICA                               = "africa";

    public const string SKYBOXSIDE_UP                                 = "up";
    public const string SKYBOXSIDE_DOWN                               = "down";
    public const string SKYBOXSIDE_FRONT                              = "front";
    public const string SKYBOXSIDE_BACK                               = "back";
    public const string SKYBOXSIDE_LEFT                               = "left";
    public const string SKYBOXSIDE_RIGHT                              = "right";
                                                                      
    /// <summary>
    /// Static so it survives the scene load; when it is null or blank, SetSkybox leaves the skybox
    /// material as it is.
    /// </summary>
    public static string MyLocation;
                                                                      
    private void Start () {                                           
        SetStart();                                                   
    }                                                                 
                                                                      
    private void Update () {                                          
        SetUpdate();                                                  
    }

    /// <summary>
    /// Turns the gyroscope off again, pairing with SetReset, which turns it on for the camera
    /// panning.
    /// </summary>
    private void OnApplicationQuit() {
        Input.gyro.enabled = false;
    }

    protected override string GetModuleName() {
        string retVal = GAMEITEM_BOARDREALITYBOSS;
        return retVal;
    }

    protected override void SetItems() {
        base.SetItems();
        if (MyMainCamera != null) {
            // Perspective with skybox clearing, since the view is a surround of the skybox rather
            // than a flat stage; the UI and stage objects are hidden for the same view.
            MyMainCamera.GetComponent<Camera>().orthographic = false;
            MyMainCamera.GetComponent<Camera>().clearFlags = CameraClearFlags.Skybox;
        }

        if (MyUI != null) {
            MyUI.SetActive(false);
        }

        if (MyStage != null) {
            MyStage.SetActive(false);
        }
    }

    protected override void SetReset() {
        base.SetReset();
        // The gyro must be on before SetCameraPanning reads its attitude each frame.
        Input.gyro.enabled = true;
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        SetSkybox();
    }

    protected override void SetUpdate () {                            
        base.SetUpdate();
        SetCameraPanning();
    }                                                                 
                                                                      
    protected override void SetControlHandle() {                      
        if (Input.GetButtonDown("Fire1") && Event.current.type.Equals(EventType.MouseDown)) {
            // Ready goes to playing and returns, so the first click only starts play.
            if (MyGameState.Trim().Equals(GAMESTATE_READY)) {
                MyGameState = GAMESTATE_PLAYING;
                return;
            }
            if (MyGameState.Trim().Equals(GAMESTATE_PLAYING)) {
                MyGameState = GAMESTATE_ENDED;
            }
            // Checked after the playing step, which has no return, so when GetGameState reflects
            // MyGameState the same click that ends play also loads the scene named for the board
            // game item in the menu's game list.
            if (GetGameState().Trim().Equals(GAMESTATE_ENDED)) {
                JSONArray aGameList = GameMenu_MainCamera.GetGameList();
                string aNewScene = aGameList[GetGameItemIndex(GAMEITEM_BOARDREALITY)][FIELDKEY_GAMEITEM][FIELDKEY_GAMESCENENAME].Value;
                SceneManager.LoadScene(aNewScene);
            }
        }
    }  

    private void SetCameraPanning () {
        float speedFactor = 1f;
        var pos = transform.position;
        pos.y = (Vector3.Dot(Input.gyro.gravity, Vector3.up)) * speedFactor;
        var posAccel = Vector3.zero;
        posAccel.x = -Input.acceleration.y;
        posAccel.z = Input.acceleration.x;
        // The camera is pinned to the origin and only turns in place.
        transform.position = Vector3.zero;

        var rot = Input.gyro.attitude;
        // Negating z and w maps the gyro's right-handed attitude into Unity's left-handed space,
        // and the fixed 90° turn about world X pivots on the camera's own position, so it tilts
        // the view without moving it.
        transform.rotation = new Quaternion(rot.x, rot.y, -rot.z, -rot.w);
        transform.RotateAround(GetComponent<Camera>().transform.position, Vector3.right, 90f);
    }

    /// <summary>
    /// Builds one resource path and one shader property per side: for MyLocation "europe" and side
    /// "front" it loads "Streetviews/europe_front" into "_FrontTex", the first letter upper-cased
    /// and prefixed with an underscore.
    /// </summary>
    private void SetSkybox() {
        var aSkyboxSides = new string[] { SKYBOXSIDE_UP, SKYBOXSIDE_DOWN, SKYBOXSIDE_LEFT, SKYBOXSIDE_RIGHT, SKYBOXSIDE_FRONT, SKYBOXSIDE_BACK };
        // A null or blank location returns before SetGameObjects, leaving the skybox material
        // untouched.
        if (MyLocation == null) { return; }
        if (MyLocation.Trim().Equals(string.Empty)) { return; }
        SetGameObjects();
        // Expects a Skybox component on this camera object; the textures are set on its material,
        // one per side.
        Skybox aSkybox = gameObject.GetComponent<Skybox>();
        string aTextureName;
        Texture2D aTexture;
        string aStreetviewPath;
        foreach (var item in aSkyboxSides) {
            aStreetviewPath = string.Format("Streetviews/{0}_{1}", MyLocation, item);
            aTextureName = string.Format("_{0}{1}Tex", item.ToUpper()[0], item.Substring(1));
            aTexture = Resources.Load(aStreetviewPath, typeof(Texture)) as Texture2D;
            aSkybox.material.SetTexture(aTextureName, aTexture);
        }
    }
}
