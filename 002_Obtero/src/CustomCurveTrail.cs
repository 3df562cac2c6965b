/*
 * Draws a smoothed trail behind the moving object. Each LateUpdate queues a point once the object
 * has moved far enough, ages all points by the frame time and drops the oldest when its lifetime
 * ends. Only when a point was added or removed does it resample the points into the LineRenderer,
 * through per-axis curves keyed by distance travelled. Clear restarts the trail at the current
 * position. The point queue and settings are inherited from CurveTrail.
 */
using System;
using UnityEngine;

public class CustomCurveTrail : CurveTrail
{
    private LineRenderer _lineRenderer;

    public void Clear()
    {
        pointArray.Clear();
        // Resetting the last position makes the next LateUpdate measure movement from here, and
        // both line points sit on one spot so no visible segment is drawn.
        mLastPosition = this.transform.position;
        if (_lineRenderer == null)
        {
            _lineRenderer = gameObject.GetComponent<LineRenderer>();
        }

        if (_lineRenderer != null)
        {
            _lineRenderer.positionCount = 2;
            _lineRenderer.SetPosition(0, this.transform.position);
            _lineRenderer.SetPosition(1, this.transform.position);
        }
    }

    public void SetWidth(float startWidth)
    {
        if (_lineRenderer == null)
        {
            _lineRenderer = gameObject.GetComponent<LineRenderer>();
        }
        if (_lineRenderer != null)
        {
            _lineRenderer.startWidth = this.EndWidth;
            _lineRenderer.endWidth = startWidth;
        }
    }

    void Update()
    {
    }

    void LateUpdate()
    {
        bool isUpdateVertex = false;

        // The queue is capped at 64 points; while it is full, no point is added until the oldest
        // expires.
        if (this.pointArray.Count < 64)
        {
            // MinVertexDistance is compared with a squared distance, so a value of 0.01 needs a
            // move of more than 0.1 units.
            if ((this.transform.position - mLastPosition).sqrMagnitude > MinVertexDistance)
            {
                LinePoint lp = new LinePoint();
                lp.pos = this.transform.position;
                // ofs is the distance from the previous point, 0 for the first, so summing ofs
                // gives the path length.
                lp.ofs = (pointArray.Count > 0) ? (this.transform.position - mLastPosition).magnitude : 0;
                lp.ltime = LifeTime;
                this.pointArray.Enqueue(lp);
                isUpdateVertex = true;
                mLastPosition = this.transform.position;
            }
        }

        foreach (LinePoint lp in this.pointArray)
        {
            lp.ltime -= Time.deltaTime;
        }

        if (this.pointArray.Count > 0)
        {
            LinePoint oldestPoint = this.pointArray.Peek() as LinePoint;

            // Only the oldest point is checked, so at most one point is removed per frame; the new
            // head's ofs is zeroed so the curves start at 0.
            if (oldestPoint.ltime <= 0)
            {
                this.pointArray.Dequeue();
                if (this.pointArray.Count > 0)
                {
                    LinePoint lp0b = this.pointArray.Peek() as LinePoint;
                    lp0b.ofs = 0;
                }

                isUpdateVertex = true;
            }
        }

        if (isUpdateVertex) 
        {
            LineRenderer lineRenderer = this.gameObject.GetComponent<LineRenderer>();

            if (lineRenderer != null) 
            {
                if (pointArray.Count > 1) {
                    float length = 0;
                    foreach (LinePoint lpt in pointArray) {
                        length += lpt.ofs;
                    }

                    AnimationCurve ax = new AnimationCurve();
                    AnimationCurve ay = new AnimationCurve();
                    AnimationCurve az = new AnimationCurve();
                    float t = 0;
                    foreach (LinePoint lpt in pointArray) {
                        t += lpt.ofs;
                        Vector3 p = lpt.pos;
                        ax.AddKey(t, p.x);
                        ay.AddKey(t, p.y);
                        az.AddKey(t, p.z);
                    }

                    // Samples are spread evenly along the path: DetailLevel 5 gives 20 samples at
                    // steps of length/19, from 0 to length; values below 1 count as 1.
                    int sampleCount = (this.DetailLevel < 1 ? 1 : this.DetailLevel) * 4;
                    float inv = length / (sampleCount - 1);

                    lineRenderer.positionCount = sampleCount;

                    for (int i = 0; i < sampleCount; ++i) 
                    {
                        float index = inv * i;
                        Vector3 v;
                        v.x = ax.Evaluate(index);
                        v.y = ay.Evaluate(index);
                        v.z = az.Evaluate(index);
                        lineRenderer.SetPosition(i, v);
                    }
                } 
                else 
                {
                    lineRenderer.positionCount = 0;
                }
            }
        }
    }
}
