/*
 * Builds a language menu from a dropdown cloned from the canvas template and stores the chosen
 * language in PlayerPrefs under the langtype key. SetItems sizes the scroll content and the clone,
 * fills it from GetLangOptions, attaches SetLang and preselects the stored language through
 * GetLangIndex. All three read the same option list, so a dropdown index, a list index and a
 * stored type always refer to the same language. GetPrefLang is the static read side used by game
 * scenes, falling back to English when nothing is stored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using SimpleJSON;

public class GameMenuTwo_MainCamera : GameMenu_MainCamera {
	/// <summary>
	/// The langtext values are the labels shown in the dropdown; the langtype values are what gets
	/// stored and compared elsewhere.
	/// </summary>
	public const string FIELDKEY_LANGTEXT = "langtext";
	public const string FIELDVALUE_LANGTEXTENGLISH = "English";
	public const string FIELDVALUE_LANGTEXTCHINESE = "中文";
	public const string FIELDVALUE_LANGTEXTSPANISH = "Español";
	public const string FIELDKEY_LANGTYPE = "langtype";
	public const string FIELDVALUE_LANGTYPEENGLISH = "english";
	public const string FIELDVALUE_LANGTYPECHINESE = "chinese";
	public const string FIELDVALUE_LANGTYPESPANISH = "spanish";

	// Use this for initialization
	void Start () {
		SetStart ();
	}
	
	// Update is called once per frame
	void Update () {
		SetUpdate ();
	}

	protected override string GetModuleName () {
		string rResult = "GameMenuTwo";
		
		return rResult;
	}

	/// <summary>
	/// The canvas Text is emptied on every frame after the base update, so this menu never shows
	/// text there.
	/// </summary>
	protected override void SetUpdate () {
		base.SetUpdate ();

		if (MyUI != null) {
			GameObject aTextActual = MyUI.transform.Find (string.Format (@"{0}/{1}", "Canvas", "Text")).gameObject;

			aTextActual.GetComponent <Text> ().text = string.Empty;
		}
	}
	
	protected override void SetItems () {
		base.SetItems ();

		// An empty next scene marks this menu as having no forward target.
		MyNextScene = string.Empty;

		if (MyUI != null) {
			GameObject aUI = MyUI;
			GameObject aTemp = aUI.transform.Find (string.Format (@"{0}/{1}/{2}/{3}", "Canvas", "Scroll View", "Viewport", "Content")).gameObject;
			Vector3 v;
			Vector2 s = aTemp.GetComponent <RectTransform> ().sizeDelta;
			
			{
				// The content height is 7.5% of the screen height, for example 81 on a
				// 1080-pixel-high screen.
				s.y = Screen.height * 0.075f;
				aTemp.GetComponent <RectTransform> ().sizeDelta = s;
			}
			
			{				
				List <Dropdown.OptionData> aListData;
				Dropdown.OptionData aData;
				JSONArray aOption;
				GameObject aEach;
				
				string n = string.Format ("{0} {1}", GetModuleName (), "Language");
				
				MiniArcadeThree_MainCamera.DestroyByPrefix (n);
				
				// The template dropdown is switched on only long enough to be cloned, so the clone
				// starts active while the template stays hidden.
				aUI.transform.Find (string.Format (@"{0}/{1}", "Canvas", "Dropdown")).gameObject.SetActive (true);
				aTemp = (GameObject)GameObject.Instantiate (aUI.transform.Find (string.Format (@"{0}/{1}", "Canvas", "Dropdown")).gameObject);
				aUI.transform.Find (string.Format (@"{0}/{1}", "Canvas", "Dropdown")).gameObject.SetActive (false);
				
				aTemp.name = n;
				
				aTemp.transform.SetParent (aUI.transform.Find (string.Format (@"{0}/{1}/{2}/{3}", "Canvas", "Scroll View", "Viewport", "Content")));
				
				{
					s = aUI.transform.Find (string.Format (@"{0}/{1}", "Canvas", "Scroll View")).gameObject.GetComponent <RectTransform> ().sizeDelta;
					
					// The clone takes 75% of the scroll view's width and 20% of its height; an
					// 800x500 view gives 600x100, and the label font below becomes half the
					// height, 50.
					s = new Vector2 (s.x * 0.75f, s.y * 0.2f);
					aTemp.GetComponent <RectTransform> ().sizeDelta = s;
					
					aTemp.transform.Find ("Label").GetComponent <Text> ().fontSize = (int)(aTemp.GetComponent <RectTransform> ().sizeDelta.y * 0.5f);
				}
				
				{
					v = Vector3.zero;
					aTemp.GetComponent <RectTransform> ().anchoredPosition3D = v;
				}
				
				aTemp.transform.Find ("Template").gameObject.SetActive (true);

				// Both the item row and its label are resized to the dropdown's own size and
				// centred on their parent's midpoint.
				foreach (string aText in	new string[]	{
					string.Format (@"{0}/{1}/{2}/{3}", "Template", "Viewport", "Content", "Item"), 
					string.Format (@"{0}/{1}/{2}/{3}/{4}", "Template", "Viewport", "Content", "Item", "Item Label")
				}) {
					aEach = aTemp.transform.Find (string.Empty + aText).gameObject;
					
					{
						s = aTemp.GetComponent <RectTransform> ().sizeDelta;
						aEach.GetComponent <RectTransform> ().sizeDelta = s;
					}
					
					{
						s = Vector2.one * 0.5f;
						aEach.GetComponent <RectTransform> ().anchorMax = s;
						aEach.GetComponent <RectTransform> ().anchorMin = s;
					}
					
					{
						v = Vector3.zero;

						if (aText.Trim ().Equals (string.Format (@"{0}/{1}/{2}/{3}/{4}", "Template", "Viewport", "Content", "Item", "Item Label"))) {
							aEach.GetComponent <Text> ().fontSize = (int)(aTemp.GetComponent <RectTransform> ().sizeDelta.y * 0.5f);

							// Only the label is shifted right, by its own font size, for example
							// 50 units when the dropdown is 100 high.
							v = new Vector3 (v.x + aEach.GetComponent <Text> ().fontSize, v.y, v.z);
						}

						aEach.GetComponent <RectTransform> ().anchoredPosition3D = v;
					}
				}
				
				{
					// The opened list is made twice the dropdown's height, so 200 for a 100-high
					// dropdown.
					s = aTemp.transform.Find ("Template").GetComponent <RectTransform> ().sizeDelta;
					s.y = aTemp.GetComponent <RectTransform> ().sizeDelta.y * 2f;
					aTemp.transform.Find ("Template").GetComponent <RectTransform> ().sizeDelta = s;
				}
				
				aTemp.transform.Find ("Template").gameObject.SetActive (false);
				
				aTemp.GetComponent <Dropdown> ().ClearOptions ();
				
				aListData = new List <Dropdown.OptionData> ();
				aOption = GetLangOptions ();
				
				// Options are added in list order, so dropdown index i matches
				// GetLangOptions()[i].
				for (int i = 0; i < aOption.Count; i++) {
					aData = new Dropdown.OptionData ();
					aData.text = string.Format (@"{0}", aOption [i] [FIELDKEY_LANGTEXT].Value);
					
					aListData.Add (aData);
				}
				
				aTemp.GetComponent <Dropdown> ().AddOptions (aListData);

				// The listener is attached before the value is set below, so a preselected index
				// other than the current one also calls SetLang with that same index.
				aTemp.GetComponent <Dropdown> ().onValueChanged.AddListener (SetLang);

				// If no language is stored, or the stored one is unknown, GetLangIndex gives -1
				// rather than a list index.
				aTemp.GetComponent <Dropdown> ().value = GetLangIndex (PlayerPrefs.GetString (FIELDKEY_LANGTYPE, string.Empty));

				{
					s = Vector2.one * 0.5f;
					aTemp.GetComponent <RectTransform> ().anchorMax = s;
					aTemp.GetComponent <RectTransform> ().anchorMin = s;
				}
			}
			
			{
				aTemp = aUI.transform.Find (string.Format (@"{0}/{1}", "Canvas", "Scroll View")).gameObject;

				// This resets the scroll view to its bottom-left position, and the forced canvas
				// update applies the layout changes within this frame.
				aTemp.GetComponent <ScrollRect> ().normalizedPosition = Vector2.zero;

				Canvas.ForceUpdateCanvases ();
			}
		}

		{
			SetButtonNavigate ();
		}
	}

	/// <summary>
	/// Left empty, so this menu never changes scene through its next button.
	/// </summary>
	protected override void SetButtonNext() {
	}

	/// <summary>
	/// Returns one object per language, in the order english, chinese, spanish, each holding a
	/// langtype and its display langtext. SimpleJSON arrays ignore the key passed to Add and
	/// append, so indices run 0, 1, 2 in that order.
	/// </summary>
	public static JSONArray GetLangOptions () {
		JSONArray rResult = JSON.Parse (@"[]") as JSONArray;
		JSONClass aEach;

		foreach (string aLang in new string[] { FIELDVALUE_LANGTYPEENGLISH, FIELDVALUE_LANGTYPECHINESE, FIELDVALUE_LANGTYPESPANISH }) {
			aEach = JSON.Parse (@"{}") as JSONClass;

			{
				aEach [FIELDKEY_LANGTYPE] = new JSONData (string.Empty);
				aEach [FIELDKEY_LANGTYPE].Value = string.Empty + aLang;
			}

			{
				aEach [FIELDKEY_LANGTEXT] = new JSONData (string.Empty);
				
				if (aLang.Trim ().Equals (FIELDVALUE_LANGTYPEENGLISH)) {
					aEach [FIELDKEY_LANGTEXT].Value = FIELDVALUE_LANGTEXTENGLISH;
				}
				
				if (aLang.Trim ().Equals (FIELDVALUE_LANGTYPECHINESE)) {
					aEach [FIELDKEY_LANGTEXT].Value = FIELDVALUE_LANGTEXTCHINESE;
				}

				if (aLang.Trim ().Equals (FIELDVALUE_LANGTYPESPANISH)) {
					aEach [FIELDKEY_LANGTEXT].Value = FIELDVALUE_LANGTEXTSPANISH;
				}
			}

			{
				rResult.Add (FIELDKEY_LANGTYPE, aEach);
			}
		}

		return rResult;
	}

	/// <summary>
	/// Handles a dropdown change by storing the langtype of option aInt; for example index 1 stores
	/// "chinese".
	/// </summary>
	protected void SetLang (int aInt) {
		string aLang = PlayerPrefs.GetString (FIELDKEY_LANGTYPE, string.Empty);

		if (aLang.Trim ().Equals (string.Empty)) {
			PlayerPrefs.SetString (FIELDKEY_LANGTYPE, FIELDVALUE_LANGTYPEENGLISH);
		}

		PlayerPrefs.SetString (FIELDKEY_LANGTYPE, (string)GetLangOptions () [aInt] [FIELDKEY_LANGTYPE]);
	}

	/// <summary>
	/// Does a linear search for the first option whose trimmed langtype equals aType and returns -1
	/// when there is no match, including for an empty string.
	/// </summary>
	protected int GetLangIndex (string aType) {
		int rResult = -1;
		JSONArray aList = GetLangOptions ();

		for (int i = 0; i < aList.Count; i++) {
			if (aList[i][FIELDKEY_LANGTYPE].Value.Trim ().Equals (aType)) {
				rResult = i;

				break;
			}
		}

		return rResult;
	}

	/// <summary>
	/// An unset or whitespace-only preference reads as "english", so callers always get a language
	/// type.
	/// </summary>
	public static string GetPrefLang () {
		string rResult = PlayerPrefs.GetString (FIELDKEY_LANGTYPE, string.Empty);

		if (rResult.Trim ().Equals (string.Empty)) {
			rResult = FIELDVALUE_LANGTYPEENGLISH;
		}
		
		return rResult;
	}
	
	protected override void SetGameItems () {
	}
}
