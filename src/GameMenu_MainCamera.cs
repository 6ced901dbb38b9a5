/*
 * Builds and runs the game-selection menu. SetGameObjects finds the menu's UI object and SetItems
 * lays it out. The layout covers a square scroll view, a caption showing a looping seconds counter
 * and a half-transparent black backdrop. SetGameItems fills the scroll view with one cloned button
 * per game, and SetButtonNavigate adds cloned Next and Back arrow buttons. Every button reports
 * its own GameObject name to SetButtonClick, which matches that name against the JSON catalogue
 * from GetGameList and loads the chosen scene. The static MyBackScene and MyNextScene carry scene
 * names between menus and games.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using SimpleJSON;

/// <summary>
/// Game menu. Main camera.
/// </summary>
public class GameMenu_MainCamera : MiniArcadeThree_MainCamera
{
	#region CONSTANTS
	/// <summary>
	/// Joined to GetModuleName() with a space, e.g. "GameMenu Button Next". The result is used both
	/// as the clone's GameObject name and as the key SetButtonClick compares against.
	/// </summary>
	protected const string SUFFIX_BUTTONNEXT = "Button Next";
	protected const string SUFFIX_BUTTONBACK = "Button Back";
	#endregion

	#region GAMEITEM
	public const string GAMEITEM_SHOOTSHOOT = "ShootShoot";

	/// <summary>
	/// Keys of each catalogue entry. "gameitem" is also the middle word of every game button name,
	/// e.g. "GameMenu gameitem Hermit", which SetButtonClick parses back.
	/// </summary>
	public const string FIELDKEY_GAMEITEM = "gameitem";
	public const string FIELDKEY_GAMEDATE = "gamedate";
	public const string FIELDKEY_GAMEITEMNAME = "gameitemname";
	public const string FIELDKEY_GAMESCENENAME = "gamescenename";

	/// <summary>
	/// Each GAMEITEM_ value is compared with an entry's gameitemname field, so these strings must
	/// match exactly, after Trim, for a game to be listed, labelled or launched.
	/// </summary>
	public const string GAMEITEM_GAMETEMPLATE = "GameTemplate";
	public const string GAMEITEM_TRIPODSPINNING = "TripodSpinning";
	public const string GAMEITEM_COVERME = "CoverMe";
	public const string GAMEITEM_SABRELIGHT = "SabreLight";
	public const string GAMEITEM_NEWSHUNT = "NewsHunt";
	public const string GAMEITEM_LINEOVERDOTS = "LineOverDots";
	public const string GAMEITEM_FREELYCONFINED = "FreelyConfined";
	public const string GAMEITEM_WORDNAME = "WordName";
	public const string GAMEITEM_GOGOGO = "GoGoGo";
	public const string GAMEITEM_HANAMICHIVERSUSSAKURAGI = "HanamichiVersusSakuragi";
	public const string GAMEITEM_SMOOTHCRIMINAL = "SmoothCriminal";
	public const string GAMEITEM_RATBY = "RatBy";
	public const string GAMEITEM_RATBYBOSS = "RatByBoss";
	public const string GAMEITEM_RATBYTWO = "RatByTwo";
	public const string GAMEITEM_SCRATCHYANDITCHY = "ScratchyAndItchy";
	public const string GAMEITEM_BOARDREALITY = "BoardReality";
	public const string GAMEITEM_BOARDREALITYBOSS = "BoardRealityBoss";
	public const string GAMEITEM_BANDOFBANDITS = "BandOfBandits";
	public const string GAMEITEM_TURNNJUMP = "TurnNJump";
	public const string GAMEITEM_ROOMAFTERROOM = "RoomAfterRoom";
	public const string GAMEITEM_HERMIT = "Hermit";
	public const string GAMEITEM_MACHINEMOUSEMAZE = "MachineMouseMaze";
	#endregion

	#region PROPERTIES
	/// <summary>
	/// Cached by SetGameObjects and checked for null before every layout or update step. Everything
	/// that touches the menu UI is skipped when the object was not found.
	/// </summary>
	protected GameObject MyUI { get; set; }
    /// <summary>
    /// These are static, so their values outlive a scene load and are read by whichever menu or
    /// game camera runs next. An empty or whitespace value hides the matching arrow button.
    /// </summary>
    public static string MyBackScene { get; set; }
    public static string MyNextScene { get; set; }
    #endregion

    #region MONOBEHAVIOUR
    /// <summary>
    /// Both Unity callbacks only forward to the base class hooks. Per-frame work and setup live in
    /// the overridden Set... methods below.
    /// </summary>
    void Start ()
	{
		SetStart();
	}

	void Update ()
	{
		SetUpdate();
	}
	#endregion

	#region MiniArcadeThree_MainCamera
	/// <summary>
	/// The returned name prefixes the UI object name and every button name. A subclass that
	/// overrides it gets its own "&lt;name&gt; UI" object and "&lt;name&gt; ..." button names.
	/// </summary>
	protected override string GetModuleName()
	{
		string aResult = "GameMenu";

		return aResult;
	}

	/// <summary>
	/// The base objects are set up first. The UI lookup runs only while MyUI is still null, so a
	/// reference that was already found is kept on later calls.
	/// </summary>
	protected override void SetGameObjects()
	{
		base.SetGameObjects();

        if (MyUI == null)
		{
			MyUI = GameObject.Find(string.Format("{0} {1}", GetModuleName(), "UI"));
		}
	}

	/// <summary>
	/// A coroutine that polls once per frame until the started flag is set. It then resets MyTimer
	/// and advances it once per second, wrapping at GetTimerMax(). With the max of 10 the caption
	/// cycles 0..9, e.g. 12 seconds after start it shows 2. The loop ends as soon as the flag
	/// clears.
	/// </summary>
	protected override IEnumerator SetTimerStart()
	{
		float aSeconds = 1f;

		while (!GetMyFlagStarted())
		{
			yield return new WaitForEndOfFrame();
		}

		MyTimer = 0;
		while (GetMyFlagStarted())
		{
			MyTimer = (MyTimer + 1) % GetTimerMax();

			yield return new WaitForSeconds(aSeconds);
		}

		yield return null;
	}

	/// <summary>
	/// Base items are set first. The statics are reset only when this object is named "GameMenu
	/// Main Camera". A subclass whose object has another name keeps whatever
	/// MyBackScene/MyNextScene an earlier scene left behind.
	/// </summary>
	protected override void SetItems()
	{
		base.SetItems();

		if (gameObject.name.Trim().Equals(string.Format("{0} {1}", "GameMenu", "Main Camera")))
		{
			// On the top menu there is nowhere to go back to, so Back stays hidden and Next points
			// to the second menu scene.
			MyBackScene = string.Empty;
			MyNextScene = "scene_gamemenutwo";
		}

		GameObject lTempButton;
		Vector3 lTempPosition;
		Vector2 lTempVector2;

		#region GameMenuUI
		if (MyUI != null)
		{
			var lTempObject = MyUI;
			// Parenting the UI to the camera keeps it moving with the camera set up by the base
			// class.
			lTempObject.transform.SetParent(MyMainCamera.transform);

			//Canvas-Scroll View
			lTempButton = lTempObject.transform.Find(string.Format("{0}/{1}", "Canvas", "Scroll View")).gameObject;
			// A square at 75% of the shorter screen side, centred. On a 1080x1920 screen that is
			// 810x810. Clamped movement stops the list from overscrolling past its ends.
			lTempVector2 = new Vector2(GetShorterScreenSideLength(), GetShorterScreenSideLength());
			lTempVector2 *= 0.75f;
			lTempButton.GetComponent<RectTransform>().sizeDelta = lTempVector2;
			lTempPosition = Vector3.zero;
			lTempButton.GetComponent<RectTransform>().anchoredPosition3D = lTempPosition;
			lTempButton.GetComponent<ScrollRect>().movementType = ScrollRect.MovementType.Clamped;

			//Canvas-Text
			lTempButton = lTempObject.transform.Find(string.Format("{0}/{1}", "Canvas", "Text")).gameObject;
			lTempPosition = Vector3.zero;
			lTempButton.GetComponent<RectTransform>().anchoredPosition3D = lTempPosition;

			lTempButton.GetComponent<Text>().text = string.Empty;
            lTempButton.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
            // The font size scales with the screen: 10% of the shorter side, e.g. 108 for a
            // 1080-wide portrait screen.
            lTempButton.GetComponent<Text>().fontSize = (int)(GetShorterScreenSideLength() * 0.1f);
            lTempButton.GetComponent<Text>().color = Color.black;

			// Only the anchor's y is replaced. Both anchors are set to the same point, pinning the
			// caption near the top edge (95% height) at the x the template already had.
			lTempVector2 = lTempButton.GetComponent<RectTransform>().anchorMax;
			lTempVector2.y = Vector2.one.y * 0.95f;
			lTempButton.GetComponent<RectTransform>().anchorMax = lTempVector2;
			lTempButton.GetComponent<RectTransform>().anchorMin = lTempVector2;

			// This must run before the scroll position below. The content height is only known
			// once the buttons are built.
			SetGameItems();

			//Canvas-Scroll View
			lTempButton = lTempObject.transform.Find(string.Format("{0}/{1}", "Canvas", "Scroll View")).gameObject;
			// Normalized (0.5, 1) scrolls to the top of the content, so the first game in the list
			// is visible first.
			lTempVector2 = Vector2.one; 
			lTempVector2.x *= 0.5f; 
			lTempVector2.y *= 1.0f; 
			lTempButton.GetComponent<ScrollRect>().normalizedPosition = lTempVector2;
		}
		#endregion

		if (MyBackground != null)
		{
			var lTempObject = MyBackground;

			Vector2 lPivot = Vector2.one * 0.5f;
			Rect lRect;
			// A 4x4 texture is filled with black at alpha 0.5. It is then resized to a square of
			// min(width, height) pixels by TextureScale.Bilinear, e.g. 1080x1080, and wrapped in a
			// centre-pivot sprite before SetSpriteScreenFit is applied.
			Texture2D lTexture2D = new Texture2D(4, 4);
			Color lTempColor = Color.black;
			lTempColor.a = 0.5f;
			lTexture2D.SetPixel(0, 0, lTempColor);
			lTexture2D.SetPixels(new Color[] {
				lTempColor, lTempColor, lTempColor, lTempColor,
				lTempColor, lTempColor, lTempColor, lTempColor,
				lTempColor, lTempColor, lTempColor, lTempColor,
				lTempColor, lTempColor, lTempColor, lTempColor
			});

			int lTempInt;
			lTempInt = Mathf.Min(Screen.width, Screen.height);
			TextureScale.Bilinear(lTexture2D, lTempInt, lTempInt);
			lRect = new Rect(0, 0, lTexture2D.width, lTexture2D.height);
			lTempObject.GetComponent<SpriteRenderer>().sprite 
				= Sprite.Create(lTexture2D, lRect, lPivot);

			SetSpriteScreenFit(lTempObject);
		}

		// The arrows are built last, after the statics have been set above. Their visibility
		// depends on MyBackScene and MyNextScene.
		SetButtonNavigate();
    }

	/// <summary>
	/// The Fire1 branch only returns. Input on this menu is handled through the UI buttons' click
	/// listeners instead.
	/// </summary>
	protected override void SetControlHandle()
	{
		if (Input.GetButtonUp("Fire1"))
		{
			return;
		}
	}

	/// <summary>
	/// Runs every frame. The Escape check comes first, then the caption is rewritten with the
	/// current timer value. Format "{0} {1}" with an empty first argument yields a leading space,
	/// e.g. " 7".
	/// </summary>
	protected override void SetUpdate()
	{
		base.SetUpdate();

		SetExit();

		#region GameMenuUI
		if (MyUI != null)
		{
			GameObject lTempObject;
			var lUI = MyUI;
			//Canvas-Text
			lTempObject = lUI.transform.Find(string.Format("{0}/{1}", "Canvas", "Text")).gameObject;
			lTempObject.GetComponent<Text>().text = string.Format("{0} {1}"
				, string.Empty
				, string.Empty + MyTimer);
		}
		#endregion
	}

    /// <summary>
    /// Used as the modulus in SetTimerStart, so the counter never exceeds 9.
    /// </summary>
    protected override int GetTimerMax()
    {
        int aResult = 10;

        return aResult;
    }
	#endregion

	#region virtual
	/// <summary>
	/// Makes two clones of the hidden template at Canvas/Button, one for Next and one for Back.
	/// DestroyByPrefix is called with each clone's name first, so a rebuild starts from the same
	/// names. Each clone is reparented next to the template and sized to 7.5% of the screen height.
	/// Its label font is set to 75% of that height, e.g. 144 px height and font 108 on a 1920-high
	/// screen.
	/// </summary>
	protected virtual void SetButtonNavigate()
	{
		#region GameMenuUI
		if (MyUI == null)
		{
			return;
		}

		var lUI = MyUI;
		//Canvas-Button
		if (lUI.transform.Find(string.Format("{0}/{1}", "Canvas", "Button")).gameObject == null)
		{
			return;
		}
		#endregion

		Vector3 lTempPosition;
		Vector2 lTempVector2;
		GameObject lTempObject;
		foreach (var lTemp in new string[] { string.Format("{0} {1}", GetModuleName(), SUFFIX_BUTTONNEXT),
			string.Format("{0} {1}", GetModuleName(), SUFFIX_BUTTONBACK) })
		{
			// This uses the same name the new clone is about to receive.
			MiniArcadeThree_MainCamera.DestroyByPrefix(lTemp);

			lTempObject = (GameObject)Instantiate(lUI.transform.Find(string.Format("{0}/{1}", "Canvas", "Button")).gameObject);
			lTempObject.name = lTemp;
			lTempObject.transform.SetParent(lUI.transform.Find(string.Format("{0}/{1}", "Canvas", "Button")).parent);
			lTempPosition = Vector3.zero;
			lTempObject.GetComponent<RectTransform>().anchoredPosition3D = lTempPosition;
			lTempVector2 = lTempObject.GetComponent<RectTransform>().sizeDelta;
			lTempVector2.y = Screen.height * 0.075f;
			lTempObject.GetComponent<RectTransform>().sizeDelta = lTempVector2;
			// The Next arrow points right and the Back arrow points left. The label text is all
			// that tells the two clones apart visually.
			if (lTemp.Trim().Equals(string.Format("{0} {1}", GetModuleName(), SUFFIX_BUTTONNEXT)))
			{
				lTempObject.transform.Find("Text").gameObject
					.GetComponent<Text>().text = string.Format("{0}", "→");
			}
			if (lTemp.Trim().Equals(string.Format("{0} {1}", GetModuleName(), SUFFIX_BUTTONBACK)))
			{
				lTempObject.transform.Find("Text").gameObject
					.GetComponent<Text>().text = string.Format("{0}", "←");
			}
			lTempObject.transform.Find("Text").gameObject
				.GetComponent<Text>().alignment = TextAnchor.MiddleCenter; 
			lTempObject.transform.Find("Text").gameObject
				.GetComponent<Text>().fontSize = (int)(lTempObject.GetComponent<RectTransform>().sizeDelta.y * 0.75f); 
			lTempVector2 = lTempObject.GetComponent<RectTransform>().anchorMax;
			// Next is pinned near the bottom (5% height) and Back near the top (95% height). Both
			// keep the template's anchor x.
			if (lTemp.Trim().Equals(string.Format("{0} {1}", GetModuleName(), SUFFIX_BUTTONNEXT)))
			{
				lTempVector2.y = Vector2.one.y * 0.05f;
			}
			if (lTemp.Trim().Equals(string.Format("{0} {1}", GetModuleName(), SUFFIX_BUTTONBACK)))
			{
				lTempVector2.y = Vector2.one.y * 0.95f;
			}
			lTempObject.GetComponent<RectTransform>().anchorMax = lTempVector2;
			lTempObject.GetComponent<RectTransform>().anchorMin = lTempVector2;
			// A fresh local per iteration, so each listener captures its own clone. Capturing
			// lTempObject, which is declared outside the loop, would make every listener see the
			// last clone.
			GameObject aTemp = lTempObject;
			lTempObject.GetComponent<Button>().onClick.AddListener(delegate
			{
				SetButtonClick(aTemp.name);
			});
			// The clone is activated first, then hidden again when its target scene is null, empty
			// or only whitespace. This keeps an arrow from loading an empty scene name.
			lTempObject.SetActive(true);
			if (lTemp.Trim().Equals(string.Format("{0} {1}", GetModuleName(), SUFFIX_BUTTONNEXT)))
			{
				if (MyNextScene == null)
				{
					lTempObject.SetActive(false);
				}
				else if (MyNextScene.Trim().Equals(string.Empty))
				{
					lTempObject.SetActive(false);
				}
			}
			if (lTemp.Trim().Equals(string.Format("{0} {1}", GetModuleName(), SUFFIX_BUTTONBACK)))
			{
				if (MyBackScene == null)
				{
					lTempObject.SetActive(false);
				}
				else if (MyBackScene.Trim().Equals(string.Empty))
				{
					lTempObject.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Dispatches on the clicked button's name. The two arrow names are checked first. Otherwise
	/// the name is compared with "&lt;module&gt; gameitem &lt;gameitemname&gt;" for each catalogue
	/// entry. A null name returns at once, and a name matching nothing does nothing.
	/// </summary>
	protected virtual void SetButtonClick(string aName)
	{
		if (aName == null)
		{
			return;
		}

		if (aName.Trim().Equals(string.Format("{0} {1}", GetModuleName(), SUFFIX_BUTTONNEXT)))
		{
			SetButtonNext();
			return;
		}
		if (aName.Trim().Equals(string.Format("{0} {1}", GetModuleName(), SUFFIX_BUTTONBACK)))
		{
			SetButtonBack();
			return;
		}

		#region GAMEITEM
		JSONArray lJa;
		// The active scene name is captured before any load, so the game can return here through
		// MyBackScene.
		string lTempString = SceneManager.GetActiveScene().name;
		string lNext = string.Empty;

		// The full catalogue is searched, not the reduced list shown on screen, so a button for
		// any catalogued game resolves.
		lJa = GetGameList();
		for (int i = 0; i < lJa.Count; i++)
		{
			var lGameItem = string.Empty + lJa[i][FIELDKEY_GAMEITEM][FIELDKEY_GAMEITEMNAME].Value;
			if (aName.Trim().Equals(string.Format("{0} {1} {2}"
				, string.Empty + GetModuleName(), FIELDKEY_GAMEITEM, string.Empty + lGameItem)))
			{
				// For every recognised game the same pair is stored: back is this menu, next is
				// the game's scene. The chosen type is only recorded in lCamera.
				lNext = string.Empty + lJa[i][FIELDKEY_GAMEITEM][FIELDKEY_GAMESCENENAME].Value;
				var lCamera = default(System.Type);

				if (lGameItem.Trim().Equals(GAMEITEM_GAMETEMPLATE))
				{
					lCamera = typeof(GameTemplate_MainCamera);
					MyBackScene = lTempString;
					MyNextScene = lNext;
				}

				if (lGameItem.Trim().Equals(GAMEITEM_SHOOTSHOOT))
				{
					lCamera = typeof(ShootShoot_MainCamera);
					MyBackScene = lTempString;
					MyNextScene = lNext;
				}

				if (lGameItem.Trim().Equals(GAMEITEM_TRIPODSPINNING))
				{
					lCamera = typeof(TripodSpinning_MainCamera);
					MyBackScene = lTempString;
					MyNextScene = lNext;
				}

				if (lGameItem.Trim().Equals(GAMEITEM_COVERME))
				{
					lCamera = typeof(CoverMe_MainCamera);
					MyBackScene = lTempString;
					MyNextScene = lNext;
				}

				if (lGameItem.Trim().Equals(GAMEITEM_SABRELIGHT))
				{
					lCamera = typeof(SabreLight_MainCamera);
					MyBackScene = lTempString;
					MyNextScene = lNext;
				}

				if (lGameItem.Trim().Equals(GAMEITEM_NEWSHUNT))
				{
					lCamera = typeof(NewsHunt_MainCamera);
					MyBackScene = lTempString;
					MyNextScene = lNext;
				}

				if (lGameItem.Trim().Equals(GAMEITEM_LINEOVERDOTS))
				{
					lCamera = typeof(LineOverDots_MainCamera);
					MyBackScene = lTempString;
					MyNextScene = lNext;
				}

				if (lGameItem.Trim().Equals(GAMEITEM_FREELYCONFINED))
				{
					lCamera = typeof(FreelyConfined_MainCamera);
					MyBackScene = lTempString;
					MyNextScene = lNext;
				}

				if (lGameItem.Trim().Equals(GAMEITEM_WORDNAME))
				{
					lCamera = typeof(WordName_MainCamera);
					MyBackScene = lTempString;
					MyNextScene = lNext;
				}

				if (lGameItem.Trim().Equals(GAMEITEM_GOGOGO))
				{
					lCamera = typeof(GoGoGo_MainCamera);
					MyBackScene = lTempString;
					MyNextScene = lNext;
				}

				if (lGameItem.Trim().Equals(GAMEITEM_HANAMICHIVERSUSSAKURAGI))
				{
					lCamera = typeof(HanamichiVersusSakuragi_MainCamera);
					MyBackScene = lTempString;
					MyNextScene = lNext;
				}

				if (lGameItem.Trim().Equals(GAMEITEM_SMOOTHCRIMINAL))
				{
					lCamera = typeof(SmoothCriminal_MainCamera);
					MyBackScene = lTempString;
					MyNextScene = lNext;
				}

				if (lGameItem.Trim().Equals(GAMEITEM_RATBY))
				{
					lCamera = typeof(RatBy_MainCamera);
					MyBackScene = lTempString;
					MyNextScene = lNext;
				}

				if (lGameItem.Trim().Equals(GAMEITEM_RATBYBOSS))
				{
					lCamera = typeof(RatByBoss_MainCamera);
					MyBackScene = lTempString;
					MyNextScene = lNext;
				}

				if (lGameItem.Trim().Equals(GAMEITEM_RATBYTWO))
				{
					lCamera = typeof(RatByTwo_MainCamera);
					MyBackScene = lTempString;
					MyNextScene = lNext;
				}

				if (lGameItem.Trim().Equals(GAMEITEM_SCRATCHYANDITCHY))
				{
					lCamera = typeof(ScratchyAndItchy_MainCamera);
					MyBackScene = lTempString;
					MyNextScene = lNext;
				}

				if (lGameItem.Trim().Equals(GAMEITEM_BOARDREALITY))
				{
					lCamera = typeof(BoardReality_MainCamera);
					MyBackScene = lTempString;
					MyNextScene = lNext;
				}

				if (lGameItem.Trim().Equals(GAMEITEM_BOARDREALITYBOSS))
				{
					lCamera = typeof(BoardRealityBoss_MainCamera);
					MyBackScene = lTempString;
					MyNextScene = lNext;
				}

				if (lGameItem.Trim().Equals(GAMEITEM_BANDOFBANDITS))
				{
					lCamera = typeof(BandOfBandits_MainCamera);
					MyBackScene = lTempString;
					MyNextScene = lNext;
				}

				if (lGameItem.Trim().Equals(GAMEITEM_TURNNJUMP))
				{
					lCamera = typeof(TurnNJump_MainCamera);
					MyBackScene = lTempString;
					MyNextScene = lNext;
				}

				if (lGameItem.Trim().Equals(GAMEITEM_ROOMAFTERROOM))
				{
					lCamera = typeof(RoomAfterRoom_MainCamera);
					MyBackScene = lTempString;
					MyNextScene = lNext;
				}

				if (lGameItem.Trim().Equals(GAMEITEM_HERMIT))
				{
					lCamera = typeof(Hermit_MainCamera);
					MyBackScene = lTempString;
					MyNextScene = lNext;
				}

				if (lGameItem.Trim().Equals(GAMEITEM_MACHINEMOUSEMAZE))
				{
					lCamera = typeof(MachineMouseMaze_MainCamera);
					MyBackScene = lTempString;
					MyNextScene = lNext;
				}

				if (lCamera != null)
				{
				}

				// The scene is loaded whether or not a branch above matched. The loop stops at the
				// first matching entry.
				SceneManager.LoadScene(lNext);

				break;
			}
		}
		#endregion
	}

	/// <summary>
	/// Loads whatever MyBackScene holds without changing it.
	/// </summary>
	protected virtual void SetButtonBack()
	{
		SceneManager.LoadScene(MyBackScene);
	}

	/// <summary>
	/// The current scene is recorded as the back target before leaving, so the next scene's Back
	/// arrow returns here.
	/// </summary>
	protected virtual void SetButtonNext()
	{
		MyBackScene = SceneManager.GetActiveScene().name;
		SceneManager.LoadScene(MyNextScene);
	}

	/// <summary>
	/// Builds a new array on every call from the name list below, one entry per name in that order.
	/// Each entry is {"gameitem": {gamedate, gameitemname, langtype{english, chinese, spanish},
	/// gamescenename}}. Every field is created empty first, so a name with no matching branch still
	/// yields a complete entry with empty strings.
	/// </summary>
	public static JSONArray GetGameList()
	{
		JSONArray aResult = JSONNode.Parse(@"[]") as JSONArray;
		JSONClass lJc;
		foreach (var lTemp in new string[] { 
			GAMEITEM_TRIPODSPINNING, 
			GAMEITEM_COVERME, 
			GAMEITEM_SABRELIGHT, 
			GAMEITEM_LINEOVERDOTS, 
			GAMEITEM_FREELYCONFINED, 
			GAMEITEM_WORDNAME, 
			GAMEITEM_GOGOGO, 
			GAMEITEM_HANAMICHIVERSUSSAKURAGI, 
			GAMEITEM_SMOOTHCRIMINAL, 
			GAMEITEM_RATBY, 
			GAMEITEM_RATBYBOSS, 
			GAMEITEM_RATBYTWO, 
			GAMEITEM_SCRATCHYANDITCHY, 
			GAMEITEM_BOARDREALITY, 
			GAMEITEM_BOARDREALITYBOSS, 
			GAMEITEM_BANDOFBANDITS, 
			GAMEITEM_TURNNJUMP, 
			GAMEITEM_ROOMAFTERROOM, 
			GAMEITEM_HERMIT, 
			GAMEITEM_MACHINEMOUSEMAZE, 
		})
		{
			// Each entry gets its own fresh object. Reusing one object would make every array slot
			// refer to the same node.
			lJc = JSONNode.Parse(@"{}") as JSONClass;
			lJc[FIELDKEY_GAMEITEM] = new JSONClass();
			lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMEDATE] = new JSONData(string.Empty);
			lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMEITEMNAME] = new JSONData(string.Empty);
			lJc[FIELDKEY_GAMEITEM]["langtype"] = new JSONClass();
			lJc[FIELDKEY_GAMEITEM]["langtype"]["english"] = new JSONData(string.Empty);
			lJc[FIELDKEY_GAMEITEM]["langtype"]["chinese"] = new JSONData(string.Empty);
			lJc[FIELDKEY_GAMEITEM]["langtype"]["spanish"] = new JSONData(string.Empty);
			lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMESCENENAME] = new JSONData(string.Empty);

			// Only the branch whose constant equals the current name fills the entry. Where a
			// branch assigns a field twice, the later value is the one stored.
			if (lTemp.Trim().Equals(string.Format("{0}", GAMEITEM_SHOOTSHOOT)))
			{
				lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMEDATE].Value = @"2015-12-13 10:13:00";
				lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMEITEMNAME].Value = GAMEITEM_SHOOTSHOOT;
				lJc[FIELDKEY_GAMEITEM]["langtype"]["english"].Value = @"shootshoot";
				lJc[FIELDKEY_GAMEITEM]["langtype"]["chinese"].Value = @"射射";
				lJc[FIELDKEY_GAMEITEM]["langtype"]["spanish"].Value = @"disparar disparar";
				lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMESCENENAME].Value = @"scene_shootshoot";
			}

			if (lTemp.Trim().Equals(string.Format("{0}", GAMEITEM_GAMETEMPLATE)))
			{
				lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMEDATE].Value = @"2015-12-13 11:20:00";
				lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMEITEMNAME].Value = GAMEITEM_GAMETEMPLATE;
				lJc[FIELDKEY_GAMEITEM]["langtype"]["english"].Value = @"gametemplate";
				lJc[FIELDKEY_GAMEITEM]["langtype"]["chinese"].Value = @"遊戲模板";
				lJc[FIELDKEY_GAMEITEM]["langtype"]["spanish"].Value = @"plantilla de juego";
				lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMESCENENAME].Value = @"scene_gametemplate";
			}

			if (lTemp.Trim().Equals(string.Format("{0}", GAMEITEM_TRIPODSPINNING)))
			{
				lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMEDATE].Value = @"2015-12-15 17:48:00";
				lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMEITEMNAME].Value = string.Empty + lTemp;
				lJc[FIELDKEY_GAMEITEM]["langtype"]["english"].Value = @"tripod spinning";
				lJc[FIELDKEY_GAMEITEM]["langtype"]["chinese"].Value = @"轉鼎";
				lJc[FIELDKEY_GAMEITEM]["langtype"]["spanish"].Value = @"trípode hilatura";
				lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMESCENENAME].Value = @"scene_tripodspinning";
			}

			if (lTemp.Trim().Equals(string.Format("{0}", GAMEITEM_COVERME)))
			{
				lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMEDATE].Value = @"2015-12-20 14:28:00";
				lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMEITEMNAME].Value = string.Empty + lTemp;
				lJc[FIELDKEY_GAMEITEM]["langtype"]["english"].Value = @"cover me";
				lJc[FIELDKEY_GAMEITEM]["langtype"]["chinese"].Value = @"掩護我";
				lJc[FIELDKEY_GAMEITEM]["langtype"]["spanish"].Value = @"cubrirme";
				lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMESCENENAME].Value = @"scene_coverme";
			}

			if (lTemp.Trim().Equals(string.Format("{0}", GAMEITEM_SABRELIGHT)))
			{
				lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMEDATE].Value = @"2015-12-23 10:54:00";
				lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMEITEMNAME].Value = string.Empty + lTemp;
				lJc[FIELDKEY_GAMEITEM]["langtype"]["english"].Value = @"sabrelight vs. boomerang";
				lJc[FIELDKEY_GAMEITEM]["langtype"]["chinese"].Value = @"軍刀光對決回力鏢";
				lJc[FIELDKEY_GAMEITEM]["langtype"]["spanish"].Value = @"luz sable contra boomerang";
				lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMESCENENAME].Value = @"scene_sabrelight";
			}

			if (lTemp.Trim().Equals(string.Format("{0}", GAMEITEM_NEWSHUNT)))
			{
				lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMEDATE].Value = @"2016-01-03 09:28:00";
				lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMEITEMNAME].Value = string.Empty + lTemp;
				lJc[FIELDKEY_GAMEITEM]["langtype"]["english"].Value = @"news hunt";
				lJc[FIELDKEY_GAMEITEM]["langtype"]["chinese"].Value = @"新聞獵人";
				lJc[FIELDKEY_GAMEITEM]["langtype"]["spanish"].Value = @"la caza de noticias";
				lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMESCENENAME].Value = @"scene_newshunt";
			}

			if (lTemp.Trim().Equals(string.Format("{0}", GAMEITEM_LINEOVERDOTS)))
			{
				lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMEDATE].Value = @"2016-06-25 21:07:00";
				lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMEITEMNAME].Value = string.Empty + lTemp;
				lJc[FIELDKEY_GAMEITEM]["langtype"]["english"].Value = @"line over dots";
				lJc[FIELDKEY_GAMEITEM]["langtype"]["chinese"].Value = @"將點連接";
				lJc[FIELDKEY_GAMEITEM]["langtype"]["spanish"].Value = @"Une los puntos";
				lJc[FIELDKEY_GAMEITEM]["langtype"]["english"].Value = @"my constellation";
				lJc[FIELDKEY_GAMEITEM]["langtype"]["chinese"].Value = @"我的星座";
				lJc[FIELDKEY_GAMEITEM]["langtype"]["spanish"].Value = @"mi constelación";
				lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMESCENENAME].Value = @"scene_lineoverdots";
			}

			if (lTemp.Trim().Equals(string.Format("{0}", GAMEITEM_FREELYCONFINED)))
			{
				lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMEDATE].Value = @"2016-07-17 10:39:00";
				lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMEITEMNAME].Value = string.Empty + lTemp;
				lJc[FIELDKEY_GAMEITEM]["langtype"]["english"].Value = @"freely confined";
				lJc[FIELDKEY_GAMEITEM]["langtype"]["chinese"].Value = @"界限內裡的空間";
				lJc[FIELDKEY_GAMEITEM]["langtype"]["spanish"].Value = @"confinados libremente";
				lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMESCENENAME].Value = @"scene_freelyconfined";
			}

			if (lTemp.Trim().Equals(string.Format("{0}", GAMEITEM_WORDNAME)))
			{
				lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMEDATE].Value = @"2016-07-22 17:30:00";
				lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMEITEMNAME].Value = string.Empty + lTemp;
				lJc[FIELDKEY_GAMEITEM]["langtype"]["english"].Value = @"wordname";
				lJc[FIELDKEY_GAMEITEM]["langtype"]["chinese"].Value = @"字名";
				lJc[FIELDKEY_GAMEITEM]["langtype"]["spanish"].Value = @"nombre de la palabra";
				lJc[FIELDKEY_GAMEITEM]["langtype"]["english"].Value = @"see stars";
				lJc[FIELDKEY_GAMEITEM]["langtype"]["chinese"].Value = @"眼冒金星";
				lJc[FIELDKEY_GAMEITEM]["langtype"]["spanish"].Value = @"ver las estrellas";
				lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMESCENENAME].Value = @"scene_wordname";
			}

			if (lTemp.Trim().Equals(string.Format("{0}", GAMEITEM_GOGOGO)))
			{
				lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMEDATE].Value = @"2016-07-25 09:49:00";
				lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMEITEMNAME].Value = string.Empty + lTemp;
				lJc[FIELDKEY_GAMEITEM]["langtype"]["english"].Value = @"gogogo";
				lJc[FIELDKEY_GAMEITEM]["langtype"]["chinese"].Value = @"去去去";
				lJc[FIELDKEY_GAMEITEM]["langtype"]["spanish"].Value = @"Ve! Ve! Ve";
				lJc[FIELDKEY_GAMEITEM]["langtype"]["english"].Value = @"gogogo";
				lJc[FIELDKEY_GAMEITEM]["langtype"]["chinese"].Value = @"衝啊";
				lJc[FIELDKEY_GAMEITEM]["langtype"]["spanish"].Value = @"ve ve ve";
				lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMESCENENAME].Value = @"scene_gogogo";
			}

			if (lTemp.Trim().Equals(string.Format("{0}", GAMEITEM_HANAMICHIVERSUSSAKURAGI)))
			{
				lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMEDATE].Value = @"2016-09-02 09:15:00";
				lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMEITEMNAME].Value = string.Empty + lTemp;
				lJc[FIELDKEY_GAMEITEM]["langtype"]["english"].Value = @"hanamichi vs. sakuragi";
				lJc[FIELDKEY_GAMEITEM]["langtype"]["chinese"].Value = @"桜木與花道";
				lJc[FIELDKEY_GAMEITEM]["langtype"]["spanish"].Value = @"Hanamichi Sakuragi frente";
				lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMESCENENAME].Value = @"scene_hanamichiversussakuragi";
			}

			if (lTemp.Trim().Equals(string.Format("{0}", GAMEITEM_SMOOTHCRIMINAL)))
			{
				lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMEDATE].Value = @"2016-09-02 17:24:00"; 
				lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMEITEMNAME].Value = string.Empty + lTemp;
				lJc[FIELDKEY_GAMEITEM]["langtype"]["english"].Value = @"smooth criminal"; 
				lJc[FIELDKEY_GAMEITEM]["langtype"]["chinese"].Value = @"犯罪高手";
				lJc[FIELDKEY_GAMEITEM]["langtype"]["spanish"].Value = @"criminal tranquilo";
				lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMESCENENAME].Value = @"scene_smoothcriminal";
			}

			if (lTemp.Trim().Equals(string.Format("{0}", GAMEITEM_RATBY)))
			{
				lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMEDATE].Value = @"2016-09-11 12:46:00";
				lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMEITEMNAME].Value = string.Empty + lTemp;
				lJc[FIELDKEY_GAMEITEM]["langtype"]["english"].Value = @"rat by"; 
				lJc[FIELDKEY_GAMEITEM]["langtype"]["chinese"].Value = @"路人老鼠";
				lJc[FIELDKEY_GAMEITEM]["langtype"]["spanish"].Value = @"rata transeúnte";
				lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMESCENENAME].Value = @"scene_ratby";
			}

			if (lTemp.Trim().Equals(string.Format("{0}", GAMEITEM_RATBYBOSS)))
			{
				lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMEDATE].Value = @"2016-09-11 19:05:00";
				lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMEITEMNAME].Value = string.Empty + lTemp;
				lJc[FIELDKEY_GAMEITEM]["langtype"]["english"].Value = @"rat by boss";
				lJc[FIELDKEY_GAMEITEM]["langtype"]["chinese"].Value = @"路人鼠老大";
				lJc[FIELDKEY_GAMEITEM]["langtype"]["spanish"].Value = @"jefe de rata transeúnte";
				lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMESCENENAME].Value = @"scene_ratbyboss";
			}

			if (lTemp.Trim().Equals(string.Format("{0}", GAMEITEM_RATBYTWO)))
			{
				lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMEDATE].Value = @"2016-09-16 12:36:00";
				lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMEITEMNAME].Value = string.Empty + lTemp;
				lJc[FIELDKEY_GAMEITEM]["langtype"]["english"].Value = @"rat by 2";
				lJc[FIELDKEY_GAMEITEM]["langtype"]["chinese"].Value = @"路人老鼠 2";
				lJc[FIELDKEY_GAMEITEM]["langtype"]["spanish"].Value = @"rata transeúnte 2";
				lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMESCENENAME].Value = @"scene_ratbytwo";
			}

			if (lTemp.Trim().Equals(string.Format("{0}", GAMEITEM_SCRATCHYANDITCHY)))
			{
				lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMEDATE].Value = @"2016-10-03 17:02:00";
				lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMEITEMNAME].Value = string.Empty + lTemp;
				lJc[FIELDKEY_GAMEITEM]["langtype"]["english"].Value = @"itching couple";
				lJc[FIELDKEY_GAMEITEM]["langtype"]["chinese"].Value = @"瘙癢情侶";
				lJc[FIELDKEY_GAMEITEM]["langtype"]["spanish"].Value = @"picazón pareja";
				lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMESCENENAME].Value = @"scene_scratchyanditchy";
			}

			if (lTemp.Trim().Equals(string.Format("{0}", GAMEITEM_BOARDREALITY)))
			{
				lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMEDATE].Value = @"2016-10-16 12:38:00";
				lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMEITEMNAME].Value = string.Empty + lTemp;
				lJc[FIELDKEY_GAMEITEM]["langtype"]["english"].Value = @"board reality";
				lJc[FIELDKEY_GAMEITEM]["langtype"]["chinese"].Value = @"棋盤現實";
				lJc[FIELDKEY_GAMEITEM]["langtype"]["spanish"].Value = @"tablero de la realidad";
				lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMESCENENAME].Value = @"scene_boardreality";
			}

			if (lTemp.Trim().Equals(string.Format("{0}", GAMEITEM_BOARDREALITYBOSS)))
			{
				lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMEDATE].Value = @"2016-10-16 22:32:00";
				lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMEITEMNAME].Value = string.Empty + lTemp;
				lJc[FIELDKEY_GAMEITEM]["langtype"]["english"].Value = @"board reality boss";
				lJc[FIELDKEY_GAMEITEM]["langtype"]["chinese"].Value = @"棋盤現實大佬";
				lJc[FIELDKEY_GAMEITEM]["langtype"]["spanish"].Value = @"tablero de la realidad jefe";
				lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMESCENENAME].Value = @"scene_boardrealityboss";
			}

			if (lTemp.Trim().Equals(string.Format("{0}", GAMEITEM_BANDOFBANDITS)))
			{
				lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMEDATE].Value = @"2016-10-21 20:36:00";
				lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMEITEMNAME].Value = string.Empty + lTemp;
				lJc[FIELDKEY_GAMEITEM]["langtype"]["english"].Value = @"band of bandits";
				lJc[FIELDKEY_GAMEITEM]["langtype"]["chinese"].Value = @"寇幫";
				lJc[FIELDKEY_GAMEITEM]["langtype"]["spanish"].Value = @"grupo de bandidos";
				lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMESCENENAME].Value = @"scene_bandofbandits";
			}

			if (lTemp.Trim().Equals(string.Format("{0}", GAMEITEM_TURNNJUMP)))
			{
				lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMEDATE].Value = @"2016-11-04 10:58:00";
				lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMEITEMNAME].Value = string.Empty + lTemp;
				lJc[FIELDKEY_GAMEITEM]["langtype"]["english"].Value = @"turn 'n' jump";
				lJc[FIELDKEY_GAMEITEM]["langtype"]["chinese"].Value = @"轉身跳";
				lJc[FIELDKEY_GAMEITEM]["langtype"]["spanish"].Value = @"Dar la vuelta y saltar";
				lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMESCENENAME].Value = @"scene_turnnjump";
			}

			if (lTemp.Trim().Equals(string.Empty + GAMEITEM_ROOMAFTERROOM))
			{
				lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMEDATE].Value = @"2017-02-17 15:34:00";
				lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMEITEMNAME].Value = string.Empty + lTemp;
				lJc[FIELDKEY_GAMEITEM]["langtype"]["english"].Value = @"room after room";
				lJc[FIELDKEY_GAMEITEM]["langtype"]["chinese"].Value = @"房間後";
				lJc[FIELDKEY_GAMEITEM]["langtype"]["spanish"].Value = @"Cuarto tras cuarto"; 
				lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMESCENENAME].Value = @"scene_roomafterroom";
			}

			if (lTemp.Trim().Equals(string.Empty + GAMEITEM_HERMIT))
			{
				lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMEDATE].Value = @"2018-05-09 16:38:00";
				lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMEITEMNAME].Value = string.Empty + lTemp;
				lJc[FIELDKEY_GAMEITEM]["langtype"]["english"].Value = @"hermit";
				lJc[FIELDKEY_GAMEITEM]["langtype"]["chinese"].Value = @"隱士";
				lJc[FIELDKEY_GAMEITEM]["langtype"]["spanish"].Value = @"ermitaño";
				lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMESCENENAME].Value = @"scene_hermit";
			}

			if (lTemp.Trim().Equals(string.Empty + GAMEITEM_MACHINEMOUSEMAZE))
			{
				lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMEDATE].Value = @"2018-05-29 11:42:00";
				lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMEDATE].Value = @"2018-05-31 16:26:00";
				lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMEITEMNAME].Value = string.Empty + lTemp;
				lJc[FIELDKEY_GAMEITEM]["langtype"]["english"].Value = @"machine mouse maze";
				lJc[FIELDKEY_GAMEITEM]["langtype"]["chinese"].Value = @"機械老鼠迷宮";
				lJc[FIELDKEY_GAMEITEM]["langtype"]["spanish"].Value = @"laberinto de ratón de máquina";
				lJc[FIELDKEY_GAMEITEM][FIELDKEY_GAMESCENENAME].Value = @"scene_machinemousemaze";
			}

			// Every entry is appended, even one left with empty fields.
			aResult.Add(lJc);
		}

		return aResult;
	}

	/// <summary>
	/// Lays out the scrolling game list. Earlier game buttons are cleared by prefix. The template
	/// height is set to 7.5% of the screen height before cloning, so every clone inherits it. The
	/// Content rect is sized to count × button height, e.g. 4 games × 144 = 576. Each clone is
	/// anchored and pivoted at bottom-centre and placed at (count − i − 1) × height, so entry 0
	/// sits at the top (432) and the last at 0.
	/// </summary>
	protected virtual void SetGameItems()
	{
		#region GameMenuUI
		if (MyUI == null)
		{
			return;
		}

		GameObject lTempButton;
		var lUI = MyUI;
		//Canvas-Button
		if( lUI.transform.Find(string.Format("{0}/{1}", "Canvas", "Button")).gameObject == null )
		{
			return;
		}
		#endregion

		// The prefix "GameMenu gameitem" matches the names given to the clones below.
		MiniArcadeThree_MainCamera.DestroyByPrefix(string.Format("{0} {1}", GetModuleName(), FIELDKEY_GAMEITEM));

		Vector3 lTempPosition;
		Vector2 lTempVector2;
		JSONArray lGameList = GetGameList();
		// Only the games chosen in GetProcessedGameList are shown, in its order.
		lGameList = GetProcessedGameList(lGameList);
		lTempButton = lUI.transform.Find(string.Format("{0}/{1}", "Canvas", "Button")).gameObject;
		lTempVector2 = lTempButton.GetComponent<RectTransform>().sizeDelta;
		lTempVector2.y = Screen.height * 0.075f;
		lTempButton.GetComponent<RectTransform>().sizeDelta = lTempVector2;
		lTempButton.transform.Find("Text").gameObject
			.GetComponent<Text>().fontSize = (int)(lTempButton.GetComponent<RectTransform>().sizeDelta.y * 0.75f);
		lTempVector2 = lTempButton.GetComponent<RectTransform>().sizeDelta;
		lTempVector2.y = ((lGameList.Count) * lTempButton.GetComponent<RectTransform>().sizeDelta.y) * 1f; 
		// Content width is set to a fixed 0.10. Each clone's own width is set to the Scroll View's
		// width further down.
		lTempVector2.x = 0.10f;
		lTempButton = lUI.transform.Find(string.Format("{0}/{1}/{2}/{3}"
			, "Canvas", "Scroll View", "Viewport", "Content")).gameObject;
		lTempButton.GetComponent<RectTransform>().sizeDelta = lTempVector2;
		GameObject lTempObject;
		for (int i = 0; i < lGameList.Count; i++)
		{
			var lGameItem = string.Empty + lGameList[i][FIELDKEY_GAMEITEM][FIELDKEY_GAMEITEMNAME].Value;
			var lTemp = string.Format("{0} {1} {2}", GetModuleName(), FIELDKEY_GAMEITEM, lGameItem);
			lTempObject = (GameObject)Instantiate(lUI.transform.Find(string.Format("{0}/{1}", "Canvas", "Button")).gameObject);
			lTempObject.name = lTemp;
			lTempObject.transform.SetParent(lUI.transform.Find(string.Format("{0}/{1}/{2}/{3}"
				, "Canvas", "Scroll View", "Viewport", "Content")));
			lTempVector2 = Vector2.one;
			lTempVector2 = new Vector2(lTempVector2.x * 0.5f, lTempVector2.y * 0f);
			lTempObject.GetComponent<RectTransform>().pivot = lTempVector2;
			lTempObject.GetComponent<RectTransform>().anchorMax = lTempVector2;
			lTempObject.GetComponent<RectTransform>().anchorMin = lTempVector2;
			lTempPosition = Vector3.zero;
			lTempPosition = new Vector3(lTempPosition.x, 
				(lGameList.Count - i - 1) * (lTempObject.GetComponent<RectTransform>().sizeDelta.y * 1) , 
				lTempPosition.z);
			lTempObject.GetComponent<RectTransform>().anchoredPosition3D = lTempPosition;
			lTempObject.transform.Find("Text").gameObject
				.GetComponent<Text>().text = lGameList[i][FIELDKEY_GAMEITEM]["langtype"][GameMenuTwo_MainCamera.GetPrefLang()].Value;
			lTempObject.transform.Find("Text").gameObject
				.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
			// A per-iteration copy keeps each listener bound to its own clone. The clone's name is
			// what SetButtonClick parses.
			GameObject aTemp = lTempObject;
			lTempObject.GetComponent<Button>().onClick.AddListener(delegate
			{
				SetButtonClick(aTemp.name);
			});
			lTempVector2 = lTempObject.GetComponent<RectTransform>().sizeDelta;
			lTempVector2.x = lUI.transform.Find(string.Format("{0}/{1}"
				, "Canvas", "Scroll View")).gameObject.GetComponent<RectTransform>().sizeDelta.x;
			lTempObject.GetComponent<RectTransform>().sizeDelta = lTempVector2;
			lTempObject.SetActive(true);
		}
	}

	/// <summary>
	/// Returns a subset of aJa in the order of lGames, not in aJa's order. Each name adds at most
	/// one entry, the first match, and names absent from aJa are skipped. For example, if Hermit
	/// were missing from aJa, the result would hold three entries.
	/// </summary>
	private JSONArray GetProcessedGameList(JSONArray aJa)
	{
		JSONArray aResult = JSONNode.Parse(@"[]") as JSONArray;
		var lGames = new string[] {
			GAMEITEM_BANDOFBANDITS,
			GAMEITEM_TURNNJUMP,
			GAMEITEM_HERMIT,
			GAMEITEM_MACHINEMOUSEMAZE,
		};
		string lTemp;

		foreach (var lGameItem in lGames)
		{
			for (int i = 0; i < aJa.Count; i++)
			{
				lTemp = string.Format("{0}", aJa[i][FIELDKEY_GAMEITEM][FIELDKEY_GAMEITEMNAME].Value);
				if (lTemp.Trim().Equals(string.Empty + lGameItem))
				{
					aResult.Add(aJa[i]);
					break;
				}
			}
		}


		return aResult;
	}

	/// <summary>
	/// Returns the position of aGameItem in the full GetGameList order, or -1 when no entry's name
	/// matches after trimming the argument. The argument must not be null, since Trim is called on
	/// it.
	/// </summary>
	protected int GetGameItemIndex(string aGameItem)
	{
		JSONArray lJa;
		int aResult = -1;

		lJa = GetGameList();
		for (int i = 0; i < lJa.Count; i++)
		{
			if (aGameItem.Trim().Equals(string.Empty + lJa[i][FIELDKEY_GAMEITEM][FIELDKEY_GAMEITEMNAME].Value))
			{
				aResult = i;
				break;
			}
		}

		return aResult;
	}

	/// <summary>
	/// The Escape key-up is checked. On Android, where the back button reports as Escape, the
	/// current activity is sent to the background through JNI with moveTaskToBack(true), so the app
	/// keeps running. Every other platform calls Application.Quit.
	/// </summary>
	private void SetExit()
	{
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			if(Application.platform == RuntimePlatform.Android)
			{
				AndroidJavaObject aActivity = new AndroidJavaClass(@"com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>(@"currentActivity");
				aActivity.Call<bool>("moveTaskToBack", new object[] { true });
			}
			else
			{
				Application.Quit();
			}
		}
	}
	#endregion
}
