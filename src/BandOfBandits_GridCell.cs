/*
 * Sets up one board cell: its square sprite, its position from the "x,y" in its own name, its
 * colliders and a hidden label, and it reports whether anything sits in its container.
 * SetGameObjects finds the "quad" child, the "id" child under it, and the background used for
 * sizing. SetItems then draws a 4×4 texture in a single green shade with a random green level,
 * rescales it to the background size divided by 11, and shrinks the quad to one eleventh of the
 * screen-fit scale. The grid calls IsCellOccupied to choose empty cells and to find players.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

public class BandOfBandits_GridCell : BandOfBandits_MainCamera {

	public const string NAME_CONTAINER = "container";
	private const int MAX_SIDES = BandOfBandits_Grid.MAX_SIDES;

	private GameObject MyQuad { set; get; }
	private GameObject MyId { set; get; }

	private void Start () {

		SetStart ();
	} // fun

	private void Update (){

		SetUpdate ();
	} // fun

	protected override void SetReset(){

		SetItems ();
	} // fun

	protected override void SetItems(){

		SetGameObjects ();

		if(MyQuad != null){

			GameObject go = MyQuad;
			Vector2 v2 = Vector2.zero;
			v2.x = 4.0f;
			v2.y = 4.0f;
		Texture2D t2d = new Texture2D ((int)v2.x,(int)v2.y);
			Color c = Color.white;
			c = new Color(UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value);
			// Only this last assignment is kept, so every cell is green, with a green channel
			// chosen between 0.5 and 0.75.
			c = Color.green;
			c.g = UnityEngine.Random.Range(0.5f,0.75f);
		Color[] cs = new Color[(int)(v2.x*v2.y)];
			for (int i = 0; i < cs.Length; i += 1) {
				cs [i] = c;
			} // rof
		t2d.SetPixels(cs);
			v2 = Vector2.zero;
			// Each cell's texture is the background texture split by 11 and rounded up; for
			// example, a 1100 px wide background gives 100 px per cell.
			v2.x = MyBackground.GetComponent<SpriteRenderer> ().sprite.texture.width / (float)(MAX_SIDES);
			v2.y = MyBackground.GetComponent<SpriteRenderer> ().sprite.texture.height / (float)(MAX_SIDES);
		TextureScale.Bilinear (t2d, Mathf.CeilToInt(v2.x), Mathf.CeilToInt(v2.y));
		Rect r = new Rect(0,0,t2d.width, t2d.height);
			v2 = Vector2.one*0.5f;
		go.GetComponent<SpriteRenderer>().sprite = Sprite.Create(t2d, r, v2);
			SetSpriteScreenFit(go);
			// SetSpriteScreenFit sizes the quad to the screen first, and dividing by 11 then makes
			// 11 cells span that size.
			go.transform.localScale /= MAX_SIDES;

		// A name such as "<module> Grid Cell 3,7" becomes "3,7".
		string sName = "" + base.gameObject.name.Replace (string.Format ("{0} {1}", GetModuleName (), "Grid Cell"), string.Empty).Trim ();
		int[] a2Coord = GetString2dIntCoord(sName);
		int iX = a2Coord [0];
		int iY = a2Coord [1];
		Vector3 v = new Vector3 (iX, iY, Vector3.zero.z);
		v.x *= go.GetComponent<SpriteRenderer>().sprite.bounds.size.x * go.transform.localScale.x;
		// With cell width w, x = ix·w − 11·w/2 + w/2. This gives −5w for ix=0, 0 for ix=5 and +5w
		// for ix=10, so the centre cell sits at the local origin; y works the same way.
		v.x += (MAX_SIDES) * go.GetComponent<SpriteRenderer>().sprite.bounds.size.x * -0.5f * go.transform.localScale.x;
		v.x += (go.GetComponent<SpriteRenderer>().sprite.bounds.size.x * 0.5f * go.transform.localScale.x);
		v.y *= go.GetComponent<SpriteRenderer>().sprite.bounds.size.y * go.transform.localScale.y;
		v.y += (MAX_SIDES) * go.GetComponent<SpriteRenderer>().sprite.bounds.size.y * -0.5f * go.transform.localScale.y;
		v.y += (go.GetComponent<SpriteRenderer>().sprite.bounds.size.y * 0.5f * go.transform.localScale.y);
		v.z = -0.1f;
		base.gameObject.transform.localPosition = v;

		if(MyQuad.GetComponent<MeshCollider>() != null){ Destroy (MyQuad.GetComponent<MeshCollider>()); }
		// The Rigidbody is added only when ARC_MODE_3D is not "01". It is kinematic and ignores
		// gravity, so it does not move the cell.
		if(!ARC_MODE_3D.Equals("01")){
			if(MyQuad.GetComponent<Rigidbody>() == null){ MyQuad.AddComponent<Rigidbody>(); }
			MyQuad.GetComponent<Rigidbody>().useGravity = false;
			MyQuad.GetComponent<Rigidbody>().isKinematic = true;
		} // fi
		if(MyQuad.GetComponent<BoxCollider2D>() == null){ MyQuad.AddComponent<BoxCollider2D>();  }
		if(base.gameObject.GetComponent<BoxCollider>() == null){ base.gameObject.AddComponent<BoxCollider>(); }
		// The cell root's BoxCollider is a trigger, so it reports overlaps without blocking
		// players.
		base.gameObject.GetComponent<BoxCollider> ().isTrigger = true;
	}

		if(MyId != null){

		MyId.GetComponent<TextMesh>().text = "" + base.gameObject.name.Replace (string.Format ("{0} {1}", GetModuleName(), "Grid Cell"), string.Empty).Trim ();
		MyId.GetComponent<TextMesh>().alignment = TextAlignment.Center;
		MyId.GetComponent<TextMesh>().anchor = TextAnchor.MiddleCenter;
		MyId.GetComponent<TextMesh>().fontSize = 100;
		// The label's scale is the quad's scale times 0.0025 / 100, which offsets the large font
		// size; the renderer is then disabled, so the coordinate text stays hidden.
		MyId.transform.localScale = MyQuad.transform.localScale * (0.0025f / MyId.GetComponent<TextMesh>().fontSize);
		MyId.GetComponent<Renderer>().enabled = false;
		Vector3 v = MyId.transform.localPosition;
		v.z = -0.01f;
		MyId.transform.localPosition = v;
	} // fi
	} // fun

	protected override void SetGameObjects(){

		if(MyMainCamera == null){ MyMainCamera = GameObject.Find(string.Format("{0} {1}", GetModuleName(), "Main Camera")); }
		// The cell template must contain a child named "quad", which in turn holds a child named
		// "id".
		if(MyQuad == null){ MyQuad = base.gameObject.transform.Find (string.Format ("{0}", "quad")).gameObject; }
		if(MyId == null){ if(MyQuad != null){ MyId = MyQuad.transform.Find (string.Format ("{0}", "id")).gameObject; } } // fi
		if(MyBackground == null){ MyBackground = GameObject.Find(string.Format("{0} {1}", GetModuleName(), "Background")); }
	} // fun

	protected override void SetControlHandle(){

	} // fun

	protected override string GetGameStatus(){

		string sReturn = string.Empty;


		return sReturn;
	} // fun

	protected override void SetUpdate(){

		if(MyMainCamera == null){ return; }
		if(MyMainCamera.GetComponent<BandOfBandits_MainCamera>().GetGameState().Equals(BandOfBandits_MainCamera.GAMESTATE_PLAYING)){

		} // fi
	} // fun

	protected override IEnumerator SetTimerStart(){

		yield return null;
	} // fun

	private void OnTriggerEnter(Collider aCollider){

		// The strings hold the first and last index on a side: "0" and "10" for 11 sides.
		string[] saCoord = new string[]{"0", ""+Mathf.FloorToInt(MAX_SIDES-1)};

		if(aCollider.gameObject.name.StartsWith(GetModuleName()+" Player(Clone)") && base.gameObject.name.StartsWith(string.Format ("{0} {1} ", GetModuleName(), "Cell"))){

			foreach(string sCoord in saCoord){

				if(base.gameObject.name.StartsWith(string.Format ("{0} {1} {2},", GetModuleName(), "Cell", ""+sCoord))){

				} // fi

				if(base.gameObject.name.EndsWith(string.Format (",{0}", ""+sCoord))){

				} // fi
			} // rof 
		} // fi

	} // fun 

	public bool IsCellOccupied(){

		bool bReturn = false;

		// Players and the target are parented to this container, so any child makes the cell
		// occupied.
		if(gameObject.transform.Find(NAME_CONTAINER).childCount > 0){ bReturn = true; }

		return bReturn;
	} // fun


} // clas
