/*
 * Collects pressed buttons from child Joypad_Button objects and keeps a name map of the six button
 * names. GetButtonsStates scans direct children whose names start with "Joypad Button " and
 * returns the trimmed suffix of each pressed one, e.g. "Joypad Button Left" gives "Left". SetStart
 * fills MyMapButton so that each name from GetButtonSet maps to itself.
 */
using UnityEngine;
using System;
using System.Collections;
using ES3Types;
using UnityEngine.UI;
using SimpleJSON;

public class Joypad_Controller : MonoBehaviour 
{
    public const string STATE_UP = "Up";
    public const string STATE_DOWN = "Down";
    public const string STATE_LEFT = "Left";
    public const string STATE_RIGHT = "Right";

    public const string STATE_A = "A";
    public const string STATE_B = "B";

    /// <summary>
    /// Filled in SetStart; every key equals its value.
    /// </summary>
    protected JSONClass MyMapButton;

    private void Start()
    {
        SetStart();
    }

    private void Update()
    {
        SetUpdate();
    }

    protected virtual void SetStart()
    {
        MyMapButton = GetMapButton ();
    }

    protected virtual void SetUpdate()
    {
    }

    public ArrayList GetButtonsStates()
    {
        GameObject aGo;
        ArrayList aReturns = new ArrayList();

        aGo = gameObject;

        foreach (Transform aTransform in aGo.transform)
        { 
            if(aTransform.gameObject.name.StartsWith ("Joypad Button "))
            {
                // Each child with this name prefix must carry a Joypad_Button component.
                if(aTransform.gameObject.GetComponent<Joypad_Button>().GetIsPressed())
                {
                    // Order follows the child order in the hierarchy; unpressed buttons are left
                    // out, so no press gives an empty list.
                    aReturns.Add (aTransform.gameObject.name.Replace ("Joypad Button ", string.Empty).Trim ());
                }
            }
        }

        return(aReturns);
    }

    protected JSONClass GetMapButton()
    {
        JSONClass aReturns;
        string[] aNames = GetButtonSet();

        aReturns = JSON.Parse("{}") as JSONClass;
        foreach (string aName in aNames)
        { 
            aReturns.Add (aName, aName);
        }
        
        return (aReturns);
    }

    public static string[] GetButtonSet()
    {
        // These strings match the STATE_ constants above.
        string[] aStates = { "A", "B", "Down", "Up", "Left", "Right" };
        return(aStates);
    }
}
