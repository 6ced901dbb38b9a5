/*
 * Draws a short-lived trail between the object's position in the previous frame and its current
 * one, and gives that segment a trigger collider that reports touched targets. Each frame
 * SetUpdate compares the saved last position with the current one; when they differ and the object
 * is at or in front of the target layer's depth, it redraws a two-point LineRenderer and rebuilds
 * a PolygonCollider2D around it. A restarted one-second coroutine then clears the line and removes
 * the collider, so the trail lingers only while the object keeps moving. SetMove decides the
 * depth, and so whether SetUpdate draws or clears.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SabreLight_Trail : SabreLight_MainCamera
{
    public const bool FLAG_TRAILCOLLIDER = true;
    /// <summary>
    /// Colour at the line's start vertex, which is the previous frame's position; c2 colours the
    /// end vertex at the current position.
    /// </summary>
    public Color c1 = Color.yellow;
    public Color c2 = Color.red;
    /// <summary>
    /// Passed to SetVertexCount, but SetUpdate only fills indices 0 and 1.
    /// </summary>
    public int lengthOfLineRenderer = 2;

    #region -> PUBLIC METHODS : PROPERTIES

    #endregion
    #region -> PRIVATE METHODS : PROPERTIES

    /// <summary>
    /// Position saved at the end of each SetUpdate, so it always holds the previous frame's
    /// position when the next update compares against it.
    /// </summary>
    private Vector3 MyLastPosition { get; set; }

    #endregion

	void Start () 
    {
        SetStart();
	}
	
	void Update () 
    {
        SetUpdate();
	}

    #region -> PUBLIC METHODS : OVERRIDES

    protected override void SetGUI()
    {

    }

    protected override void SetItems()
    {
        SetGameObjects();

        if(gameObject != null)
        {
            GameObject aGo = gameObject;

            // Keeps the trail under the stage object in the hierarchy.
            aGo.transform.SetParent(MyStage.transform);

            if(aGo.GetComponent<BoxCollider2D>() == null)
            {
                aGo.AddComponent<BoxCollider2D>();
            }
            aGo.GetComponent<BoxCollider2D>().isTrigger = true;
            // The box collider is kept as a disabled trigger; hits come from the polygon collider
            // that SetUpdate builds.
            aGo.GetComponent<BoxCollider2D>().enabled = false;

            if(gameObject.GetComponent<LineRenderer>() == null)
            {
                LineRenderer aLineRenderer = gameObject.AddComponent<LineRenderer>();
                // With no vertices, nothing is drawn until the first movement.
                aLineRenderer.SetVertexCount(0);
            }
        }
    }

    protected override void SetUpdate()
    {
        SetGameObjects();

        Color aColourA = c1;
        Color aColourB = c2;

        LineRenderer aLineRenderer = gameObject.GetComponent<LineRenderer>();
        if(aLineRenderer != null)
        {
            // A z below the target layer's z (SetMove with aFlag false puts it 100 units behind)
            // takes the else branch and clears the trail at once.
            if(gameObject.transform.position.z >= MyLayerTargets.transform.position.z)
            {
                Vector3 aPos = gameObject.transform.position;
                Vector2 aPositionBeg = new Vector2(aPos.x, aPos.y);
                aPos = MyLastPosition;
                Vector2 aPositionEnd = new Vector2(aPos.x, aPos.y);
                // No movement since the last frame leaves the existing line and its pending
                // clean-up untouched.
                if(!aPositionEnd.Equals(aPositionBeg))
                {
                    float aWidth = 0.1f;
                    string aShader = "Custom/Particles Additive Shader";

                    // The previous material is destroyed before the new one is assigned, so
                    // materials from earlier frames are not left behind.
                    Destroy(aLineRenderer.material);
                    aLineRenderer.material = new Material(Shader.Find(aShader));
                    aLineRenderer.SetColors(aColourA, aColourB);
                    aLineRenderer.SetWidth(aWidth, aWidth);
                    aLineRenderer.SetVertexCount(lengthOfLineRenderer);
                    aLineRenderer.sortingOrder = 10;

                    Vector2[] aPositionPoints = new Vector2[2];
                    int i = 0;
                    foreach(Vector3 aV3 in new Vector3[] { (Vector3)aPositionEnd, (Vector3)aPositionBeg } )
                    {
                        aPos = aV3;
                        // Every trail point is drawn at z = -1, whatever the object's own depth.
                        aPos = new Vector3(aPos.x, aPos.y, -1f);
                        aLineRenderer.SetPosition(i, aPos);
                        // The collider path is built from local-space points, so each world point
                        // is converted relative to this object.
                        aPositionPoints[i] = gameObject.transform.InverseTransformPoint(aPos);
                        i += 1;
                    }

                    // Four corners for two points. With j = 0 the writes go to indices 0 and 1,
                    // and with j = 1 to indices 3 and 2, giving the order: start low, start high,
                    // end high, end low. That is a 0.2-unit-tall quad around the segment.
                    Vector2[] aColliderPath = new Vector2[(aPositionPoints.Length*2)];
                    for(int j = 0; j < aPositionPoints.Length; j += 1)
                    {
                        aColliderPath[j*3] = new Vector2(aPositionPoints[j].x, aPositionPoints[j].y-(0.1f));
                        aColliderPath[j+1] = new Vector2(aPositionPoints[j].x, aPositionPoints[j].y+(0.1f));
                    }

                    if(gameObject.GetComponent<PolygonCollider2D>() == null)
                    {
                        gameObject.AddComponent<PolygonCollider2D>();
                    }
                    gameObject.GetComponent<PolygonCollider2D>().isTrigger = true;
                    gameObject.GetComponent<PolygonCollider2D>().SetPath(0, aColliderPath);

                    // Cancels any earlier clean-up, so the trail disappears one second after the
                    // last movement rather than one second after the first.
                    StopAllCoroutines();
                    StartCoroutine(SetCleanStart(1f));
                }
            }
            else
            {
                // Runs without stopping other coroutines, so a pending one-second clean-up may
                // still run later.
                StartCoroutine(SetCleanStart(0f));
            }
        }
        MyLastPosition = gameObject.transform.position;
    }

    protected override IEnumerator SetTimerStart()
    {
        yield return null;
    }

    protected override void SetFixedUpdate()
    {

    }

    #endregion

    /// <summary>
    /// Places the object at aPosition's x and y. With aFlag true it sits on the target layer's z,
    /// so the trail draws; otherwise it sits 100 units behind that layer, so the trail clears.
    /// </summary>
    public void SetMove(Vector3 aPosition, bool aFlag)
    {
        if(MyLayerTargets != null)
        {
            Vector3 aPos = aPosition;
            if(aFlag)
            {
                aPos = new Vector3(aPos.x, aPos.y, MyLayerTargets.transform.position.z);
            }
            else
            {
                aPos = new Vector3(aPos.x, aPos.y, MyLayerTargets.transform.position.z-100f);
            }
            gameObject.transform.position = aPos;
        }
        if(gameObject.GetComponent<BoxCollider2D>() != null)
        {
        }
    }

    /// <summary>
    /// The renderer is looked up before the wait, and after the delay its vertices are removed and
    /// any polygon collider is destroyed.
    /// </summary>
    private IEnumerator SetCleanStart(float aSeconds)
    {
        LineRenderer aLineRenderer = gameObject.GetComponent<LineRenderer>();
        yield return new WaitForSeconds(aSeconds);
        aLineRenderer.SetVertexCount(0);
        Object.Destroy(gameObject.GetComponent<PolygonCollider2D>());
        yield return null;
    }

    /// <summary>
    /// Solid collisions are routed through the same name check as trigger contacts.
    /// </summary>
    void OnCollisionEnter2D(Collision2D aCollision2D)
    {
        OnTriggerEnter2D(aCollision2D.collider);
    }

    void OnTriggerEnter2D(Collider2D aCollider2D)
    {
        // Matches only instantiated targets named "<module name> Target(Clone)", or names that
        // extend it, and not the template object itself.
        if(aCollider2D.gameObject.name.StartsWith("" + string.Format("{0} {1}{2}", "" + GetModuleName(), "Target", "(Clone)")))
        {
            // Sent without an argument, so the receiver's SetTargetHit gets no reference to this
            // trail.
            aCollider2D.gameObject.SendMessage("SetTargetHit", SendMessageOptions.DontRequireReceiver);
        }
    }
}
