using UnityEngine;

/// <summary>
/// Same template game; only the module name differs, so scene lookups use the GoGoGo prefix.
/// </summary>
public class GoGoGo_MainCamera : GameTemplate_MainCamera {
	// Use this for initialization
	void Start () {
		SetStart ();
	}
	
	// Update is called once per frame
	void Update () {
		SetUpdate ();
	}

	protected override string GetModuleName () {
		string rResult = GAMEITEM_GOGOGO;
		
		return rResult;
	}
}
