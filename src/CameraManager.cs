using System.Collections.Generic;
using UnityEngine;
public class CameraManager : MonoBehaviour
{
    List<Vector3> points;
    Vector3 followPoint;
    Vector3 currentPos;
    float currentSpeed;
    [SerializeField]
    float rotateSpeed = 15f;
    Vector3 initPos;
    Quaternion lookAt;
    void Awake()
    {
        followPoint = new Vector3(0f, 0f, 0f);
        initPos = transform.position;
    }

    void Start()
    {
    }

    void FollowTarget()
    {
    }

    /// <summary>
    /// The camera follows only while a run is active and the player car moves, so it holds still
    /// during pauses, respawns and stops.
    /// </summary>
    void Update()
    {
        if (GameState.CurrentState() == GameState.gameState.running && MainManager.instance.gameManager.carManager.IsMoving())
        {
            FollowTarget();
        }
    }
}
