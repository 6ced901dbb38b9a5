/*
 * Runs the collecting round that leads to the boss stage. SetItems clears the collected and missed
 * tallies and draws a boss type, which decides which object SetGameObjects uses as the template
 * collectible and is copied to RatByBoss_MainCamera.MyBossTypeSet. While playing, SetUpdate keeps
 * one player clone and one collectible clone alive. Collectibles report back through
 * SetCollectedTally and SetMissedTally; once three outcomes are in, three catches load the boss
 * scene and any other result ends the round. GetGameStatus shows the tally as collected over
 * total.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class RatBy_MainCamera : GameTemplate_MainCamera {

    public RatBy_MainCamera() : base() {}

    //References
    protected GameObject MyPlayer {get;set;}
    protected GameObject MyTarget {get;set;}
    private GameObject MyCollectible {get;set;}

    //Attributes
    protected const int MAX_COLLECTIBLES = 3;

    private int MyCollected {get;set;}
    private int MyMissed {get;set;}

    public const string BOSSTYPE_BAT = @"bosstype_bat";
    public const string BOSSTYPE_NOBODY = @"bosstype_nobody";
    public string MyBossType {get;set;}

    void Start() {
        //Initialize handlers and values.
        SetStart();
    }

    void Update() {
        SetUpdate();
    }

    //--------

    protected override string GetModuleName() {
        string aResult = string.Empty;
        aResult = GAMEITEM_RATBY;
        return aResult;
    }

    protected override void SetReset() {
        Screen.orientation = ScreenOrientation.LandscapeLeft;

        //Items
        SetItems();

        StopAllCoroutines();
        StartCoroutine(SetTapStart());
        // The timer coroutine here does nothing; rounds end by tallies, not by time.
        StartCoroutine(SetTimerStart());
    }

    protected override void SetGameObjects() {
        base.SetGameObjects();

        if(MyPlayer == null) {
            MyPlayer = GameObject.Find(GetModuleName() + " Player");
        }

        if(MyTarget == null) {
            // Defaults to the plain collectible; a set boss type replaces it with the Loudspeaker
            // or Prohibit object. This happens only while MyTarget is unset.
            MyTarget = GameObject.Find(GetModuleName() + " Collectible");
            if(MyBossType != null) {
                if(MyBossType.Equals(BOSSTYPE_BAT)) {
                    MyTarget = GameObject.Find(GetModuleName() + " Loudspeaker");
                }
                if(MyBossType.Equals(BOSSTYPE_NOBODY)) {
                    MyTarget = GameObject.Find(GetModuleName() + " Prohibit");
                }

                RatByBoss_MainCamera.MyBossTypeSet = MyBossType;
            }
        }

        if(MyCollectible == null) {
            MyCollectible = GameObject.Find(GetModuleName() + " Collectible");
        }
    }

    protected override void SetItems() {
        base.SetItems();

        MyCollected = 0;
        MyMissed = 0;

        //Boss Type
        GameObject aGameObjectSet;
        var aBossTypes = GetBossTypes();
        // Bat appears twice in GetBossTypes, so it is drawn two times in three.
        MyBossType = aBossTypes[Random.Range(0, aBossTypes.Length)];

        // Cleared here; it is set again only if SetGameObjects looks MyTarget up anew.
        RatByBoss_MainCamera.MyBossTypeSet = null;

        // Runs after MyBossType is drawn so that a fresh MyTarget lookup can use it.
        SetGameObjects();
        if(MyBackground != null) {
            aGameObjectSet = MyBackground;
            if(aGameObjectSet.GetComponent<BoxCollider2D>() == null) {
                aGameObjectSet.AddComponent<BoxCollider2D>();
            }
        }
    }

    protected override void SetUpdate() {
        base.SetUpdate();

        if(MyGameState.Equals(GAMESTATE_PLAYING)) {
            // Order matters: three misses end the round, three catches load the boss scene, and a
            // mix such as 2 caught and 1 missed also ends it.
            if(MyMissed >= MAX_COLLECTIBLES) {
                MyGameState = GAMESTATE_ENDED;
                return;
            }

            if(MyCollected >= MAX_COLLECTIBLES) {
                string aSceneName;
                var aGameList = GameMenu_MainCamera.GetGameList();
                // The boss scene name is read from the game list entry for GAMEITEM_RATBYBOSS.
                aSceneName = aGameList[GetGameItemIndex(GAMEITEM_RATBYBOSS)][FIELDKEY_GAMEITEM][FIELDKEY_GAMESCENENAME].Value;
                SceneManager.LoadScene(aSceneName);
                return;
            }

            if(MyMissed + MyCollected >= MAX_COLLECTIBLES) {
                MyGameState = GAMESTATE_ENDED;
                return;
            }
            
            // Each spawn method returns while a clone already exists, so at most one player and
            // one collectible are alive.
            SetPlayerSpawn();
            SetTargetSpawn();
        }
    }

    protected override IEnumerator SetTimerStart() {
        yield return null;
    }

    protected override string GetGameStatus() {
        string aResult = string.Empty;
        
        if(GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals(@"english")) {
            // Shows collected over total outcomes, e.g. 2/3 after two catches and one miss.
            aResult += string.Format(@"{0}:{1}/{2}" + "\r\n", "Ammunition", MyCollected, (MyCollected + MyMissed));
        }

        if(GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals(@"chinese")) {
            aResult += string.Format(@"{0}:{1}/{2}" + "\r\n", "彈藥", MyCollected, (MyCollected + MyMissed));
        }

        if(GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals(@"spanish")) {
            aResult += string.Format(@"{0}:{1}/{2}" + "\r\n", "Munición", MyCollected, (MyCollected + MyMissed));
        }

        if (MyGameState.Trim().Equals(GAMESTATE_ENDED)) {
            if(GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals(@"english")) {
                aResult += string.Format(@"{0}" + "\r\n", "Game Ended. Tap Again.");
            }
            if(GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals(@"chinese")) {
                aResult += string.Format(@"{0}" + "\r\n", "比賽結束了。再次點擊。");
            }

            if(GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals(@"spanish")) {
                aResult += string.Format(@"{0}" + "\r\n", "Juego terminó. Toque de nuevo.");
            }
        }

        if((MyGameState.Trim().Equals(GAMESTATE_READY))) {
            if(GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals(@"english")) {
                aResult += string.Format(@"{0}" + "\r\n", "Tap to Start.");
            }
            if(GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals(@"chinese")) {
                aResult += string.Format(@"{0}" + "\r\n", "點擊開始。");
            }

            if(GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals(@"spanish")) {
                aResult += string.Format(@"{0}" + "\r\n", "Toque a Inicio.");
            }
        }

        return aResult;
    }

    //--------

    public void SetMissedTally() {
        int aInt = MyMissed;
        // Clamped to 0 to 3, so reports past the limit are not counted.
        aInt = Mathf.Clamp(aInt + 1, 0, MAX_COLLECTIBLES);
        MyMissed = aInt;
    }

    public void SetCollectedTally() {
        int aInt = MyCollected;
        aInt = Mathf.Clamp(aInt + 1, 0, MAX_COLLECTIBLES);
        MyCollected = aInt;
    }

    protected virtual void SetTargetSpawn() {
        GameObject aGameObjectSet;

        // Any existing clone of the template blocks a new spawn.
        var aArrayList = MiniArcadeThree_MainCamera.GetGameObjectsByPrefix(MyTarget.name + @"(Clone)");

        if(aArrayList.Count > 0) {
            return;
        }

        if(MyTarget == null) {
            return;
        }

        // The clone starts at the template's pose; RatBy_Collectible, added if missing, drives it
        // from then on.
        aGameObjectSet = (GameObject)Instantiate(MyTarget, MyTarget.transform.position, MyTarget.transform.rotation);

        if(aGameObjectSet.GetComponent<RatBy_Collectible>() == null) {
            aGameObjectSet.AddComponent<RatBy_Collectible>();
        }
    }

    protected string[] GetBossTypes() {
        string[] aResult = new string[]{BOSSTYPE_BAT, BOSSTYPE_BAT, BOSSTYPE_NOBODY};
        return aResult;
    }

    protected virtual void SetPlayerSpawn() {
        if(MyPlayer == null) {
            return;
        }

        GameObject aGameObjectSet;

        var aArrayList = MiniArcadeThree_MainCamera.GetGameObjectsByPrefix(MyPlayer.name + @"(Clone)");

        if(aArrayList.Count > 0) {
            return;
        }

        // The player clone starts at the template's pose and gets RatBy_Player if it lacks one.
        aGameObjectSet = (GameObject)Instantiate(MyPlayer, MyPlayer.transform.position, MyPlayer.transform.rotation);

        if(aGameObjectSet.GetComponent<RatBy_Player>() == null) {
            aGameObjectSet.AddComponent<RatBy_Player>();
        }
    }
}
