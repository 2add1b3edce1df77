using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Edit-mode owner of a road piece's bezier points. A point's id is its index in bezierPoints.
/// After every change the points face along the road, roadCreator.points is refreshed and the
/// LineRenderer gets a smooth curve through all points, as wide as the road.
/// </summary>
[ExecuteInEditMode]
public class BezierLineRender : MonoBehaviour
{
    public RoadCreator roadCreator;
    public List<BezierPoint> bezierPoints = new List<BezierPoint>();

    [SerializeField]
    float defaultStep = 10f;
    [SerializeField]
    int samplesPerSegment = 8;

    /// <summary>
    /// Inserts a new point after id: halfway to the next one, or one step past the last. The first
    /// point goes at the line's own position.
    /// </summary>
    public void AddPointAt(int id)
    {
        Vector3 pos = transform.position;
        if (bezierPoints.Count > 0)
        {
            Vector3 current = bezierPoints[id].transform.position;
            if (id < bezierPoints.Count - 1)
            {
                pos = (current + bezierPoints[id + 1].transform.position) / 2f;
            }
            else if (id > 0)
            {
                pos = current + (current - bezierPoints[id - 1].transform.position);
            }
            else
            {
                pos = current + transform.forward * defaultStep;
            }
        }

        GameObject pointObj = new GameObject();
        pointObj.name = "BezierPoint";
        BezierPoint point = pointObj.AddComponent<BezierPoint>();
        point.lineParent = this;
        pointObj.transform.parent = transform;
        pointObj.transform.position = pos;

        bezierPoints.Insert(bezierPoints.Count == 0 ? 0 : id + 1, point);
        RefreshLine();
    }

    public void DeletePointAt(int id)
    {
        DestroyImmediate(bezierPoints[id].gameObject);
        bezierPoints.RemoveAt(id);
        RefreshLine();
    }

    public void UpdatePoint(int id, Vector3 pos)
    {
        bezierPoints[id].transform.position = pos;
        RefreshLine();
    }

    void RefreshLine()
    {
        roadCreator.points.Clear();
        for (int i = 0; i < bezierPoints.Count; i++)
        {
            bezierPoints[i].id = i;
            // Yaw only, so a point's right axis is the road's sideways axis.
            if (i < bezierPoints.Count - 1)
            {
                Vector3 dir = bezierPoints[i + 1].transform.position - bezierPoints[i].transform.position;
                dir.y = 0f;
                if (dir != Vector3.zero)
                {
                    bezierPoints[i].transform.rotation = Quaternion.LookRotation(dir);
                }
            }
            else if (i > 0)
            {
                bezierPoints[i].transform.rotation = bezierPoints[i - 1].transform.rotation;
            }
            roadCreator.points.Add(bezierPoints[i].transform.localPosition);
        }

        LineRenderer line = GetComponent<LineRenderer>();
        List<Vector3> curve = new List<Vector3>();
        for (int i = 0; i < bezierPoints.Count - 1; i++)
        {
            // Catmull-Rom tangents give each segment the control points of a cubic Bezier curve.
            Vector3 p0 = roadCreator.points[Mathf.Max(i - 1, 0)];
            Vector3 p1 = roadCreator.points[i];
            Vector3 p2 = roadCreator.points[i + 1];
            Vector3 p3 = roadCreator.points[Mathf.Min(i + 2, bezierPoints.Count - 1)];
            Vector3 c1 = p1 + (p2 - p0) / 6f;
            Vector3 c2 = p2 - (p3 - p1) / 6f;
            for (int s = 0; s < samplesPerSegment; s++)
            {
                float t = (float)s / samplesPerSegment;
                float u = 1f - t;
                curve.Add(u * u * u * p1 + 3f * u * u * t * c1 + 3f * u * t * t * c2 + t * t * t * p2);
            }
        }
        if (bezierPoints.Count > 0)
        {
            curve.Add(roadCreator.points[bezierPoints.Count - 1]);
        }
        line.useWorldSpace = false;
        line.startWidth = roadCreator.roadWidth;
        line.endWidth = roadCreator.roadWidth;
        line.positionCount = curve.Count;
        line.SetPositions(curve.ToArray());
    }
}
