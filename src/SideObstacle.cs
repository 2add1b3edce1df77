using UnityEngine;

/// <summary>
/// Placement settings of an obstacle prefab, read by BezierPoint: how far past the road edge (or
/// lane centre) it stands, and an optional height.
/// </summary>
public class SideObstacle : MonoBehaviour
{
    public float roadMargin = 1f;
    public bool useObstacleY;
    public float obstacleY;
}
