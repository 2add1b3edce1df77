using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One road piece: its width, its bezier line, the positions of its points in the piece's own space,
/// and the prefabs that BezierPoint places along it.
/// </summary>
public class RoadCreator : MonoBehaviour
{
    public BezierLineRender pathRenderer;
    public float roadWidth = 8f;

    // One entry per bezier point, kept by pathRenderer.
    public List<Vector3> points = new List<Vector3>();

    [Header("Prefabs:")]
    public GameObject coin;
    public GameObject treeObstacle1;
    public GameObject pillarObstacle1;
    public GameObject roadBlockObstacle1;
    public GameObject cowObstacle;
    public GameObject policeObstacle;
    public GameObject stickmanObstacle;
    public GameObject ambulanceEnemy;
    public GameObject busEnemy;
    public GameObject carEnemy;
    public GameObject containerEnemy;
    public GameObject suvEnemy;
    public GameObject truckEnemy;
}
