using System;
using System.Collections;
using UnityEngine;
using FullSerializer;
using SimpleJSON;

/// <summary>
/// Camera controller for the boss round. It picks the target and projectile by boss type, starts on
/// a tap, ends after one hit or three attempts, and loads the RatBy scene on the next tap.
/// </summary>
public class RatByBoss_MainCamera : RatBy_MainCamera {

    #region Properties
    
    /// <summary>
    /// Set before the scene loads. SetGameObjects copies it into MyBossType only while MyBossType
    /// is still null.
    /// </summary>
    public static string MyBossTypeSet { get; set; }
    
    public int MyAttempts { get; set; }
    public int MyHits { get; set; }
    private GameObject MyProjectile { get; set; }
    
    public string MyBossType { get; set; }

    #endregion
    
    #region MonoBehaviour

    // Use this for initialization
    private void Start() {
        SetStart();
    } // End Start:

    // Update is called once per frame
    private void Update() {
        SetUpdate();
    } // End Update://

    #endregion

    #region Methods

    protected override string GetModuleName() {
        string i_moduleName = GAMEITEM_RATBYBOSS;
        return i_moduleName;
    } // End GetModuleName:

    /// <summary>
    /// Each lookup runs only while its field is null, so repeat calls keep the objects found first.
    /// </summary>
    protected override void SetGameObjects() {
        base.SetGameObjects();
        
        // The player object gets cloned.
        if (MyPlayer == null) {
            // The camera must have a child named "<module> Player"; if it doesn't, .gameObject is
            // read from null and throws.
            MyPlayer = gameObject.transform.Find(GetModuleName()+" Player").gameObject;
        } // End if:
        // Workflow has set a specific level type for use.
        if (MyBossType == null) {
            MyBossType = MyBossTypeSet;
        } // End if:
        // The target object gets cloned.
        if (MyTarget == null) {
            // This is the fallback target. A null or unrecognised boss type keeps it, and the two
            // known types replace it.
            MyTarget = GameObject.Find(GetModuleName()+" Target");
            if (MyBossType != null) {
                if (MyBossType.Equals(BOSSTYPE_BAT)) {
                    MyTarget = GameObject.Find(GetModuleName()+" Bat");
                } // End if:
                if (MyBossType.Equals(BOSSTYPE_NOBODY)) {
                    MyTarget = GameObject.Find(GetModuleName()+" Nobody");
                } // End if:
            } // End if:
        } // End if:
        // The std projectile object gets cloned.
        if (MyProjectile == null && MyBossType != null) {
            if (MyBossType.Equals(BOSSTYPE_BAT)) {
                MyProjectile = GameObject.Find(GetModuleName()+" Loudspeaker").gameObject;
            } // End if:
            if (MyBossType.Equals(BOSSTYPE_NOBODY)) {
                MyProjectile = GameObject.Find(GetModuleName()+" Prohibit").gameObject;
            } // End if:
        } // End if:
    } // End SetGameObjects:

    protected override void SetItems() {
        base.SetItems();
        SetGameObjects();

        // Set to standard stage of play. Sure why not.
        this.gameObject.GetComponent<Camera>().orthographic = false;
        
        // Make sure the background look for clickables. So add a basic 3D collider.
        SetBackgroundUpdate();
    } // End SetItems:

    protected override void SetUpdate() {
        base.SetUpdate();

        // Make sure the background continues to hold a collider for stage 3D raycasts
        SetBackgroundUpdate();
        
        if (MyGameState.Equals(GAMESTATE_READY)) {

            // on launch hide button
            GameObject i_button = GameObject.Find(GetModuleName()+" Button Next");
            if (i_button != null) {
                i_button.SetActive(false);
            } // End if:
        } // End if:

        if (MyGameState.Equals(GAMESTATE_PLAYING)) {

            // Hits are checked before attempts. One hit ends the round even though the projectile
            // that hit has also counted an attempt.
            if (MyHits > 0) {
                MyGameState = GAMESTATE_ENDED;
                return;
            } // End if:
            // Three attempts in total end the round. Each projectile counts one attempt when it
            // times out or hits.
            if (MyAttempts >= 3) {
                MyGameState = GAMESTATE_ENDED;
                return;
            } // End if:

            // Spawn the Player when the game is ready.
            SetPlayerSpawn();
            // Both spawn calls return early while a clone exists, so calling them every frame
            // keeps exactly one player and one target.
            SetTargetSpawn();
        } // End if:
    } // End SetUpdate:

    /// <summary>
    /// This round has no timer; the coroutine finishes right away.
    /// </summary>
    protected override IEnumerator SetTimerStart() {
        // Do nothing for now.

        // End of SetTimerStart:
        yield return null;
    } // End SetTimerStart:

    protected override void SetTargetSpawn() {
        // If there's no Target then skip everything.
        if (MyTarget == null) {
            return;
        } // End if:

        // Don't spawn if we have a target already.
        ArrayList i_gameObjectClones = MiniArcadeThree_MainCamera.GetGameObjectsByPrefix(MyTarget.name+"(Clone)");
        if (i_gameObjectClones.Count > 0) {
            return;
        } // End if:

        GameObject i_clone = Instantiate(MyTarget, MyTarget.transform.position, MyTarget.transform.rotation) as GameObject;
        if (i_clone.GetComponent<RatByBoss_Target>() == null) {
            i_clone.AddComponent<RatByBoss_Target>();
        } // End if:
    } // End SetTargetSpawn:
    
    /// <summary>
    /// Builds the status text for the language in GetPrefLang. An unmatched language gives an empty
    /// string. Example: hits 1, attempts 2 in English gives "Hits:1/2\r\n".
    /// </summary>
    protected override string GetGameStatus() {

        string i_gameStatus = string.Empty;

        // Display Language Matching.
        if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("english")) {
            i_gameStatus += string.Format("{0}:{1}/{2}\r\n", "Hits", MyHits, MyAttempts);
        } // End if:
        if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("chinese")) {
            i_gameStatus += string.Format("{0}:{1}/{2}\r\n", "擊中", MyHits, MyAttempts);
        } // End if:
        if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("spanish")) {
            i_gameStatus += string.Format("{0}:{1}/{2}\r\n", "golpear", MyHits, MyAttempts);
        } // End if:

        if (MyGameState.Trim().Equals(GAMESTATE_ENDED)) {

            // Display Language Matching.
            if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("english")) {
                i_gameStatus += string.Format("{0}\r\n", "Game Ended. Tap Again.");
            } // End if:
            if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("chinese")) {
                i_gameStatus += string.Format("{0}\r\n", "比賽結束了。再次點擊。");
            } // End if:
            if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("spanish")) {
                i_gameStatus += string.Format("{0}\r\n", "Juego terminó. Toque de nuevo.");
            } // End if:
        } // End if:

        if (MyGameState.Trim().Equals(GAMESTATE_READY)) {

            // The ready screen drops the score line and shows only the start prompt and boss hint.
            i_gameStatus = string.Empty;

            // Display Language Matching.
            if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("english")) {
                i_gameStatus += string.Format("{0}\r\n", "Tap to Start.");
                if (MyBossType != null ) {
                    if (MyBossType.Equals(BOSSTYPE_BAT)) {
                        i_gameStatus += string.Format("{0}\r\n", "Enter Bat Cave.");
                        i_gameStatus += string.Format("{0}\r\n", "Use sound to distract bats.");
                    } // End if:
                    if (MyBossType.Equals(BOSSTYPE_NOBODY)) {
                        i_gameStatus += string.Format("{0}\r\n", "It's nobody.");
                        i_gameStatus += string.Format("{0}\r\n", "Give silent treatment to ignore.");
                    } // End if:
                } // End if:
            } // End if:
            if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("chinese")) {
                i_gameStatus += string.Format("{0}\r\n", "點擊開始。");
                if (MyBossType != null ) {
                    if (MyBossType.Equals(BOSSTYPE_BAT)) {
                        i_gameStatus += string.Format("{0}\r\n", "進入蝙蝠洞");
                        i_gameStatus += string.Format("{0}\r\n", "用聲音來分散蝙蝠。");
                    } // End if:
                    if (MyBossType.Equals(BOSSTYPE_NOBODY)) {
                        i_gameStatus += string.Format("{0}\r\n", "這不是任何人。");
                        i_gameStatus += string.Format("{0}\r\n", "給沉默對待忽略它。");
                    } // End if:
                } // End if:
            } // End if:
            if (GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("spanish")) {
                i_gameStatus += string.Format("{0}\r\n", "Toque a Inicio.");
                if (MyBossType != null ) {
                    if (MyBossType.Equals(BOSSTYPE_BAT)) {
                        i_gameStatus += string.Format("{0}\r\n", "Introduzca Baticueva.");
                        i_gameStatus += string.Format("{0}\r\n", "Utilizar el sonido para distraer a los murciélagos.");
                    } // End if:
                    if (MyBossType.Equals(BOSSTYPE_NOBODY)) {
                        i_gameStatus += string.Format("{0}\r\n", "No es nadie.");
                        i_gameStatus += string.Format("{0}\r\n", "Dar tratamiento del silencio de ignorar.");
                    } // End if:
                } // End if:
            } // End if:
        } // End if:

        return i_gameStatus;
    } // End GetGameStatus:
    
    protected override void SetPlayerSpawn() {

        // If there's no Player or Target then skip everything.
        if (MyPlayer == null) {
            return;
        } // End if:
        
        // Don't spawn if we have a target already.
        ArrayList i_gameObjectClones = MiniArcadeThree_MainCamera.GetGameObjectsByPrefix(MyPlayer.name+"(Clone)");
        if (i_gameObjectClones.Count > 0) {
            return;
        } // End if:
        
        // Make sure our clone operations don't mess up the prefab we're cloning from.
        MyPlayer.SetActive(true);
        // Instantiate copies the active state, so the template is switched on just for the copy
        // and hidden again afterwards. The clone starts active while only the template stays
        // hidden.
        GameObject i_clone = Instantiate(MyPlayer, MyPlayer.transform.position, MyPlayer.transform.rotation) as GameObject;
        MyPlayer.SetActive(false);

        if (i_clone.GetComponent<RatByBoss_Player>() == null) {
            i_clone.AddComponent<RatByBoss_Player>();
        } // End if:
    } // End SetPlayerSpawn:

    protected override void SetControlHandle() {
        
        // For RatBy_Boss, we tap to start.
        if (Input.GetButtonDown("Fire1") && Event.current.type.Equals(EventType.mouseDown)) {
            
            // A tap moves READY to PLAYING, moves ENDED to loading the RatBy scene, and while
            // PLAYING it fires a projectile.
            if (MyGameState.Trim().Equals(GAMESTATE_READY)) {
                
                // Change the game state.
                MyGameState = GAMESTATE_PLAYING;

            } else if (GetGameState().Trim().Equals(GAMESTATE_ENDED)) {
                
                // 2016-11-08: Change to the new notation. ---------------
                // First get the proper scene constance.
                string i_sceneName;

                //   Load the collection of GameItems for processing.
                JSONArray i_gameItems = GameMenu_MainCamera.GetGameList();

                // Get the current MiniArcMain data for use with displaying.
                i_sceneName = i_gameItems[GetGameItemIndex(GAMEITEM_RATBY)][FIELDKEY_GAMEITEM][FIELDKEY_GAMESCENENAME].Value;
                // 2016-11-08: Change to the new notation. ---------------

                // Change to the scene for the new game.
                UnityEngine.SceneManagement.SceneManager.LoadScene(i_sceneName);

            } else if (GetGameState().Trim().Equals(GAMESTATE_PLAYING)) {
                
                // For some reason a mouse project won't consistently register a 2D hit
                // in the scene view because it can't use 0,0 as the viewport scale and is meant
                // to use the distance of the camera against the 3D object in space relative to the camera.
                //
                // Cast a ray from the screen position and use that point to handle collider hits.
                Vector3 i_aim = Input.mousePosition;
                i_aim.z = GetComponent<Camera>().nearClipPlane;
                i_aim.z = GetComponent<Camera>().WorldToScreenPoint(MyBackground.transform.position).z - GetComponent<Camera>().nearClipPlane;
                Ray i_ray = GetComponent<Camera>().ScreenPointToRay(i_aim);
                RaycastHit[] i_rayHits = Physics.RaycastAll(i_ray, Mathf.Infinity);
                foreach (RaycastHit i_rayHit in i_rayHits) {
                    if (i_rayHit.collider == null) {
                        continue;
                    } // End if:

                    if (i_rayHit.collider.gameObject.name.StartsWith(string.Format("{0} {1}{2}", (string.Empty+GetModuleName()), "Background", string.Empty))) {
                        i_aim = new Vector3(i_rayHit.point.x, i_rayHit.point.y, i_rayHit.collider.gameObject.transform.position.z);
                    } // End if:
                } // End foreach:
                
                //Handle a conversion based on the background position and the camera clipping plane.
                //
                i_aim = Input.mousePosition;
                // The z value is the background's depth minus the near clip plane, so
                // ScreenToWorldPoint puts the aim that far in front of the camera. Example:
                // background at depth 10 and near plane 0.3 give a point 9.7 units out.
                i_aim.z = GetComponent<Camera>().WorldToScreenPoint(MyBackground.transform.position).z - GetComponent<Camera>().nearClipPlane;
                i_aim = GetComponent<Camera>().ScreenToWorldPoint(i_aim);
                SetProjectileSpawn(i_aim);
            } // End if:
        } // End if:
    } // End SetControlHandle:

    /// <summary>
    /// Called by the target when it reaches the left edge of the background.
    /// </summary>
    public void SetGameEnded() {
        MyGameState = GAMESTATE_ENDED;
    } // End SetGameEnded:

    /// <summary>
    /// Physics.RaycastAll only hits 3D colliders, so any BoxCollider2D is removed and a BoxCollider
    /// is kept on the background. It runs every frame so the 3D collider stays in place.
    /// </summary>
    private void SetBackgroundUpdate() {
        // Can't do anything without this condition.
        if (MyBackground == null) {
            return;
        } // End if:

        GameObject i_background = MyBackground;
        if (i_background.GetComponent<BoxCollider2D>() != null) {
            Destroy(i_background.GetComponent<BoxCollider2D>());
        } // End if:
        if (i_background.GetComponent<BoxCollider>() == null) {
            i_background.AddComponent<BoxCollider>();
        } // End if:
    } // End SetBackgroundUpdate:

    /// <summary>
    /// Only one projectile may exist at a time. It starts at the player clone's position and needs
    /// MyPlayer to be set.
    /// </summary>
    protected virtual void SetProjectileSpawn(Vector3 aAim) {
        // If there's no Projectile then skip everything.
        if (MyProjectile == null) {
            return;
        } // End if:

        // Don't spawn if we have a projectile already.
        ArrayList i_gameObjectClones = MiniArcadeThree_MainCamera.GetGameObjectsByPrefix(MyProjectile.name+"(Clone)");
        if (i_gameObjectClones.Count > 0) {
            return;
        } // End if:

        // If there's no Player clone then skip everything.
        GameObject i_player = GameObject.Find(MyPlayer.name+"(Clone)");
        if (i_player == null) {
            return;
        } // End if:
        Vector3 i_start = i_player.transform.position;
        
        GameObject i_clone = Instantiate(MyProjectile, i_start, MyProjectile.transform.rotation) as GameObject;
        if (i_clone.GetComponent<RatByBoss_Projectile>() == null) {
            i_clone.AddComponent<RatByBoss_Projectile>();
        } // End if:

        // Start runs only after Instantiate returns, so the aim set here is already in place when
        // the projectile runs its own Start.
        i_clone.GetComponent<RatByBoss_Projectile>().MyAim = aAim;
    } // End SetProjectileSpawn:
    
    
    #endregion
} // End RatByBoss_MainCamera:
