/*
 * Draws the player's drag as a live line and turns a finished drag into a lasting line object
 * between two targets. The main camera sets MyLastPosition on press, calls SetMove on each drag
 * and on release, then calls SetConnectTheDots with the recorded ids. While the trail sits on the
 * targets' layer, each update redraws a two-point line from the start point to the trail's own
 * position, with a matching polygon trigger. Once SetMove has dropped the trail below that layer,
 * the line and collider are cleared. The names given to line objects are the ones the main camera
 * parses for scoring.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using SimpleJSON;

public class LineOverDots_Trail:LineOverDots_MainCamera {
   	public const bool FLAG_TRAILCOLLIDER = true;
	public Color c1 = Color.yellow;
	public Color c2 = Color.red;
	/// <summary>
	/// Vertex count used by both the live trail and each connection line: one start and one end
	/// point.
	/// </summary>
	public int lengthOfLineRenderer = 2;
	/// <summary>
	/// Start point of the current drag, written by the main camera on press.
	/// </summary>
	public Vector3 MyLastPosition{get;set;}
		
	///////////////////
	#region unity base methods
	private void Start () {
		SetStart();
	}
	// Update is called once per frame
	private void Update () {
		SetUpdate();
	}
	#endregion
	///////////////////
	#region module methods
	protected override void SetGUI(){
	}
    protected override void SetItems () {
    	SetGameObjects();
		
		// Removes connection lines left from an earlier round, so scoring starts from zero.
		MiniArcadeThree_MainCamera.DestroyByPrefix(GetModuleName()+" Line "+"");
		
		if(this.gameObject!=null){
			GameObject go;
			go=this.gameObject;
			go.transform.SetParent(MyStage.transform);
			
			if(go.GetComponent<BoxCollider2D>()==null){go.AddComponent<BoxCollider2D>();}
			go.GetComponent<BoxCollider2D>().isTrigger=true;
			go.GetComponent<BoxCollider2D>().enabled=false;

			if(this.gameObject.GetComponent<LineRenderer>()==null){
				LineRenderer lr;
				lr=this.gameObject.AddComponent<LineRenderer>();
				lr.SetVertexCount(0);
			}
		}
	}
	protected override void SetUpdate () {
		SetGameObjects();
		LineRenderer lr;
		Vector2 v2Start,v2Stop;
		
		lr=this.gameObject.GetComponent<LineRenderer>();
		if(lr!=null){
			GameObject go;
			go=this.gameObject;
			// SetMove sets the trail at the targets' z while dragging and 100 below on release;
			// this check tells the two cases apart.
			if(go.transform.position.z>=MyLayerTargets.transform.position.z){
				Vector3 v3;
				v3=go.transform.position;
				v2Stop=new Vector2(v3.x,v3.y);
				v3=MyLastPosition;
				v2Start=new Vector2(v3.x,v3.y);
				if(!v2Start.Equals(v2Stop)){
					float fFloatW=0.1f;
					lr.SetColors(c1,c2);
					lr.SetWidth(fFloatW,fFloatW);
					lr.SetVertexCount(lengthOfLineRenderer);
					lr.sortingOrder=10;
					Vector2[] v2s;
					v2s=new Vector2[2];
					int iIntIndex=0;
					foreach(Vector3 vector3 in new Vector3[]{v2Start,v2Stop}){
						v3=vector3;
						v3=new Vector3(v3.x,v3.y,-1);
						lr.SetPosition(iIntIndex,v3);
						v2s[iIntIndex]=new Vector2(v3.x,v3.y);
						iIntIndex++;
					}
					Vector2 vMid;
					vMid=new Vector2(v2Start.x+(v2Stop.x-v2Start.x)*0.5f,v2Start.y+(v2Stop.y-v2Start.y)*0.5f);
					if(FLAG_TRAILCOLLIDER){
						Vector2[] points;
						points=new Vector2[(v2s.Length*2)];
						// Each endpoint gives two path points 0.1 below and above it, ordered
						// start-below, start-above, stop-below, stop-above.
						for(int i=0;i<v2s.Length;i++){
							points[i*2]=v2s[i];
							points[i*2].y-=0.1f;
							points[(i*2)+1]=v2s[i];
							points[(i*2)+1].y+=0.1f;
						}
						if(go.GetComponent<Rigidbody2D>()==null){go.AddComponent<Rigidbody2D>();}
						go.GetComponent<Rigidbody2D>().isKinematic=true;
	
						if(go.GetComponent<PolygonCollider2D>()!=null){
						}
						if(go.GetComponent<PolygonCollider2D>()==null){go.AddComponent<PolygonCollider2D>();}
						go.GetComponent<PolygonCollider2D>().isTrigger=true;
						go.GetComponent<PolygonCollider2D>().pathCount=1;
						go.GetComponent<PolygonCollider2D>().SetPath(0,points);
						
						Vector2 v2z;
						v2z=Vector2.zero;
						// The offset works out to minus the stop point; as the trail sits at the
						// stop point, the path points land on their own world coordinates, given
						// no parent rotation or scale.
						go.GetComponent<PolygonCollider2D>().offset=(v2z-new Vector2(vMid.x,vMid.y)-new Vector2((v2Stop.x-v2Start.x)*0.5f,(v2Stop.y-v2Start.y)*0.5f));
					}
				}
			}else{
				// Runs every frame while the trail is off the layer, each time emptying the
				// vertices and removing the polygon collider.
				StartCoroutine(SetCleanStart(0.0f));
			}
		}
    }
	/// <summary>
	/// Finishes at once, so the trail runs no countdown of its own.
	/// </summary>
	protected override IEnumerator SetTimerStart(){
		yield return null;
	}
	protected override void SetFixedUpdate () {
	}
	#endregion
	#region main methods
	/// <summary>
	/// With aFlag true the trail moves to the targets' z and draws; with false it drops 100 below,
	/// and the next update clears its line. Nothing moves until MyLayerTargets is found.
	/// </summary>
	public void SetMove(Vector3 aPosition,bool aFlag){
		if(MyLayerTargets!=null){
			Vector3 v3;
			v3=aPosition;
			if(aFlag){
				v3=new Vector3(v3.x,v3.y,MyLayerTargets.transform.position.z);
			}else{
				v3=new Vector3(v3.x,v3.y,MyLayerTargets.transform.position.z-100);
			}
			gameObject.transform.position=v3;
		}
		if(gameObject.GetComponent<BoxCollider2D>()!=null){
		}
	}
	IEnumerator SetCleanStart(float aSeconds){
		LineRenderer aLineRenderer;
		aLineRenderer=this.gameObject.GetComponent<LineRenderer>();
		
		yield return new WaitForSeconds(aSeconds);
		aLineRenderer.SetVertexCount(0);
		bool aFlag=true;
		if(aFlag){
			Destroy(gameObject.GetComponent<PolygonCollider2D>());
		}
		yield return null;
	}
    void OnCollisionEnter2D(Collision2D aCollision2D) {
    	OnTriggerEnter2D(aCollision2D.collider);
    }
	
	void OnTriggerEnter2D(Collider2D aCollider2D) {
	}
	void OnTriggerStay2D(Collider2D aCollider2D){
	}
	public void SetConnectTheDots(string aIdFrom,string aIdTo){
		if(aIdFrom==null){return;}if(aIdTo==null){return;}
		if(aIdFrom.Trim().Equals(string.Empty) || aIdTo.Trim().Equals(string.Empty)){return;}
		if(aIdFrom.Trim().Equals(aIdTo.Trim())){return;}
		
		Destroy(GameObject.Find(string.Format("{0} {1} {2},{3}",GetModuleName(),"Line",aIdFrom,aIdTo)));
		Destroy(GameObject.Find(string.Format("{0} {1} {2},{3}",GetModuleName(),"Line",aIdTo,aIdFrom)));
		
		
		GameObject go=new GameObject();
		go.name=""+string.Format("{0} {1} {2},{3}",GetModuleName(),"Line",aIdFrom,aIdTo);
		go.transform.SetParent(MyLayerTargets.transform);
		Vector3 v3;
		v3=Vector3.zero;
		go.transform.localPosition=v3;
		go.AddComponent<LineRenderer>();
		LineRenderer lr;
		lr=go.GetComponent<LineRenderer>();
		float fFloatW=0.1f;
		lr.SetColors(Color.red,Color.blue);
		lr.SetWidth(fFloatW,fFloatW);
		lr.SetVertexCount(lengthOfLineRenderer);
		ArrayList aList;
		aList=MiniArcadeThree_MainCamera.GetGameObjectsByPrefix(""+string.Format("{0} {1}{2}",GetModuleName(),"Target","(Clone)"));
		Vector3 v3Start,v3Stop;
		v3Start=v3Stop=Vector3.zero;
		// Endpoints come from matching each clone's Id text and sit 1 unit below the targets' z;
		// if neither is found, both stay zero and no position is set.
		for(int i=0;i<aList.Count;i++){
			go=aList[i] as GameObject;
			if(go.transform.Find("Id").gameObject.GetComponent<TextMesh>().text.Trim().Equals(""+aIdFrom)){
				v3Start=go.transform.position;
				v3Start.z=MyLayerTargets.transform.position.z-1f;
			}
			if(go.transform.Find("Id").gameObject.GetComponent<TextMesh>().text.Trim().Equals(""+aIdTo)){
				v3Stop=go.transform.position;
				v3Stop.z=MyLayerTargets.transform.position.z-1f;
			}
		}
		
		if(v3Start!=v3Stop){
			lr.SetPosition(0,v3Start);
			lr.SetPosition(1,v3Stop);
		}
		
	}
	#endregion
}
