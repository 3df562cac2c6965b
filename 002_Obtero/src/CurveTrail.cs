/*
 * Draws a fading trail behind the object. Update records the transform's position whenever it
 * moves far enough, ages every recorded point, and drops the oldest once it expires. After any
 * change, it fits one AnimationCurve per axis, keyed by cumulative distance, and samples them
 * evenly into the LineRenderer.
 */
using UnityEngine;
using System.Collections;

class LinePoint
{
    public Vector3 pos;
    /// <summary>
    /// Distance to the previous queued point. It is zero for the front point, so curve keys start
    /// at zero.
    /// </summary>
    public float ofs;
    public float ltime;
}

public class CurveTrail : MonoBehaviour {

    public const int MAX_POINT = 64;
    public Material LineMaterial;

    public int DetailLevel = 32;
    public float MinVertexDistance = 0.1f;
    public Color StartColor = Color.white;
    public Color EndColor = Color.blue;
    public float StartWidth = 1.0f;
    public float EndWidth = 1.0f;

    public float LifeTime = 0.5f;

    protected Vector3 mLastPosition = Vector3.zero;
    /// <summary>
    /// Holds LinePoint objects with the oldest at the front.
    /// </summary>
    protected Queue pointArray = new Queue();

    // Use this for initialization
    void Start () {
        LineRenderer lr = GetComponent<LineRenderer>();
        if( null == lr )
        {
            lr = gameObject.AddComponent<LineRenderer>();
        }
        lr.useWorldSpace = true;
        lr.material = LineMaterial;
        // The oldest point is the line's start, so the start takes EndColor and EndWidth.
        lr.startColor = EndColor;
        lr.endColor = StartColor;
        lr.startWidth = EndWidth;
        lr.endWidth = StartWidth;
    }
	
	// Update is called once per frame
	void Update () {
        bool update = false;

        // Once MAX_POINT points are queued, no new point is added until the oldest expires.
        if (pointArray.Count < MAX_POINT) {
            // This compares the squared distance with an unsquared threshold. With 0.1, the object
            // must move about 0.316 units.
            if( (transform.position - mLastPosition).sqrMagnitude > MinVertexDistance )
            {
                LinePoint p = new LinePoint();
                p.pos = transform.position;
                p.ofs = pointArray.Count > 0 ? (transform.position - mLastPosition).magnitude : 0f;
                p.ltime = LifeTime;
                pointArray.Enqueue(p);
                update = true;

                mLastPosition = transform.position;
            }
        }
        
        foreach( LinePoint pt in pointArray )
        {
            pt.ltime -= Time.deltaTime;
        }        
        // Only the front point is checked, so at most one point is removed per frame.
        if( 0 < pointArray.Count )
        {
            LinePoint pt = pointArray.Peek() as LinePoint;
            if( pt.ltime <= 0f )
            {
                pointArray.Dequeue();
                if (0 < pointArray.Count)
                {
                    LinePoint npt = pointArray.Peek() as LinePoint;
                    // The new front has no predecessor, so its offset is reset and the first curve
                    // key lands at time zero.
                    npt.ofs = 0f;
                }
                update = true;
            }
        }

        // The line is rebuilt only on frames where a point was added or removed.
        if (update) {
            LineRenderer lr = this.GetComponent<LineRenderer>();
            if (lr != null) {
                if (1 < pointArray.Count) {
                    float ofsTotal = 0f;
                    foreach( LinePoint pt in pointArray ) {
                        ofsTotal += pt.ofs;
                    }

                    AnimationCurve acx = new AnimationCurve();
                    AnimationCurve acy= new AnimationCurve();
                    AnimationCurve acz = new AnimationCurve();
                    
                    float time = 0f;
                    foreach( LinePoint pt in pointArray ) {
                        // Key times accumulate the distances. For example, offsets 0, 2 and 3 give
                        // keys at 0, 2 and 5.
                        time += pt.ofs;
                        Vector3 pos = pt.pos;
                        acx.AddKey(time, pos.x);
                        acy.AddKey(time, pos.y);
                        acz.AddKey(time, pos.z);
                    }

                    // DetailLevel 32 gives 128 samples and dt = ofsTotal / 127, so the last sample
                    // lands exactly on the final key.
                    int cnt = (DetailLevel < 1 ? 1 : DetailLevel) * 4;
                    float dt = ofsTotal / (cnt-1);

                    lr.positionCount = cnt;

                    for (int i = 0; i < cnt; ++i) {
                        float t = dt * i;
                        Vector3 pos;
                        pos.x = acx.Evaluate(t);
                        pos.y = acy.Evaluate(t);
                        pos.z = acz.Evaluate(t);

                        lr.SetPosition(i, pos);
                    }
                } else {
                    // With fewer than two points there is no curve, so the line is cleared.
                    lr.positionCount = 0;
                }
            }
        }
    }
}
