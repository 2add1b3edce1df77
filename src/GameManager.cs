/*
 * Runs a play session. StartGame loads the saved car choice and high score, resets score and
 * timer, builds the road and sets the game running. The road is the prefabs of listOfRoads laid
 * 500 units apart along z. Their road points and Bezier points are joined into flat lists, and the
 * car and enemy cars use the list indexes as IDs. While running, Update tracks score and extra
 * time, counts the timer down, reads tilt input and appends a random piece as the car nears the
 * last road points. Collisions idle the game and respawn the car after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    [SerializeField]
    private RoadCreator roadCreator;
    public MainCarManager carManager;

    /// <summary>
    /// Road points of every piece in spawn order; CheckRoadPiece compares the car's road point ID
    /// against this count.
    /// </summary>
    List<Vector3> roadPoints;

    [SerializeField]
    List<RoadCreator> listOfRoads;
    List<GameObject> roadPieces;

    GameObject roadsContainer;

    [SerializeField]
    int startingTime = 60;

    [SerializeField]
    int extraTimeValue = 60;

    [SerializeField]
    int nextExtraTimeIn = 100;

    float currentTime;

    int currentScore = 0;
    int previousScore = 0;
    int highScore;

    int currentCoins = 0;

    [SerializeField]
    float hAxisSensitivity = 0.1f;
    [SerializeField]
    float leftRightButtonsSens = 2f;
    [SerializeField]
    float tiltSensitivity = 1.5f;

    /// <summary>
    /// Steering value from -1 to 1, where negative turns left and positive turns right. Buttons
    /// ramp it, and tilt sets it every frame.
    /// </summary>
    float hAxis;

    /// <summary>
    /// Bezier points of every piece in spawn order, read by GetPoint and GetPointRightDir. Each
    /// point's index here is the ID handed to an enemy car placed on it.
    /// </summary>
    public List<BezierPoint> bezierPoints;

    #region MiddleLine
    [SerializeField]
    GameObject middleLineRendererTemp;
    GameObject middleLine;
    #endregion

    int currentSelectedCar;

    [SerializeField]
    private Animator explosionAnimator;

    void Start()
    {
    }

    public void StartGame()
    {
        // A saved car choice wins. Without one, the field's current value (0 on a first run) is
        // saved as the choice.
        if(PlayerPrefs.HasKey("CurrentSelectedCar"))
        {
            currentSelectedCar = PlayerPrefs.GetInt("CurrentSelectedCar");
        }
        else
        {
            PlayerPrefs.SetInt("CurrentSelectedCar", currentSelectedCar);
        }

        highScore = MainManager.instance.saveManager.highScore.GetValue();
        currentScore = 0;
        currentCoins = 0;
        previousScore = 0;

        currentTime = startingTime;

        // The play count goes up at the start, so the first game over sees a count of 1.
        MainManager.instance.saveManager.gameplayCount.AddToValue(1);

        CreateNewRoad();

        //Show Extra Time Text
        MainManager.instance.uiManager.extraTimeMessage.SetActive();
        // With the score reset to 0 and nextExtraTimeIn of 100, this reads "Extra Time At 100
        // Points."
        MainManager.instance.uiManager.extraTimeMessage.SetText("Extra Time At " + (currentScore + nextExtraTimeIn) + " Points.");

        SetCar();
        GameState.SetGameRunning();
        StartCoroutine(HideExtraTimeMessage());
    }

    IEnumerator HideExtraTimeMessage()
    {
        yield return new WaitForSeconds(3f);
        MainManager.instance.uiManager.extraTimeMessage.SetInactive();
    }

    public void CreateNewRoad()
    {
        if (roadsContainer != null)
        {
            // Drops the previous road, with all its pieces and its middle line, before building a
            // new one.
            Destroy(roadsContainer);
        }

        roadsContainer = new GameObject();
        roadsContainer.name = "RoadsContainer";
        roadsContainer.transform.parent = transform;
        roadsContainer.transform.position = new Vector3(0,0,0);

        roadPoints = new List<Vector3>();
        roadPieces = new List<GameObject>();

        bezierPoints = new List<BezierPoint>();

        float value = 0;
        // Distance between piece origins, which puts pieces at z = 0, 500, 1000 and onward.
        // AddNewRoadPiece uses the same 500.
        float step = 500f;

        // The first road uses every prefab once, in list order; later pieces are picked at random.
        for (int i = 0; i < listOfRoads.Count; i++)
        {
            GameObject newRoadPiece = Instantiate(listOfRoads[i].gameObject);
            roadPieces.Add(newRoadPiece);
            newRoadPiece.gameObject.name = "Road_Piece_" + roadPieces.Count;

            Vector3 newRoadPos = new Vector3(0, 0, value);
            newRoadPiece.transform.parent = roadsContainer.transform;
            newRoadPiece.transform.position = newRoadPos;

            value += step;

            RoadCreator road = newRoadPiece.GetComponent<RoadCreator>();

            for(int j = 0; j < road.points.Count; j++)
            {
                roadPoints.Add(road.points[j]);
            }

            // add Path Renderer Bezier Points
            for (int k = 0; k < road.pathRenderer.bezierPoints.Count; k++)
            {
                if (road.pathRenderer.bezierPoints[k].enemyCar != null)
                {
                    // The count before the Add is the index this point is about to get, so the
                    // enemy car learns its point's ID in bezierPoints.
                    road.pathRenderer.bezierPoints[k].enemyCar.GetComponent<EnemyCar>().SetEnemyCar(bezierPoints.Count);
                }
                bezierPoints.Add(road.pathRenderer.bezierPoints[k]);
            }
        }

        // Create middle line renderer
        GameObject newMiddleLine = Instantiate(middleLineRendererTemp);
        newMiddleLine.gameObject.name = "MiddleLine";
        newMiddleLine.transform.position = new Vector3(0, 0, 0);
        newMiddleLine.transform.parent = roadsContainer.transform;
        // The middle line runs through the world position of every Bezier point, in order.
        Vector3[] positions = new Vector3[bezierPoints.Count];
        for(int i = 0; i < positions.Length; i++)
        {
            positions[i] = bezierPoints[i].transform.position;
        }
        newMiddleLine.GetComponent<LineRenderer>().positionCount = positions.Length;
        newMiddleLine.GetComponent<LineRenderer>().SetPositions(positions);
        middleLine = newMiddleLine;
    }

    /// <summary>
    /// Needs roadPieces and middleLine from CreateNewRoad. Pieces are only appended, so the lists
    /// and the line keep growing until the next CreateNewRoad.
    /// </summary>
    void AddNewRoadPiece()
    {
        //get random road piece
        int randomRoadPieceId = Random.Range(0, listOfRoads.Count);

        //get last z coord of road pieces
        float lastValue = roadPieces[roadPieces.Count-1].transform.position.z;

        //new z value = last value + distance(500)
        float value = lastValue + 500f;
        
        //spawn road piece at new z
        GameObject newRoadPiece = Instantiate(listOfRoads[randomRoadPieceId].gameObject);
        roadPieces.Add(newRoadPiece);
        newRoadPiece.gameObject.name = "Road_Piece_" + roadPieces.Count;

        Vector3 newRoadPos = new Vector3(0, 0, value);
        newRoadPiece.transform.parent = roadsContainer.transform;
        newRoadPiece.transform.position = newRoadPos;

        RoadCreator road = newRoadPiece.GetComponent<RoadCreator>();

        // add road points
        for (int j = 0; j < road.points.Count; j++)
        {
            roadPoints.Add(road.points[j]);
        }

        // add Path Renderer Bezier Points
        for (int k = 0; k < road.pathRenderer.bezierPoints.Count; k++)
        {
            if (road.pathRenderer.bezierPoints[k].enemyCar != null)
            {
                Debug.Log("Got Car: " + road.pathRenderer.bezierPoints[k].enemyCar.name + " ID: " + bezierPoints.Count);
                road.pathRenderer.bezierPoints[k].enemyCar.GetComponent<EnemyCar>().SetEnemyCar(bezierPoints.Count);
            }
            bezierPoints.Add(road.pathRenderer.bezierPoints[k]);
        }

        // The whole position array is rebuilt from all points, so the line also covers the new
        // piece's points.
        Vector3[] positions = new Vector3[bezierPoints.Count];
        for (int i = 0; i < positions.Length; i++)
        {
            positions[i] = bezierPoints[i].transform.position;
        }
        middleLine.GetComponent<LineRenderer>().positionCount = positions.Length;
        middleLine.GetComponent<LineRenderer>().SetPositions(positions);
    }

    public Vector3 GetPoint(int id)
    {
        Vector3 position = new Vector3(0, 0, 0);

        // An out-of-range ID or a missing list gives the zero vector instead of an exception.
        if (bezierPoints != null && id >= 0 && id < bezierPoints.Count)
        {
            position = bezierPoints[id].transform.position;
        }
       
        return position;
    }

    public Vector3 GetPointRightDir(int id)
    {
        Vector3 dir = new Vector3(0, 0, 0);

        // Same bounds rule: returns the point's right axis in world space, or zero.
        if (bezierPoints != null && id >= 0 && id < bezierPoints.Count)
        {
            dir = bezierPoints[id].transform.right;
        }
        return dir;
    }

    public float GetRoadWidth()
    {
        // The width comes from the serialized roadCreator, not from the spawned pieces.
        return roadCreator.roadWidth;
    }

    public void SetCar()
    {
        carManager.SetCar(currentSelectedCar);
    }

    public void DoCarAccelerate()
    {
        carManager.CarAccelerate();
    }

    public void DoCarBrake()
    {
        carManager.CarBrake();
    }

    public void DoCarTurnLeftButton()
    {
        // Switching from right to left drops the value to 0 first, so the turn starts from centre
        // instead of unwinding.
        if (hAxis > 0)
            hAxis = 0;
        // Ramps at leftRightButtonsSens per second. With 2 and 60 frames a second, each frame adds
        // about -0.033, reaching -1 after half a second, where it is clamped.
        hAxis -= Time.deltaTime * leftRightButtonsSens;
        if (hAxis < -1)
            hAxis = -1;
        carManager.CarTurnLeft(hAxis);
    }

    public void DoCarTurnLeft()
    {
        // Uses hAxis as already set, which is how tilt steering from CheckInput reaches the car.
        carManager.CarTurnLeft(hAxis);
    }

    public void DoCarTurnRightButton()
    {
        if (hAxis < 0)
            hAxis = 0;
        hAxis += Time.deltaTime * leftRightButtonsSens;
        if (hAxis > 1)
            hAxis = 1;
        carManager.CarTurnRight(hAxis);
    }

    public void DoCarTurnRight()
    {
        carManager.CarTurnRight(hAxis);
    }

    public void DoCarEndTurn()
    {
        // Releasing a turn button centres the steering, so the next press ramps up from 0 again.
        hAxis = 0f;
        carManager.CarEndTurn();
    }

    public void GetMainMenu()
    {
        // destroy road container
        if (roadsContainer != null)
        {
            Destroy(roadsContainer);
        }
        roadsContainer = null;

        // reset car to initial values
        carManager.SetToInitValues();

        // The banner shown at game over is hidden, and an end-game ad may play before the title
        // screen returns.
        MainManager.instance.admobManager.HideBanner();

        GetEndGameAd();
        
        MainManager.instance.ShowTitleScreen();
    }

    public void SetCarDamageRoad()
    {
        // Steering and throttle are released, so the car is not left turning or accelerating when
        // it respawns.
        DoCarEndTurn();
        DoCarBrake();

        MainManager.instance.soundManager.collisionCar.PlaySound();
        MainManager.instance.uiManager.collisionAnim.SetActive();
        // Idle stops Update's score, timer, input and road checks until WaitForCollisionUIAnim
        // sets the game running again after 0.5 seconds.
        GameState.SetGameIdle();
        StartCoroutine(WaitForCollisionUIAnim());
    }

    private IEnumerator WaitForCollisionUIAnim()
    {
        yield return new WaitForSeconds(0.5f);
        MainManager.instance.uiManager.collisionAnim.SetInactive();
        carManager.RespawnCar();
        GameState.SetGameRunning();
    }

    public void SetCarDamageObstacle()
    {
        DoCarEndTurn();
        DoCarBrake();

        MainManager.instance.soundManager.explosionCar.PlaySound();
        
        // The car is hidden during the 1-second explosion and shown again at respawn in
        // WaitForExplosionAnim.
        carManager.HideCarSkin();
        GameState.SetGameIdle();
        explosionAnimator.SetBool("Animate", true);
        StartCoroutine(WaitForExplosionAnim());
    }

    private IEnumerator WaitForExplosionAnim()
    {
        yield return new WaitForSeconds(1f);
        carManager.ShowCarSkin();
        carManager.RespawnCar();
        GameState.SetGameRunning();
    }

    public void PauseGame()
    {
        // The state change makes Update skip all per-frame checks, the timer included.
        GameState.SetGamePaused();

        MainManager.instance.uiManager.inGamePanel.SetInactive();
        MainManager.instance.uiManager.pausePanel.SetActive();
    }

    public void DePauseGame()
    {
        MainManager.instance.uiManager.pausePanel.SetInactive();
        // Only hides the pause panel and starts the counter; the state stays paused until
        // ResumeGame runs.
        MainManager.instance.uiManager.pauseCounter.StartCounter();
    }

    public void ResumeGame()
    {
        GameState.SetGameRunning();
        MainManager.instance.uiManager.inGamePanel.SetActive();
    }

    public void SetGameOver()
    {
        // The state changes first, so Update stops calling CheckTime. Otherwise CheckTime would
        // call SetGameOver again every frame while time is at or below 0.
        GameState.SetGameOver();

        DoCarBrake();
        DoCarEndTurn();

        MainManager.instance.uiManager.gasButton.StopPress();
        MainManager.instance.uiManager.leftButton.StopPress();
        MainManager.instance.uiManager.rightButton.StopPress();

        // Only a strictly higher score is saved and sent to the leaderboard; a tie changes
        // nothing.
        if (currentScore > highScore)
        {
            highScore = currentScore;
            MainManager.instance.saveManager.highScore.SetValue(highScore);

            //send new highscore
            MainManager.instance.leaderManager.SendLeaderboardsUpdate(highScore);
        }

        MainManager.instance.uiManager.inGamePanel.SetInactive();
        MainManager.instance.soundManager.gameOver.PlaySound();

        MainManager.instance.admobManager.ShowBanner();

        // The play count picks the follow-up. Count 1 shows the notifications panel and count 2
        // the rate prompt. Counts 5 and 7 show the rate prompt again only if its status is Later.
        // Every other case shows the end screen, which counts 1 and 2 do not open here.
        if (MainManager.instance.saveManager.gameplayCount.GetValue() == 1)
        {
            MainManager.instance.uiManager.notifsPanel.SetActive();
        }
        else if (MainManager.instance.saveManager.gameplayCount.GetValue() == 2)
        {
            MainManager.instance.rateManager.SetActive();
        }
        else if (MainManager.instance.saveManager.gameplayCount.GetValue() == 5)
        {
            if (MainManager.instance.rateManager.rateStatus == RateManager.RateStatus.Later)
            {
                MainManager.instance.rateManager.SetActive();
            }
            else
            {
                ShowEndScreen();
            }
        }
        else if (MainManager.instance.saveManager.gameplayCount.GetValue() == 7)
        {
            if (MainManager.instance.rateManager.rateStatus == RateManager.RateStatus.Later)
            {
                MainManager.instance.rateManager.SetActive();
            }
            else
            {
                ShowEndScreen();
            }
        }
        else
        {
            ShowEndScreen();
        }
    }

    public void ShowEndScreen()
    {
        MainManager.instance.uiManager.endScreen.ShowScreen(currentScore, highScore);
    }

    void GetEndGameAd()
    {
        // Random.Range(0, 2) gives 0 or 1, so an ad is attempted about half the time.
        int randomAds = Random.Range(0, 2);
        if (randomAds == 0)
        {
            bool interLoad = false;
            bool unityLoad = false;

            //check if ads ready
            if (MainManager.instance.admobManager.IsInterstitialLoaded())
            {
                interLoad = true;
            }
            if (MainManager.instance.admobManager.IsUnityAdLoaded())
            {
                unityLoad = true;
            }

            // A ready Unity ad wins over a ready interstitial; if neither is ready, nothing is
            // shown.
            if (unityLoad)
            {
                if (MainManager.instance.purchasesManager.GetPlayerPurchased() == 0)
                {
                        MainManager.instance.admobManager.ShowUnityAd();
                }
            }
            else if (interLoad)
            {
                if (MainManager.instance.purchasesManager.GetPlayerPurchased() == 0)
                {
                        MainManager.instance.admobManager.ShowInterstitial();
                }
            }
        }
    }

    public void RestartGame()
    {
        MainManager.instance.admobManager.HideBanner();

        // Any chosen ad is triggered before MainManager starts the next game.
        GetEndGameAd();

        MainManager.instance.StartGame();
    }

    void SetScoreUI()
    {
        MainManager.instance.uiManager.inGameScore.SetValue(currentScore);
    }

    void SetTimeUI()
    {
        MainManager.instance.uiManager.inGameTime.SetValue((int)currentTime);
    }

    void Update()
    {
        if (GameState.CurrentState() == GameState.gameState.running)
        {
            CheckScore();
            CheckTime();
            CheckInput();
            CheckRoadPiece();
        }
    }

    void CheckRoadPiece()
    {
        //if car is getting to the end of road waypoints, spawn new road piece
        if (carManager.GetRoadPointID() > roadPoints.Count - 50)
        {
            Debug.Log("Add Road Piece");
            AddNewRoadPiece();
        }
    }

    void CheckScore()
    {
        currentScore = carManager.GetCarScore();
        // Example: with nextExtraTimeIn 100 and previousScore 0, time is added at score 103 and
        // previousScore becomes 103. The next bonus then comes at 203, not 200.
        if (currentScore >= (previousScore + nextExtraTimeIn))
        {
            previousScore = currentScore;
            currentTime += extraTimeValue;
            // The bonus cannot lift time above the starting value: with 60 and 60, 20 seconds left
            // becomes 80 and is cut back to 60.
            if (currentTime > startingTime)
            {
                currentTime = startingTime;
            }

            //Show Extra Time Text
            MainManager.instance.uiManager.extraTimeMessage.SetActive();
            MainManager.instance.uiManager.extraTimeMessage.SetText("Extra Time At " + (currentScore + nextExtraTimeIn) + " Points.");
            StartCoroutine(HideExtraTimeMessage());

            MainManager.instance.soundManager.extraTime.PlaySound();
        }
        SetScoreUI();
    }

    void CheckTime()
    {
        // Time runs down only while the car moves, so standing still costs no time.
        if (carManager.IsMoving())
        {
            currentTime -= Time.deltaTime;
        }
        SetTimeUI();
        if (currentTime <= 0)
        {
            SetGameOver();
        }
    }

    private void OnApplicationFocus(bool focusStatus)
    {
        // Losing focus mid-run pauses the game; other states are left alone.
        if (focusStatus == false)
        {
            if (GameState.CurrentState() == GameState.gameState.running)
            {
                PauseGame();
            }
        }
    }

    void CheckInput()
    {
        // Value 0 means steering by the on-screen buttons, which call the turn methods themselves,
        // so nothing runs here; 1 means tilt.
        switch (MainManager.instance.saveManager.userControl.GetValue())
        {
            // User select Steer to control car
            case 0:
                break;
            //User select Tilt to control car
            case 1:
                // In tilt mode any touch on the screen accelerates, and no touch brakes.
                if (Input.touchCount > 0)
                {
                    DoCarAccelerate();
                }
                else
                {
                    DoCarBrake();
                }

                hAxis = Input.acceleration.x;
                
                hAxis = hAxis * tiltSensitivity;

                // The value is clamped to -1..1, and then any value with magnitude under
                // hAxisSensitivity counts as driving straight.
                if (hAxis < -1)
                    hAxis = -1;
                if (hAxis > 1)
                    hAxis = 1;

                // Example with the default sensitivities: acceleration.x of 0.05 gives 0.075,
                // which is below 0.1, so the turn ends. A value of 0.4 gives 0.6 and turns right.
                if (Mathf.Abs(hAxis) >= hAxisSensitivity)
                {
                    if (hAxis < 0)
                    {
                        DoCarTurnLeft();
                    }
                    else
                    {
                        DoCarTurnRight();
                    }
                }
                else
                {
                    DoCarEndTurn();
                }
                
                break;
        }
    }
}
