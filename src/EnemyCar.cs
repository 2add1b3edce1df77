/*
 * Moves an oncoming car backward through the road points once the player car comes within
 * detectPlayerDistance. SetEnemyCar sets the starting index. On activation, Update fetches the
 * first target; MoveCar then drives forward at a fixed speed, eases rotation toward the target and
 * fetches the next point as z is reached. Movement halts once roadPointID reaches zero.
 */
using UnityEngine;

public class EnemyCar : MonoBehaviour
{
    //Car speed attributes
    float carSpeed = 12f;
    public float accelSpeed = 0.4f;
    public float brakeSpeed = 0.2f;
    [Tooltip("Turn Speed Is relative to Current Car Speed")]
    public float turnSpeed = 0.2f;
    public float turnRotateSpeed = 2f;
    public float carY;

    float detectPlayerDistance = 150f;

    //States
    bool isMoving = false;


    //Car position attributes
    Vector3 currentPos;
    Vector3 currentAngles;

    //Road Points
    [SerializeField] int roadPointID;
    [SerializeField] Vector3 pointToFollow;
    [SerializeField] Vector3 currentPointRotation;

    //Current Score
    float currentScore;

    Quaternion lookAtRotation;
    float initPointDistance;

    // Start is called before the first frame update
    void Start()
    {

    }

    public void SetEnemyCar(int startPointID)
    {
        roadPointID = startPointID;
    }

    /// <summary>
    /// Signed angle in the xz plane, taking its sign from which side of p1's perpendicular p2
    /// falls; for example, (1,0,0) to (0,0,1) gives +90.
    /// </summary>
    float AngleBetweenVector(Vector3 p1, Vector3 p2)
    {
        Vector2 c1 = new Vector2(p1.x, p1.z);
        Vector2 c2 = new Vector2(p2.x, p2.z);
        Vector2 perp = new Vector2(-c1.y, c1.x);
        float dir = Vector2.Dot(perp, c2) < 0 ? -1 : 1;

        return Vector2.Angle(c1, c2) * dir;
    }

    void MoveCar()
    {
        transform.position += transform.forward * Time.deltaTime * carSpeed;
        currentPos = transform.position;
        // Height is pinned to carY after each step so the car does not drift vertically.
        currentPos.y = carY;
        transform.position = currentPos;
        transform.rotation = Quaternion.Slerp(transform.rotation, lookAtRotation, Time.deltaTime * turnRotateSpeed);
        currentAngles = transform.localEulerAngles;
        // Pitch is cleared so the car stays level while turning toward points at other heights.
        currentAngles.x = 0f;
        transform.localEulerAngles = currentAngles;

        //Get next point car must follow
        if ((currentPos.z - pointToFollow.z) < 1f)
        {
            GetPointToFollow();
        }
    }

    void GetPointToFollow()
    {
        currentPointRotation = MainManager.instance.gameManager.GetPoint(roadPointID - 1);
        // Offsets the target a quarter road width along negative x, away from the point itself.
        currentPointRotation.x -= MainManager.instance.gameManager.GetRoadWidth() / 4f;
        lookAtRotation = Quaternion.LookRotation(currentPointRotation - transform.position);
        initPointDistance = Vector3.Distance(transform.position, currentPointRotation);
        pointToFollow = MainManager.instance.gameManager.GetPoint(roadPointID - 1);
        // Decrements, so successive calls walk toward point 0.
        roadPointID--;
    }

    void Update()
    {
        if (GameState.CurrentState() == GameState.gameState.running)
        {
            currentPos = transform.position;
            if (Vector3.Distance(currentPos,MainManager.instance.gameManager.carManager.transform.position)<detectPlayerDistance)
            {
                if (!isMoving)
                {
                    //Get point to follow when it comes into view
                    GetPointToFollow();

                    isMoving = true;
                }
                if (roadPointID > 0)
                {
                    MoveCar();
                }
            }    
        }
    }
}
