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
        // initPos becomes the camera's offset from the car at its start, in the car's frame.
        Transform car = MainManager.instance.gameManager.carManager.transform;
        lookAt = car.rotation;
        initPos = Quaternion.Inverse(lookAt) * (initPos - car.position);
    }

    /// <summary>
    /// Keeps the start offset from the car, turned with the car's heading (eased at rotateSpeed),
    /// and looks at the car.
    /// </summary>
    void FollowTarget()
    {
        Transform car = MainManager.instance.gameManager.carManager.transform;
        lookAt = Quaternion.Slerp(lookAt, car.rotation, Time.deltaTime * rotateSpeed);
        transform.position = car.position + lookAt * initPos;
        transform.LookAt(car.position);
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
