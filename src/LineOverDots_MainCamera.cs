/*
 * Runs a timed connect-the-dots round on a background image. Dark, opaque pixels of a texture
 * become candidate dot positions, ten are picked at random and spawned as numbered targets, and
 * the player drags between targets to link them. Input handling turns a press and a drag into a
 * start id, an end id and trail positions, which the trail component turns into named line
 * objects. Each playing update counts the distinct target ids found in those line names as the
 * score, and ends the round once every target is linked. The state moves READY, then PLAYING, then
 * ENDED, and the timer coroutine can also force ENDED.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using SimpleJSON;

public class LineOverDots_MainCamera:GameTemplate_MainCamera {
	/// <summary>
	/// Number of dots per round; also the score needed to finish and the number of pixel positions
	/// kept from the image.
	/// </summary>
	private const int MAX_TARGETS = 10;

	/////////////////////
	#region vars initializer
    protected GameObject MyTarget{get;set;}
	/// <summary>
	/// Parent of spawned targets and connection lines; MyTarget above is the scene template that is
	/// cloned for each dot.
	/// </summary>
	protected GameObject MyLayerTargets{get;set;}
	/// <summary>
	/// Pixel coordinates as "x,y" strings, shuffled and cut to MAX_TARGETS; stays null until
	/// SetItems finds a background, and while null a press cannot leave READY.
	/// </summary>
	protected ArrayList MyPositions{get;set;}
	
    protected GameObject MyTrail{get;set;}
	/// <summary>
	/// Id texts of the target under the press and of the last target crossed while dragging; both
	/// are cleared on each press and after each release.
	/// </summary>
	string MyIdFrom{get;set;}
	string MyIdTo{get;set;}
	/// <summary>
	/// Kept so SetUpdate can stop the countdown when the round is completed early.
	/// </summary>
	Coroutine MyTimerCoroutine{get;set;}
	#endregion
	
	/////////////////////
	#region unity base methods
	private void Start () {
		SetStart();
	}
	// Update is called once per frame
	private void Update () {
		SetUpdate();
	}
	#endregion
	
	/////////////////////
	#region module methods
	protected override string GetModuleName(){
		string rt=GAMEITEM_LINEOVERDOTS;
		return rt;
	}
	/// <summary>
	/// Items and positions are built before the tap and timer coroutines start; StopAllCoroutines
	/// drops any coroutines left over from a previous round.
	/// </summary>
	protected override void SetReset(){
		Screen.orientation=ScreenOrientation.LandscapeLeft;
		
		SetItems();
		StopAllCoroutines();
		StartCoroutine(SetTapStart());
		MyTimerCoroutine=StartCoroutine(SetTimerStart());
	}
	/// <summary>
	/// Each object is looked up by "&lt;module name&gt; &lt;suffix&gt;" only while its reference is
	/// null, so repeated calls keep the earlier references.
	/// </summary>
	protected override void SetGameObjects(){
		base.SetGameObjects();
		
		if(MyLayerTargets==null){
			MyLayerTargets=GameObject.Find(string.Format("{0} {1}",GetModuleName(),"Layer Targets"));
		}
		if(MyTarget==null){
			MyTarget=GameObject.Find(string.Format("{0} {1}",GetModuleName(),"Target"));
		}
		if(MyTrail==null){
			MyTrail=GameObject.Find(string.Format("{0} {1}",GetModuleName(),"Trail"));
		}
	}
    protected override void SetItems () {
    	base.SetItems();
		
		GameObject go;
		Texture2D t2d;
		Color[] colors;
		ArrayList positions;
		if(MyLayerTargets!=null){
			go=MyLayerTargets;
			go.transform.SetParent(MyStage.transform);
		}
		if(MyTarget!=null){
			go=MyTarget;
			go.transform.SetParent(MyMainCamera.transform);
			Vector3 v3=Vector3.zero;
			go.transform.localPosition=v3;
		}
		if(MyBackground!=null){
			go=MyBackground;
			string sMapImage;
			sMapImage="lineoverdots";
			t2d=Resources.Load(""+sMapImage,typeof(Texture2D)) as Texture2D;
			go.GetComponent<SpriteRenderer>().sprite=Sprite.Create(t2d,new Rect(0,0,t2d.width,t2d.height),Vector2.one*0.5f);
			colors=t2d.GetPixels();
			positions=new ArrayList();
			// Pixels come flattened row by row from the bottom, so index i maps to x=i%width and
			// y=i/width; e.g. width 200 and i=450 give "50,2". A pixel qualifies when its
			// grayscale is at most 0.5 and its alpha equals 1.
			for(int i=0;i<colors.Length;i++){
				if(colors[i].grayscale<=0.5f){
					if(colors[i].a==(Color.white.r/Color.white.r)){
						positions.Add(""+(i%t2d.width)+","+Mathf.FloorToInt((i)/t2d.width));
					}
				}
			}
			//shuffle the list
			string itemShuffle;
			int itemShuffleIndex;
			// Fisher–Yates shuffle: the integer Random.Range excludes its upper bound, so slot i
			// swaps with a random slot from i to the end.
			for(int i=0;i<positions.Count;i++){
				itemShuffle=positions[i] as string;
				itemShuffleIndex=Random.Range(i,positions.Count);
				positions[i]=positions[itemShuffleIndex];
				positions[itemShuffleIndex]=itemShuffle;
			}
			// Keeps the first MAX_TARGETS shuffled entries; RemoveRange needs a non-negative
			// count, so the image must hold at least MAX_TARGETS qualifying pixels.
			positions.RemoveRange(MAX_TARGETS,positions.Count-MAX_TARGETS);
			MyPositions=positions;
			// The trigger collider lets the point raycasts in SetControlHandle hit the background;
			// its sprite stays hidden until a completed round reveals it.
			if(go.GetComponent<BoxCollider2D>()==null){go.AddComponent<BoxCollider2D>();}
			go.GetComponent<BoxCollider2D>().isTrigger=true;
			go.GetComponent<SpriteRenderer>().enabled=false;
		}
		if(MyTrail!=null){
			go=MyTrail;
			if(go.GetComponent<LineOverDots_Trail>()==null){go.AddComponent<LineOverDots_Trail>();}
		}
    }
	protected override void SetControlHandle () {
		RaycastHit2D[] hits;
		Vector3 v3MousePos;
		
		// On press: in READY it only starts play; in PLAYING it records the pressed target, or,
		// for the background, the trail's start point; in ENDED it calls SetButtonNext. The return
		// keeps the same frame from also being handled as a drag.
		if(Input.GetButtonDown("Fire1")){
			if(Event.current.type.Equals(EventType.mouseDown)){
				if(MyGameState.Trim().Equals(GAMESTATE_READY)){
					if(MyPositions==null){return;}
					MyGameState=GAMESTATE_PLAYING;
				}else if(MyGameState.Trim().Equals(GAMESTATE_PLAYING)){
					if(Event.current.type.Equals(EventType.mouseDown)){
						MyIdFrom=string.Empty;
						MyIdTo=string.Empty;

						v3MousePos=MyMainCamera.GetComponent<Camera>().ScreenToWorldPoint(Input.mousePosition);
						
						// A zero direction makes this a point query that returns every 2D collider
						// under the cursor, so a target and the background can both be hit.
						hits=Physics2D.RaycastAll(v3MousePos,Vector3.zero,Mathf.Infinity);
						foreach(RaycastHit2D hit in hits) {
							if(hit.collider==null){continue;}
							
							// Instantiate adds "(Clone)" to names, which separates spawned targets
							// from the template; the hidden "Id" child text holds the target's
							// index.
							if(hit.collider.gameObject.name.StartsWith(string.Format("{0} {1}{2}",GetModuleName(),"Target","(Clone)"))){
								MyIdFrom=hit.collider.gameObject.transform.Find("Id").gameObject.GetComponent<TextMesh>().text.Trim();
							}
							if(hit.collider.gameObject.Equals(MyBackground)){
								if(MyTrail!=null){MyTrail.GetComponent<LineOverDots_Trail>().MyLastPosition=v3MousePos;}
							}
						}
					}
				}else if(MyGameState.Trim().Equals(GAMESTATE_ENDED)){
					SetButtonNext();
				}
			}
			return;
		}
		// On drag, the trail follows the cursor over the background, and MyIdTo ends as the last
		// target the cursor crossed, even if the cursor has since left it.
		if(Input.GetButton("Fire1")){
			if(Event.current.type.Equals(EventType.mouseDrag)){
				v3MousePos=MyMainCamera.GetComponent<Camera>().ScreenToWorldPoint(Input.mousePosition);
				hits=Physics2D.RaycastAll(v3MousePos,Vector3.zero,Mathf.Infinity);
				foreach(RaycastHit2D hit in hits) {
					if(hit.collider==null){continue;}
					
					
					if(hit.collider.gameObject.Equals(MyBackground)){
						if(MyTrail!=null){MyTrail.GetComponent<LineOverDots_Trail>().SetMove(v3MousePos,true);}
					}
					if(hit.collider.gameObject.name.StartsWith(string.Format("{0} {1}{2}",GetModuleName(),"Target","(Clone)"))){
						MyIdTo=hit.collider.gameObject.transform.Find("Id").gameObject.GetComponent<TextMesh>().text.Trim();
					}
				}
			}
		}
		// On release, moving the trail off the targets' layer makes it clear its line before the
		// recorded pair is linked; the ids are reset only when a trail exists.
		if(Input.GetButtonUp("Fire1")){
		  if(Event.current.type.Equals(EventType.mouseUp)){
				v3MousePos=MyMainCamera.GetComponent<Camera>().ScreenToWorldPoint(Input.mousePosition);
				if(MyTrail!=null){
					MyTrail.GetComponent<LineOverDots_Trail>().SetMove(v3MousePos,false);
					MyTrail.GetComponent<LineOverDots_Trail>().SetConnectTheDots(MyIdFrom,MyIdTo);
					
					MyIdFrom=string.Empty;
					MyIdTo=string.Empty;
				}
			}
		}
	}
    protected override void SetUpdate () {
    	base.SetUpdate();
		// SetTargetsSpawn runs every playing frame but returns early while a clone is present, so
		// targets respawn only once none are left.
		if(MyGameState.Trim().Equals(GAMESTATE_PLAYING)){
			if(GetIsCompleted()){
				StopCoroutine(MyTimerCoroutine);
				MyGameState=GAMESTATE_ENDED;
			}
			SetTargetsSpawn();
		}
		// Shows the background image when the round ended with all targets linked.
		if(MyGameState.Trim().Equals(GAMESTATE_ENDED) && MyScore>=MAX_TARGETS){
			MyBackground.GetComponent<SpriteRenderer>().enabled=true;
		}
    }
	#endregion
	
	/////////////////////
	#region main methods
	protected override int GetTimerMax(){
		// The timer adds one per second, so this gives about ten seconds.
		int rt=10;
		return rt;
	}
	protected virtual void SetTargetsSpawn(){
		// GameObject.Find matches the exact clone name, so any one remaining target blocks a new
		// spawn.
		GameObject go=GameObject.Find(""+string.Format("{0} {1}{2}",GetModuleName(),"Target","(Clone)"));
		if(go!=null){return;}//prevent spawning when activated
		Vector3 v3;
		v3=Vector3.zero;
		for(int i=0;i<MyPositions.Count;i++){
			go=Instantiate(MyTarget);
			go.transform.Find("Id").gameObject.GetComponent<TextMesh>().text=""+i;
			go.transform.SetParent(MyBackground.transform);
			go.transform.localScale=Vector3.one;
			v3=go.transform.localPosition;
			v3=Vector3.zero;
			// Local x and y are zeroed, putting the clone at the background's centre, with z 0.1
			// below the parent's local z.
			v3=new Vector3(v3.x,v3.y,go.transform.parent.localPosition.z-0.1f);
			go.transform.localPosition=v3;
			v3=go.transform.position;
			// The centre goes to screen space and is shifted by the pixel coordinate minus half
			// the texture size, one texture pixel per screen pixel; e.g. a 200×100 texture and
			// "150,20" shift it by (+50,-30).
			v3=MyMainCamera.GetComponent<Camera>().WorldToScreenPoint(v3);
			int iIntX;
			int iIntY;
			int[] iIntXY=MiniArcadeThree_MainCamera.GetString2dIntCoord(MyPositions[i] as string);
			iIntX=iIntXY[0];
			iIntY=iIntXY[1];
			
			v3.x+=iIntX+MyBackground.GetComponent<SpriteRenderer>().sprite.texture.width*(-0.5f);
			v3.y+=iIntY+MyBackground.GetComponent<SpriteRenderer>().sprite.texture.height*(-0.5f);
			
			v3=MyMainCamera.GetComponent<Camera>().ScreenToWorldPoint(v3);
			go.transform.position=v3;
			go.AddComponent<LineOverDots_Target>();
		}
	}
	protected virtual bool GetIsCompleted(){
		bool rt=false;
		ArrayList aList;
		// Line objects are named "<module> Line a,b"; stripping the prefix leaves "a,b", and both
		// ids become keys of a JSON object, so repeats collapse. E.g. lines "0,1" and "1,2" give
		// keys 0, 1 and 2, a score of 3; the round completes once all MAX_TARGETS ids are
		// endpoints.
		aList=MiniArcadeThree_MainCamera.GetGameObjectsByPrefix(""+string.Format("{0} {1} ",GetModuleName(),"Line"));
		JSONClass aJSON=JSONNode.Parse("{}").AsObject;
		for(int i=0;i<aList.Count;i++){
			GameObject go;
			go=aList[i] as GameObject;
			string sKey;
			sKey=go.name.Replace(GetModuleName()+" Line","").Trim();
			int[] iIntXY=MiniArcadeThree_MainCamera.GetString2dIntCoord(sKey);


			aJSON[""+iIntXY[0]]=new JSONData("");
			aJSON[""+iIntXY[0]].Value=""+iIntXY[0];
			
			aJSON[""+iIntXY[1]]=new JSONData("");
			aJSON[""+iIntXY[1]].Value=""+iIntXY[1];
		}
		MyScore=aJSON.Count;
		if(aJSON.Count>=MAX_TARGETS){
			rt=true;
		}
		return rt;
	}
	/// <summary>
	/// Waits for the start flag and for play to leave READY, then counts whole seconds up to
	/// GetTimerMax, stopping early if the state leaves PLAYING; either way the state ends as ENDED.
	/// </summary>
	protected override IEnumerator SetTimerStart(){float aSeconds=1.0f;
		while(!GetMyFlagStarted()){yield return new WaitForEndOfFrame();}
		while(MyGameState.Trim().Equals(GAMESTATE_READY)){
			yield return new WaitForEndOfFrame();
		}
		
		MyTimer=0;
		while(GetMyFlagStarted()){
			if(MyTimer>=GetTimerMax()){break;}
			if(!MyGameState.Trim().Equals(GAMESTATE_PLAYING)){break;}
			MyTimer++;
			yield return new WaitForSeconds(aSeconds);
		}//while(GetMyFlagStarted()){
		MyGameState=GAMESTATE_ENDED;
		yield return null;
	}
	/// <summary>
	/// Builds the status text in the language from GetPrefLang: time and "score/MAX_TARGETS", then
	/// the current state's prompts; any language other than the three listed yields an empty
	/// string.
	/// </summary>
	protected override string GetGameStatus(){
		string rt=string.Empty;
		string sContent=""+string.Format("{0}/{1}",""+MyScore,""+MAX_TARGETS);
		if(GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("english")){
			rt+=string.Format("{0}:{1} ","Time",MyTimer);
			rt+=string.Format("{0}:{1}{2}","Score",sContent,"\r\n");
		}
		if(GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("chinese")){
			rt+=string.Format("{0}:{1} ","時間",MyTimer);
			rt+=string.Format("{0}:{1}{2}","得分",sContent,"\r\n");
		}
		if(GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("spanish")){
			rt+=string.Format("{0}:{1} ","Hora",MyTimer);
			rt+=string.Format("{0}:{1}{2}","Puntuación",sContent,"\r\n");
		}
		if(MyGameState.Trim().Equals(GAMESTATE_ENDED)){
			if(GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("english")){rt+=string.Format("{0}{1}","Game Ended. Tap Again.","\r\n");}
			if(GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("chinese")){rt+=string.Format("{0}{1}","比賽結束了。再次點擊。","\r\n");}
			if(GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("spanish")){rt+=string.Format("{0}{1}","Juego terminó. Toque de nuevo.","\r\n");}
		}
		if(MyGameState.Trim().Equals(GAMESTATE_READY)){
			if(GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("english")){rt+=string.Format("{0}{1}","Tap Background to Start.","\r\n");}
			if(GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("chinese")){rt+=string.Format("{0}{1}","點擊背景啟動。","\r\n");}
			if(GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("spanish")){rt+=string.Format("{0}{1}","Toque fondo para empezar.","\r\n");}
		}
		if(MyGameState.Trim().Equals(GAMESTATE_READY)){
			if(GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("english")){rt+=string.Format("{0}{1}","Goal: Tap and drag.","\r\n");}
			if(GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("chinese")){rt+=string.Format("{0}{1}","目標：點擊並拖動。","\r\n");}
			if(GameMenuTwo_MainCamera.GetPrefLang().Trim().Equals("spanish")){rt+=string.Format("{0}{1}","Objetivo: tocar y arrastrar.","\r\n");}
		}
		rt+="";
		return rt;
	}
	#endregion
}
