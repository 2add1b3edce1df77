/*
 * Drives the player car along the road. Update calls Move each frame while the game is running and
 * isMoving is set. Move updates speed, advances the car along its forward axis, applies steering,
 * adds score and fetches road points from the game manager. Input methods only set flags and a
 * multiplier that the next Move reads. InitCarAttributes loads per-skin tuning and resets run
 * state to the spawn point that Start stored.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarAttributes : MonoBehaviour
{
    //Car min and max speed
    public float minSpeed = 2f;
    public float maxSpeed = 4f;

    //Car Speeds from skins
    public float[] minSpeedSkin;
    public float[] maxSpeedSkin;
    public float[] accelSpeedSkin;
    public float[] brakeSpeedSkin;
    public float[] turnSpeedSkin;
    public float[] turnRotateSpeedSkin;

    //Current Car Speed
    public float currentSpeed;

    //Car speed attributes
    public float accelSpeed = 0.4f;
    public float brakeSpeed = 0.2f;
    [Tooltip("Turn Speed Is relative to Current Car Speed")]
    public float turnSpeed = 0.2f;
    public float turnRotateSpeed = 2f;

    //Car states
    [HideInInspector] public bool isMoving;
    [HideInInspector] public bool isAccelerating;
    [HideInInspector] public bool turningLeft;
    [HideInInspector] public bool turningRight;

    //Car position attributes
    Vector3 currentPos;
    Vector3 currentAngles;

    //Car start positions
    Vector3 initCarPosition;
    Vector3 respawnPosition;

    //Road Points
    [SerializeField] int roadPointID;
    [SerializeField] Vector3 pointToFollow;
    [SerializeField] Vector3 currentPointRotation;

    //Current Score
    float currentScore;

    //Car Init Rotation
    [SerializeField][Space(20)] Quaternion initRotation;

    /// <summary>
    /// Absolute steering strength set by TurnLeft or TurnRight and cleared by EndTurn and the reset
    /// methods.
    /// </summary>
    float turnMultiplier;
    // Start is called before the first frame update
    void Start()
    {
        initCarPosition = transform.position; //init car start position
    }

    public void InitCarAttributes(int id)
    {
        minSpeed = minSpeedSkin[id];
        maxSpeed = maxSpeedSkin[id];
        accelSpeed = accelSpeedSkin[id];
        brakeSpeed = brakeSpeedSkin[id];
        turnSpeed = turnSpeedSkin[id];
        turnRotateSpeed = turnRotateSpeedSkin[id];

        // Starting at 2 makes the first fetch in Move read points 1 and 2 and then advance to 3.
        roadPointID = 2;
        // The last run's target would hold the tracking back until the car passed it again.
        pointToFollow = new Vector3(0f, 0f, 0f);
        transform.localEulerAngles = new Vector3(0f, 0f, 0f);
        transform.position = initCarPosition;
        initRotation = transform.localRotation;
        isMoving = false;
        isAccelerating = false;
        turningLeft = false;
        turningRight = false;
        currentScore = 0f;

        currentSpeed = 0f;
        turnMultiplier = 0f;
    }

    /// <summary>
    /// Resets only the transform; speed, flags and road tracking are left as they are.
    /// </summary>
    public void SetCarToInitValues()
    {
        transform.localEulerAngles = new Vector3(0f, 0f, 0f);
        transform.position = initCarPosition;
    }

    /// <summary>
    /// Keeps roadPointID and isMoving, so after respawn the car ramps from zero back up to minSpeed
    /// on the same stretch of road.
    /// </summary>
    public void RestartCar()
    {
        respawnPosition = GetRestartPoint();
        // The spawn height replaces the road point's height.
        respawnPosition.y = initCarPosition.y;
        transform.position = respawnPosition;
        isAccelerating = false;
        turningLeft = false;
        turningRight = false;
        currentSpeed = 0f;
        turnMultiplier = 0f;
    }

    public void Accelerate()
    {
        // Accelerating also sets isMoving, so the first accelerate input starts the run.
        StartMove();
        isAccelerating = true;
    }

    public void Brake()
    {
        isAccelerating = false;
    }

    public void TurnLeft(float multiplier)
    {
        turnMultiplier = Mathf.Abs(multiplier);
        turningLeft = true;
        turningRight = false;
    }

    public void TurnRight(float multiplier)
    {
        turnMultiplier = Mathf.Abs(multiplier);
        turningLeft = false;
        turningRight = true;
    }

    public void EndTurn()
    {
        turnMultiplier = 0f;
        turningLeft = false;
        turningRight = false;
    }

    public void StartMove()
    {
        isMoving = true;
    }

    public int GetCurrentScore()
    {
        return (int)currentScore;
    }

    /// <summary>
    /// While accelerating, speed rises at accelSpeed per second up to maxSpeed. Otherwise it
    /// settles at minSpeed, rising at accelSpeed or falling at brakeSpeed. For example, with
    /// accelSpeed 0.4, going from 2 to 4 takes 5 seconds; releasing at 4 with brakeSpeed 0.2 takes
    /// 10 seconds to fall back to 2.
    /// </summary>
    void SetSpeed()
    {
        if (isAccelerating)
        {
            if (currentSpeed < maxSpeed)
            {
                currentSpeed += Time.deltaTime * accelSpeed;
                if (currentSpeed >= maxSpeed)
                {
                    currentSpeed = maxSpeed;
                }
            }
            else
            {
                currentSpeed = maxSpeed;
            }
        }
        else
        {
            if (currentSpeed < minSpeed)
            {
                currentSpeed += Time.deltaTime * accelSpeed;
                if (currentSpeed >= minSpeed)
                {
                    currentSpeed = minSpeed;
                }
            }
            else if (currentSpeed > minSpeed)
            {
                currentSpeed -= Time.deltaTime * brakeSpeed;
                if (currentSpeed < minSpeed)
                {
                    currentSpeed = minSpeed;
                }
            }
            
        }
    }

    public int GetRoadPointID()
    {
        return roadPointID;
    }

    /// <summary>
    /// Reads the previous and current points for roadPointID, then advances it, so each call moves
    /// one point ahead.
    /// </summary>
    void GetPointToFollow()
    {
        
        currentPointRotation = MainManager.instance.gameManager.GetPoint(roadPointID - 1);
        pointToFollow = MainManager.instance.gameManager.GetPoint(roadPointID);
        roadPointID++;
    }

    /// <summary>
    /// As a side effect, turns the car along the current segment. It then shifts both ends a
    /// quarter road width to the right and measures the car's perpendicular distance to that
    /// shifted line. It returns the shifted start point moved forward by that distance. Coincident
    /// points give zero, so the start point itself is returned.
    /// </summary>
    Vector3 GetRestartPoint()
    {
        Vector3 dir;
        Vector3 dir2;
        currentPos = transform.position;

        dir = MainManager.instance.gameManager.GetPoint(roadPointID - 1);
        dir2 = MainManager.instance.gameManager.GetPoint(roadPointID);

        transform.position = dir;
        transform.LookAt(dir2);
        // Keeps only yaw so the car stays level.
        transform.localEulerAngles = new Vector3(0f, transform.localEulerAngles.y, 0f);

        Vector3 right = MainManager.instance.gameManager.GetPointRightDir(roadPointID - 1);
        Vector3 right2 = MainManager.instance.gameManager.GetPointRightDir(roadPointID);

        dir += right * MainManager.instance.gameManager.GetRoadWidth() / 4;
        dir2 += right2 * MainManager.instance.gameManager.GetRoadWidth() / 4;

        // Cross-product magnitude in the xz plane; dividing it by the segment length gives the
        // point-to-line distance.
        float dist = Mathf.Abs((dir2.x - dir.x) * (dir.z - currentPos.z) - (dir.x - currentPos.x) * (dir2.z - dir.z));
        float distBetweenPoints = Mathf.Sqrt((dir2.x - dir.x) * (dir2.x - dir.x) + (dir2.z - dir.z) * (dir2.z - dir.z));
        float newDist = 0f;
        if (distBetweenPoints != 0f)
        {
            newDist = dist / distBetweenPoints;
        }

        transform.position = dir;
        Vector3 finalPoint = transform.position;
        finalPoint += transform.forward * (newDist);

        return finalPoint;
    }

    void Move()
    {
        SetSpeed(); //update car current speed

        transform.position += transform.forward * Time.deltaTime * currentSpeed; //Move car in direction its facing

        // Score then grows by currentSpeed / 20 per second, so driving at 4 earns one point every
        // 5 seconds.
        currentPos = transform.position;
        currentAngles = transform.localEulerAngles;

        //Update current score
        currentScore += Time.deltaTime * currentSpeed / 20f;

        // The yaw rate in degrees per second is turnRotateSpeed × currentSpeed × turnMultiplier,
        // so a stopped car cannot turn; for example, 2 × 4 × 1 gives 8.
        if (turningLeft)
        {
            transform.Rotate(0f, -Time.deltaTime * turnRotateSpeed * currentSpeed * turnMultiplier, 0f);
        }
        else if (turningRight)
        {
            transform.Rotate(0f, Time.deltaTime * turnRotateSpeed * currentSpeed * turnMultiplier, 0f);
        }

        //Get next point car must follow
        if ((pointToFollow.z - currentPos.z) < 1f)
        {
            // Only z is compared, so a new point is fetched once the car is within 1 unit of, or
            // past, the target along z.
            GetPointToFollow();
        }
    }

    void Update()
    {

        if (GameState.CurrentState() == GameState.gameState.running && isMoving )
        {
            Move();
        }

    }
}
