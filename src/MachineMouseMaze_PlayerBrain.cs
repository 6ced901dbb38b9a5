/*
 * Learns which screen brightness tends to go with useful moves, and turns that into move
 * probabilities. SetSnapshot counts pixels brighter than 0.5 in the right half of the screen at
 * end of frame, and keeps that count and its change from the previous capture. SetInput runs with
 * each new move and credits 1000-wide buckets: the last count when a forward step brought the
 * player more than 0.05 closer to the target, and the previous change when a step is followed by a
 * turn while the sensor touches. GetOutput turns the current bucket's share into turn and step
 * chances and draws a move.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using SimpleJSON;

///////////////////////////////////////////////////////////////////////////
// Main Program
///////////////////////////////////////////////////////////////////////////
public class MachineMouseMaze_PlayerBrain : MonoBehaviour
{
    /// <summary>
    /// Bucket width for counts and changes; GetTruncatedInt maps 2345 to 2000 and -1500 to -1000.
    /// </summary>
    private const int SIZE_TRUNCATEINT = 1000;
    /// <summary>
    /// Minimum number of distinct buckets, not of samples, needed before a likelihood is computed.
    /// </summary>
    private const int SIZE_SAMPLEBOUND = 5;

    public const string KEY_COUNTER = "counter";
    public const string KEY_ACTION  = "action";
    public const string KEY_CHANCE  = "chance";
    public const string KEY_SHADE   = "shade";

    /// <summary>
    /// Maps a count bucket, stored as a string key, to how often a forward step from that count
    /// brought the player closer to the target.
    /// </summary>
    private JSONClass MyDatasetTargetCloser { get; set; }
    public GameObject MyPlayer { get; set; }
    public string MyLastAction { get; set; }
    public float MyLastDistance { get; set; }
    /// <summary>
    /// Holds -1 until the first capture completes, and SetInput credits nothing while it is
    /// negative.
    /// </summary>
    public int MyLastShades { get; set; }
    public int MyLastTwoShadesDifference { get; set; }
    /// <summary>
    /// Maps a change bucket to how often a forward step was followed by a turn while the sensor
    /// touched.
    /// </summary>
    private JSONClass MyDatasetWallCloser { get; set; }
    public int MyLastTwoShadesDifferencePrevious { get; set; }
    public int MyOutputCounter { get; set; }
    public JSONClass MyOutputStatus { get; set; }

    ///////////////////////////////////////////////////////////////////////
    // System Functions
    ///////////////////////////////////////////////////////////////////////
    void Start()
    {
        SetStart();
    }

    ///////////////////////////////////////////////////////////////////////
    void Update()
    {
    }

    ///////////////////////////////////////////////////////////////////////
    // User Functions
    ///////////////////////////////////////////////////////////////////////
    private void SetStart()
    {
        MyDatasetTargetCloser = JSON.Parse("{}") as JSONClass;
        MyLastAction        = string.Empty;
        MyLastDistance      = -1;
        MyLastShades        = -1;
        MyLastTwoShadesDifference = 0;

        MyDatasetWallCloser = JSON.Parse("{}") as JSONClass;
        MyLastTwoShadesDifferencePrevious = 0;

        MyOutputCounter     = 0;
        MyOutputStatus = JSON.Parse("{}") as JSONClass;
    }

    ///////////////////////////////////////////////////////////////////////
    // From http://answers.unity3d.com/questions/1176439/unity-thumbnail-from-render-texturecamera.html
    IEnumerator RTImage(Camera cam, System.Action<Texture2D> aCallback)
    {
        // Wait for graphics to render
        yield return new WaitForEndOfFrame();

        // Create a texture matching half the width of the window
        int width = (int)(Screen.width * 0.5f);
        int height = Screen.height;
        // Uses RGB24 with no mipmaps; the read below starts at x = width, so the pixels come from
        // the right half of the screen.
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);

        // Copy the screen pixels into the texture2d
        tex.ReadPixels(new Rect(0 + width, 0, width, height), 0, 0);
        tex.Apply();

        // Wait for the next redraw
        yield return null;

        // Send final image back to the delegate; allows easy multiple functionality
        aCallback.Invoke(tex);
        // The texture is destroyed as soon as the callback returns, so the callback must finish
        // reading it synchronously.
        Destroy(tex);
    }

    public void SetSnapshot()
    {
        if(gameObject == null) {
            return ;
        }

        // The capture completes a frame later inside the coroutine, so MyLastShades and the change
        // fields update only after this method has returned.
        Camera aCamera = MyPlayer.transform.Find(string.Format("{0} {1}", MyPlayer.GetComponent<MachineMouseMaze_Player>().GetModuleNamePlayer(), "Camera Player")).gameObject.GetComponent<Camera>();
        JSONClass aJsonClass = JSON.Parse("{}") as JSONClass;
        StartCoroutine(RTImage(aCamera,
            (Texture2D sourceTex) => { 
                Color[] aPixels = sourceTex.GetPixels();
                Color   aPixel;
                for(int i = 0; i < aPixels.Length; i++) {
                    aPixel = new Color(aPixels[i].r, aPixels[i].g, aPixels[i].b);

                    // Builds a histogram keyed by the string form of each grayscale value; the
                    // null check creates the key at 0 before it is incremented.
                    if(aJsonClass[string.Empty + aPixel.grayscale] == null) {
                        aJsonClass[string.Empty + aPixel.grayscale].AsInt = 0;
                    }
                    aJsonClass[string.Empty + aPixel.grayscale].AsInt += 1;
                }

                int aShades = MyLastShades;
                int aShadeBlack = 0;
                int aShadeWhite = 0;
                // Pixels brighter than 0.5 count as white, and only the white total is kept.
                foreach(KeyValuePair<string, JSONNode> pair in aJsonClass) {
                    float aFloat = float.Parse(pair.Key);
                    if(aFloat > 0.5f) {
                        aShadeWhite += aJsonClass[string.Empty + pair.Key].AsInt;
                    } else {
                        aShadeBlack += aJsonClass[string.Empty + pair.Key].AsInt;
                    }
                }
                MyLastShades = aShadeWhite;
                MyLastTwoShadesDifferencePrevious = MyLastTwoShadesDifference;
                // The change is the new count minus the old one: 12000 followed by 15000 gives
                // 3000, and the first capture subtracts the initial -1. The old change is moved to
                // the previous field first.
                MyLastTwoShadesDifference = MyLastShades - aShades;
            })
        );
    }
    ///////////////////////////////////////////////////////////////////////
    public void SetInput(string aAction)
    {
        // Credits rest on the capture that finished before this call, since the capture started
        // below completes later; MyLastDistance, still from the previous call, is compared with
        // the current distance.
        if(MyLastShades >= 0 && 
            MyLastAction.Equals(MachineMouseMaze_Player.ACTION_FORGE) && 
            GetTargetCloser(MyLastDistance, MyPlayer.GetComponent<MachineMouseMaze_Player>().GetDistanceFromTarget())) {
            SetDatasetTargetCloser(1);
        }

        SetSnapshot();

        // A forward step followed by a turn while the sensor touches is tallied in the wall
        // dataset.
        if(MyLastShades >= 0 && 
            MyLastAction.Equals(MachineMouseMaze_Player.ACTION_FORGE) && 
            aAction.Equals(MachineMouseMaze_Player.ACTION_TURNCLOCKWISE)) {
            GameObject aGo = MyPlayer.transform.Find(string.Format("{0} {1}", MyPlayer.GetComponent<MachineMouseMaze_Player>().GetModuleNamePlayer(), "Player Sensor")).gameObject;
            if(aGo.GetComponent<MachineMouseMaze_PlayerSensor>().GetTouch()) {
                SetDatasetWallCloser(1);
            }
        }

        // The distance and the move are stored last, so the next call judges the move made here.
        MyLastDistance = MyPlayer.GetComponent<MachineMouseMaze_Player>().GetDistanceFromTarget();
        MyLastAction   = aAction;
    }

    ///////////////////////////////////////////////////////////////////////
    public string GetOutput()
    {
        string aString = string.Empty;
        // A likelihood of -1 means its dataset has too few buckets; since Random.value is never
        // below 0, that move cannot be drawn.
        float aForgeLikelihood = GetForgeLikelihood();
        float aTurnLikelihood  = GetTurnLikelihood();

        MyOutputStatus = JSON.Parse("{}") as JSONClass;
        // The status starts as no action with a chance of -100, and each move that is drawn
        // overwrites it.
        SetOutputStatus(string.Empty, -1f);
        float aZ = Random.value;
        // Makes two independent draws: a turn, then a step that replaces it. With a turn chance of
        // 0.25 and a step chance of 0.5, the result is step 0.5, turn 0.125 and an empty string
        // 0.375.
        if(aZ >= 0.0 && aZ < aTurnLikelihood) {
            aString = MachineMouseMaze_Player.ACTION_TURNCLOCKWISE;
            SetOutputStatus(aString, aTurnLikelihood);
        }

        aZ = Random.value;
        if(aZ >= 0.0 && aZ < aForgeLikelihood) {
            aString = MachineMouseMaze_Player.ACTION_FORGE;
            SetOutputStatus(aString, aForgeLikelihood);
        }
        // The counter is incremented after the status is written, so the status shows the count
        // from before this call.
        MyOutputCounter++;
        return aString;
    }

    ///////////////////////////////////////////////////////////////////////
    private int GetTruncatedInt(int aInt, int aTruncate)
    {
        // Integer division truncates toward zero before RoundToInt runs, so 2345 gives 2 and then
        // 2000, and 999 gives 0.
        int aTemp = Mathf.RoundToInt(aInt / aTruncate) * aTruncate;

        return aTemp;
    }

    ///////////////////////////////////////////////////////////////////////
    private bool GetTargetCloser(float aDistanceFrom, float aDistanceTo)
    {
        bool aFlag = false;

        float aOffset = aDistanceFrom - aDistanceTo;
        // True only when the distance drops by more than 0.05, as in 0.50 to 0.44.
        if(aOffset > 0.05f) {
            aFlag = true;
        }

        return aFlag;
    }

    ///////////////////////////////////////////////////////////////////////
    private void SetDatasetTargetCloser(int aRate)
    {
        JSONClass aJsonClass = MyDatasetTargetCloser;

        int aLastShades = GetTruncatedInt(MyLastShades, SIZE_TRUNCATEINT);
        if(aJsonClass[string.Empty + aLastShades] == null) {
            aJsonClass[string.Empty + aLastShades].AsInt = 0;
        }
        aJsonClass[string.Empty + aLastShades].AsInt += aRate;
        // Max keeps a tally at zero or above even if a negative rate is passed.
        aJsonClass[string.Empty + aLastShades].AsInt = Mathf.Max(0, aJsonClass[string.Empty + aLastShades].AsInt);
    }

    ///////////////////////////////////////////////////////////////////////
    private void SetDatasetWallCloser(int aRate)
    {
        JSONClass aJsonClass = MyDatasetWallCloser;

        // Keyed by the change from before the latest completed capture, not by the latest change.
        int aLastTwoShadesDifference = GetTruncatedInt(MyLastTwoShadesDifferencePrevious, SIZE_TRUNCATEINT);
        if(aJsonClass[string.Empty + aLastTwoShadesDifference] == null) {
            aJsonClass[string.Empty + aLastTwoShadesDifference].AsInt = 0;
        }
        aJsonClass[string.Empty + aLastTwoShadesDifference].AsInt += aRate;
        aJsonClass[string.Empty + aLastTwoShadesDifference].AsInt = Mathf.Max(0, aJsonClass[string.Empty + aLastTwoShadesDifference].AsInt);
    }

    ///////////////////////////////////////////////////////////////////////
    private float GetForgeLikelihood()
    {
        string aString = string.Empty;

        int aShadeMatch  = 0;
        int aShadeTotal  = 0;

        JSONClass aJsonClass = MyDatasetTargetCloser;
        float aRandom;
        float aLikelihood = -1;
        // Returns -1 until at least five buckets exist.
        if(aJsonClass.Count < SIZE_SAMPLEBOUND) {
            return aLikelihood;
        }
        foreach(KeyValuePair<string, JSONNode> pair in aJsonClass) {
            if(pair.Key.Equals(string.Empty + GetTruncatedInt(MyLastShades, SIZE_TRUNCATEINT))) {
                aShadeMatch += aJsonClass[string.Empty + pair.Key].AsInt;
            }
            aShadeTotal += aJsonClass[string.Empty + pair.Key].AsInt;
        }

        if(aShadeTotal <= 0) {
            return aLikelihood;
        }
        if(aShadeMatch > aShadeTotal) {
            return aLikelihood;
        }
        // The share of all credits that fall in the current count's bucket; 3 of 10 gives 0.3.
        aLikelihood = (float)aShadeMatch / (float)aShadeTotal;
        aRandom = Random.value;
        if(aRandom <= aLikelihood) {
            aString = MachineMouseMaze_Player.ACTION_FORGE;
        }

        return aLikelihood;
    }

    ///////////////////////////////////////////////////////////////////////
    private float GetTurnLikelihood()
    {
        string aString = string.Empty;

        int aShadeMatch  = 0;
        int aShadeTotal  = 0;

        JSONClass aJsonClass = MyDatasetWallCloser;
        float aRandom;
        float aLikelihood = -1;
        if(aJsonClass.Count < SIZE_SAMPLEBOUND) {
            return aLikelihood;
        }
        foreach(KeyValuePair<string, JSONNode> pair in aJsonClass) {
            if(pair.Key.Equals(string.Empty + GetTruncatedInt(MyLastTwoShadesDifference, SIZE_TRUNCATEINT))) {
                aShadeMatch += aJsonClass[string.Empty + pair.Key].AsInt;
            }
            aShadeTotal += aJsonClass[string.Empty + pair.Key].AsInt;
        }

        if(aShadeTotal <= 0) {
            return aLikelihood;
        }
        if(aShadeMatch > aShadeTotal) {
            return aLikelihood;
        }
        aLikelihood = (float)aShadeMatch / (float)aShadeTotal;
        aRandom = Random.value;
        if(aRandom <= aLikelihood) {
            aString = MachineMouseMaze_Player.ACTION_TURNCLOCKWISE;
        }

        return aLikelihood;
    }

    ///////////////////////////////////////////////////////////////////////
    public void SetOutputStatus(string aAction, float aProbability)
    {
        string aString = string.Empty;

        // The chance is stored as a whole percent, so 0.3 becomes 30 and -1 becomes -100; every
        // field is stored as a string.
        aString = string.Format("{0}", Mathf.RoundToInt(aProbability * 100));

        MyOutputStatus = JSON.Parse("{}") as JSONClass;
        MyOutputStatus[KEY_COUNTER] = string.Empty + MyOutputCounter;
        MyOutputStatus[KEY_ACTION]  = aAction;
        MyOutputStatus[KEY_CHANCE]  = aString;
        MyOutputStatus[KEY_SHADE]   = string.Empty + MyLastShades;
    }
}
