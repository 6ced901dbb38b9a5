/*
 * Sets up each spawned dot: it moves the dot under the targets layer, gives it a kinematic body
 * and a trigger collider so the main camera's raycasts find it, and styles its hidden "Id" text.
 * It reuses the main-camera class but overrides update, input and status, so a target runs no
 * round logic, and it destroys itself once no camera renders it.
 */
using UnityEngine;
using SimpleJSON;

public class LineOverDots_Target:LineOverDots_MainCamera {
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
	protected override void SetReset(){
		SetItems();
	}
	/// <summary>
	/// Once every clone is gone, SetTargetsSpawn in the main camera finds none and spawns a full
	/// set again.
	/// </summary>
	void OnBecameInvisible(){
		Destroy(this.gameObject);
	}
	protected override string GetGameStatus(){
		string rt=string.Empty;
		return rt;
	}
	protected override void SetUpdate () {
		SetGameObjects();
		if(this.gameObject!=null){
			if(MyMainCamera.GetComponent<LineOverDots_MainCamera>().GetGameState().Equals(GAMESTATE_PLAYING)){
			}
		}
	}
	/// <summary>
	/// Empty so targets handle no input; the main camera reads them by raycast instead.
	/// </summary>
	protected override void SetControlHandle () {
	}
    void OnCollisionEnter2D(Collision2D aCollision2D) {
    	OnTriggerEnter2D(aCollision2D.collider);
    }
    protected override void SetItems () {
    	SetGameObjects();

		if(this.gameObject!=null){
			GameObject go;
			go=this.gameObject;
			// SetParent keeps the world position set at spawn, so only the local z is reset to 0.
			go.transform.SetParent(MyLayerTargets.transform);
			Vector3 v3;
			v3=go.transform.localPosition;
			v3.z=Vector3.zero.z;
			go.transform.localPosition=v3;
			go.GetComponent<SpriteRenderer>().sortingOrder=10;
			v3=go.transform.position;
			float fFloatR;
			fFloatR=MyBackground.GetComponent<SpriteRenderer>().bounds.size.y*0.4f;
			v3.x=Random.Range(-1*fFloatR,1*fFloatR);
			fFloatR=MyBackground.GetComponent<SpriteRenderer>().bounds.size.x*0.4f;
			v3.y=Random.Range(-1*fFloatR,1*fFloatR);
			if(go.GetComponent<Rigidbody2D>()==null){go.AddComponent<Rigidbody2D>();}
			go.GetComponent<Rigidbody2D>().isKinematic=true;
			if(go.GetComponent<BoxCollider2D>()==null){go.AddComponent<BoxCollider2D>();}
			go.GetComponent<BoxCollider2D>().isTrigger=true;
			
			GameObject goId;
			goId=go.transform.Find("Id").gameObject;
			// Font size follows the sprite height; the text renderer is off, so the index stays
			// readable by code but unseen.
			goId.GetComponent<TextMesh>().fontSize=(int)(go.GetComponent<SpriteRenderer>().bounds.size.y*100);
			goId.GetComponent<TextMesh>().alignment=TextAlignment.Center;
			goId.GetComponent<TextMesh>().anchor=TextAnchor.MiddleCenter;
			goId.GetComponent<Renderer>().enabled=false;

			Color c;
			c=Color.black;
			goId.GetComponent<TextMesh>().color=c;
			
			v3=goId.transform.localScale;
			v3=Vector3.one;
			v3*=0.1f;
			v3=Vector3.zero;
			v3.z-=0.1f;

			v3=go.transform.localScale;
			v3*=0.1f;
		}
	}
	void OnTriggerEnter2D(Collider2D aCollider2D) {
		if(aCollider2D.gameObject.name.StartsWith(""+string.Format("{0} {1}{2}",GetModuleName(),"Trail",string.Empty))){
		}
    }
    void SetTargetHit(){
    	GameObject go=this.gameObject;
		if(go.GetComponent<BoxCollider2D>()!=null){
		}
		if(go.GetComponent<Rigidbody2D>()!=null){
		}
    }
	#endregion
}
