using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;
using static TestHelpers;

/// <summary>One test a job, from its start, through the scene the example builds.</summary>
public class JobTests
{
    /// <summary>
    /// xUnit makes a new JobTests object for each test, so every test starts from its own freshly
    /// built scene.
    /// </summary>
    Scene scene = Scene.Build();

    /// <summary>
    /// Starts a run and hands back the container holding the road pieces, so tests can search the
    /// built road.
    /// </summary>
    Transform Play()
    {
        scene.Command("play");
        return scene.RoadsContainer();
    }

    [Fact]
    public void StartShowsTitleRequestsBannerAndSignsIn()
    {
        Assert.Contains("screens: title", scene.Status());
        // The banner is read from a private field, because the checks are that it was requested
        // and loaded at start, not that it is visible.
        Assert.True(Field<BannerView>(scene.main.admobManager, "bannerView").Loaded);
        Assert.True(scene.main.leaderManager.loginSuccessful);
    }

    [Fact]
    public void RunBuildsRoadAndMiddleLineAndCountsThePlay()
    {
        Transform roads = Play();
        Assert.Contains("state=running score=0 time=60 ", scene.Status());
        // Three pieces give 150 road points in all, so each piece carries 50; that matches the
        // 50-point piece edited in the road-editor test.
        Assert.Contains("pieces=3 coins=0 high=0 plays=1 screens: in-game", scene.Status());
        LineRenderer middle = Find(roads, go => go.name == "MiddleLine").GetComponent<LineRenderer>();
        Assert.Equal(150, middle.positionCount);
        Assert.Equal(scene.gameManager.bezierPoints[149].transform.position, middle.GetPosition(149));
        // Point 149 sits at z 1490, so road points are spaced 10 units apart along z, starting at
        // 0.
        Assert.Equal(new Vector3(0f, 0f, 1490f), middle.GetPosition(149));
        Assert.Equal("Extra Time At 100 Points.", scene.extraTimeText.text);
        Assert.True(scene.ui.extraTimeMessage.gameObject.activeSelf);
        // The extra-time hint is expected to hide again within three seconds of game time.
        Engine.Run(3f);
        Assert.False(scene.ui.extraTimeMessage.gameObject.activeSelf);
    }

    [Fact]
    public void SteeringButtonsAccelerateTurnAndRelease()
    {
        Play();
        scene.Command("gas 4");
        // Four seconds of gas give 80, and one second of touch-tilt below gives 20: both fit 20
        // units of speed per second.
        Assert.Equal(80f, scene.car.currentSpeed);
        scene.Command("left 0.2");
        float yaw = scene.car.transform.eulerAngles.y;
        // A left turn leaves a negative heading, which eulerAngles reports wrapped into 180 to 360
        // degrees.
        Assert.InRange(yaw, 180f, 359.9f);
        scene.Command("right 0.4");
        // After a longer right turn the net heading is positive, so the yaw lands between 0 and
        // 180.
        Assert.InRange(scene.car.transform.eulerAngles.y, 0.1f, 180f);
        scene.Command("wait 30");
        // With nothing pressed for 30 seconds the speed is expected to settle at 15, not zero.
        Assert.Equal(15f, scene.car.currentSpeed);
    }

    [Fact]
    public void TiltAcceleratesOnTouchAndTurnsPastTheDeadZone()
    {
        Play();
        scene.Command("control tilt");
        // A sideways tilt of 0.05 lies inside the dead zone: the car speeds up for a second but
        // its heading stays at 0.
        scene.Command("tilt 0.05 1");
        Assert.Equal(20f, scene.car.currentSpeed, 2);
        Assert.Equal(0f, scene.car.transform.eulerAngles.y);
        scene.Command("tilt -0.4 0.2");
        Assert.True(scene.car.turningLeft);
        Assert.InRange(scene.car.transform.eulerAngles.y, 180f, 359.9f);
        // Back inside the dead zone, both turn flags clear while the touch still counts as
        // accelerating.
        scene.Command("tilt 0.03 0.1");
        Assert.False(scene.car.turningLeft || scene.car.turningRight);
        Assert.True(scene.car.isAccelerating);
        scene.Command("wait 0.1");
        // Once the tilt command's time is up, a plain wait leaves the car no longer accelerating.
        Assert.False(scene.car.isAccelerating);
    }

    [Fact]
    public void RoadGrowsAPieceAsTheCarNearsItsEnd()
    {
        Play();
        scene.ui.gasButton.StartPress();
        // Frames run one at a time until the point list grows past 150, so the check below catches
        // the exact frame a piece is added.
        while (scene.gameManager.bezierPoints.Count == 150)
            Engine.Frame(Frame);
        // The fourth piece is added when the car reaches point 101 to 103, about 47 to 49 points
        // before the road's last point, 149.
        Assert.InRange(scene.carManager.GetRoadPointID(), 101, 103);
        Assert.Contains("pieces=4", scene.Status());
        for (int k = 150; k < 200; k++)
        {
            // Each enemy car on the new piece, points 150 to 199, must carry the index of the
            // point it stands on.
            GameObject enemy = scene.gameManager.bezierPoints[k].enemyCar;
            if (enemy != null)
                Assert.Equal(k, Field<int>(enemy.GetComponent<EnemyCar>(), "roadPointID"));
        }
        Assert.Equal(2, scene.gameManager.bezierPoints.Skip(150).Count(p => p.enemyCar != null));
    }

    [Fact]
    public void MilestoneAddsTimeClockRunsWhileMovingAndEndsAtZero()
    {
        Play();
        scene.Command("wait 2");
        // Two seconds spent standing still leave the clock at 60, so it only counts down while the
        // car moves.
        Assert.Equal("60", scene.timeText.text);
        scene.ui.gasButton.StartPress();
        while (scene.carManager.GetCarScore() < 100)
            Engine.Frame(Frame);
        // One extra frame after reaching 100 points lets the milestone take effect before the
        // checks.
        Engine.Frame(Frame);
        // Right after the milestone the time left is expected to be exactly one frame's length
        // below 60.
        Assert.Equal(60f - Frame, Field<float>(scene.gameManager, "currentTime"), 3);
        Assert.True(scene.sounds["extraTime"].isPlaying);
        // The hint now names the next milestone, 200 points.
        Assert.Equal("Extra Time At 200 Points.", scene.extraTimeText.text);
        scene.ui.gasButton.StopPress();
        // Seventy seconds outlast the clock even with extra time, so the run must end with the
        // display at zero.
        scene.Command("wait 70");
        Assert.Equal(GameState.gameState.gameOver, GameState.CurrentState());
        Assert.Equal("0", scene.timeText.text);
    }

    [Fact]
    public void RoadsideTreeAndPillarShowTheCollisionAndRespawnOnTheRoad()
    {
        Play();
        GameObject tree = Tagged(scene, "tree"), pillar = Tagged(scene, "stalp");
        // Three targets: a spot beside the road at x -4.3, then the roadside tree and the pillar.
        foreach (Vector3 at in new[] { new Vector3(-4.3f, 0.5f, 5f), tree.transform.position, pillar.transform.position })
        {
            DriveInto(scene, new Vector3(at.x, 0.5f, at.z));
            Assert.True(scene.ui.collisionAnim.gameObject.activeSelf);
            Assert.True(scene.sounds["collisionCar"].isPlaying);
            Assert.Equal(GameState.gameState.idle, GameState.CurrentState());
            // Half a second is enough for the collision display to clear and the run to resume.
            Engine.Run(0.5f);
            Assert.False(scene.ui.collisionAnim.gameObject.activeSelf);
            Assert.Equal(GameState.gameState.running, GameState.CurrentState());
            // Every respawn puts the car back at x 2, the start position shown in the restart
            // status, facing straight ahead.
            Assert.Equal(2f, scene.car.transform.position.x, 3);
            Assert.Equal(0f, scene.car.transform.eulerAngles.y);
        }
        // The tree and the pillar that were hit are expected to be gone afterwards.
        Assert.True(tree == null && pillar == null);
    }

    [Fact]
    public void VehicleAndRoadBlockExplodeThenTheCarRespawns()
    {
        Play();
        GameObject block = Tagged(scene, "roadblock"), vehicle = Tagged(scene, "enemycar");
        foreach (GameObject hazard in new[] { block, vehicle })
        {
            DriveInto(scene, hazard.transform.position);
            Assert.False(scene.skins[0].gameObject.activeSelf);
            // The explosion flag holds for one frame only, and the car's skin stays hidden until
            // the respawn a second later.
            Assert.True(scene.explosion.GetBool("Animate"));
            Assert.True(scene.sounds["explosionCar"].isPlaying);
            Engine.Frame(Frame);
            Assert.False(scene.explosion.GetBool("Animate"));
            Assert.Equal(GameState.gameState.idle, GameState.CurrentState());
            Engine.Run(1f);
            Assert.True(scene.skins[0].gameObject.activeSelf);
            Assert.Equal(GameState.gameState.running, GameState.CurrentState());
            Assert.Equal(2f, scene.car.transform.position.x, 3);
        }
        Assert.True(block == null);
        // The road block is removed by the hit but the vehicle remains in the scene.
        Assert.True(vehicle != null);
    }

    [Fact]
    public void CoinIsCollectedWithIconAndSound()
    {
        Play();
        GameObject coin = Tagged(scene, "coin");
        Vector3 at = coin.transform.position;
        // The car is aimed half a unit below the coin so that it drives through it.
        DriveInto(scene, at - new Vector3(0f, 0.5f, 0f));
        Assert.True(coin == null);
        Assert.Contains("coins=1 ", scene.Status());
        Assert.True(scene.sounds["collectCoin"].isPlaying);
        GameObject icon = Find(scene.ui.transform, go => go.name == "CollectedCoinIcon(Clone)");
        // The collected icon is placed at the coin's position projected onto the screen, and
        // removes itself within half a second.
        Assert.Equal(Camera.main.WorldToScreenPoint(at), icon.transform.position);
        Engine.Run(0.5f);
        Assert.True(icon == null);
    }

    [Fact]
    public void OncomingVehicleWaitsForTheCarThenDrivesTowardIt()
    {
        Play();
        // Point 36 lies at z 360; the vehicle stays still for a second while the car is near z 0.
        Transform vehicle = scene.gameManager.bezierPoints[36].enemyCar.transform;
        Vector3 start = vehicle.position;
        Engine.Run(1f);
        Assert.Equal(start, vehicle.position);
        // With the car moved to z 250, 110 units short of the vehicle, the vehicle starts driving
        // toward it.
        scene.car.transform.position = new Vector3(2f, 0.5f, 250f);
        Engine.Run(1f);
        // One second of driving moves it 10 to 13 units along negative z while it keeps to the
        // road height of 0.5.
        Assert.InRange(vehicle.position.z, start.z - 13f, start.z - 10f);
        Assert.Equal(0.5f, vehicle.position.y, 3);
    }

    [Fact]
    public void PauseResumesThroughTheCounterAndFocusPausesOnlyARun()
    {
        // Losing focus before any run has started leaves the state idle; only a running game is
        // paused by focus.
        Engine.Focus(false);
        Assert.Equal(GameState.gameState.idle, GameState.CurrentState());
        Play();
        scene.Command("pause");
        Assert.Contains("state=paused", scene.Status());
        Assert.Contains("screens: pause", scene.Status());
        // Resuming counts down from 3, one step per second, and the game stays paused until the
        // count ends about three seconds later.
        scene.gameManager.DePauseGame();
        Assert.Equal("3", scene.counterText.text);
        Engine.Run(1f);
        Assert.Equal("2", scene.counterText.text);
        Assert.Equal(GameState.gameState.paused, GameState.CurrentState());
        Engine.Run(2f);
        Assert.Contains("state=running", scene.Status());
        Assert.EndsWith("screens: in-game", scene.Status());
        scene.Command("focus");
        Assert.Contains("state=paused", scene.Status());
    }

    [Fact]
    public void GameOverSavesBestScoreAndChoosesThePromptByPlayCount()
    {
        Play();
        scene.Command("gas 3");
        int score = scene.carManager.GetCarScore();
        Assert.Contains("Leaderboard Posted", Printed(scene.gameManager.SetGameOver));
        Assert.Contains($"high={score} plays=1 screens: notifications", scene.Status());
        scene.Command("close");
        Assert.Equal(score.ToString(), scene.endHighScoreText.text);
        // Indexed by play number, so entries 0 and 1 go unused: "later" at play 2 brings the rate
        // prompt back at play 5, and after "rate" at play 5 plays 6 and 7 show only the end
        // screen.
        string[] expected = { null, null, "rate", "end", "end", "rate", "end", "end" };
        for (int play = 2; play <= 7; play++)
        {
            scene.Command("restart");
            // Restarted runs end with a score of 0, below the saved best, and print nothing about
            // the leaderboard.
            Assert.DoesNotContain("Leaderboard", Printed(scene.gameManager.SetGameOver));
            Assert.EndsWith("screens: " + expected[play], scene.Status());
            if (play == 2)
                scene.Command("later");
            if (play == 5)
                scene.Command("rate");
        }
        Assert.Equal("0", scene.endScoreText.text);
        Assert.Equal(score.ToString(), scene.endHighScoreText.text);
        // The first run's score stays the high score through all six later plays.
        Assert.Equal(score, scene.main.saveManager.highScore.GetValue());
    }

    [Fact]
    public void RestartAndMenuRebuildOrRemoveTheRoadAndShowAdsOnlyWhileUnpaid()
    {
        Play();
        BannerView banner = Field<BannerView>(scene.main.admobManager, "bannerView");
        for (int i = 0; i < 6; i++)
        {
            scene.gameManager.SetGameOver();
            Assert.True(banner.Visible);
            scene.Command("close");
            scene.Command("restart");
            Assert.False(banner.Visible);
            // Every restart rebuilds three fresh pieces and resets score, time, speed and
            // position.
            Assert.Contains("state=running score=0 time=60 speed=0.0 x=2.0 z=0.0 pieces=3", scene.Status());
        }
        // Six game overs are expected to show the Unity ad at least once but not every time.
        Assert.InRange(Advertisement.ShowCount, 1, 5);
        int shown = Advertisement.ShowCount;
        // Once the purchase flag is set, more restarts and a final game over show no further Unity
        // ad.
        PlayerPrefs.SetInt("PlayerPurchased", 1);
        for (int i = 0; i < 6; i++)
            scene.Command("restart");
        scene.gameManager.SetGameOver();
        scene.Command("menu");
        Assert.Equal(shown, Advertisement.ShowCount);
        Assert.True(scene.main.admobManager.IsInterstitialLoaded());
        // Going to the menu removes every road piece and returns to the title screen.
        Assert.Contains("pieces=0", scene.Status());
        Assert.Contains("screens: title", scene.Status());
    }

    [Fact]
    public void LeaderboardIsShown()
    {
        LeaderboardsManager leaders = scene.main.leaderManager;
        void ShowsTheBestScore()
        {
            string shown = Printed(leaders.ShowLeaderboards);
            // The Local board prints "best" plus its kept score, and keeps only a higher report,
            // so this ties the board to the saved high score.
            Assert.Contains($"[leaderboard {Field<string>(leaders, "currentLeaderboardID")}] best {scene.main.saveManager.highScore.GetValue()}", shown);
            Assert.DoesNotContain("no scores", shown);
        }
        Play();
        scene.Command("gas 2");
        scene.gameManager.SetGameOver();
        ShowsTheBestScore();

        // The scene loaded again: a new manager, and the player is still signed in.
        Application.platform = RuntimePlatform.Android;
        scene.main.leaderManager = leaders = scene.main.gameObject.AddComponent<LeaderboardsManager>();
        leaders.Init();
        scene.Command("restart");
        scene.Command("gas 4");
        // Four seconds of gas beat the earlier two-second score, so this game over posts again.
        Assert.Contains("Leaderboard Posted", Printed(scene.gameManager.SetGameOver));
        ShowsTheBestScore();
    }

    [Fact]
    public void AdsLoadShowAndCloseWithThePauseFlag()
    {
        AdmobManager ads = scene.main.admobManager;
        bool pausedWhileShown = false;
        // The handler records the pause flag while the ad is open; after the show returns the flag
        // must be cleared again.
        Field<InterstitialAd>(ads, "interstitial").OnAdOpening += (sender, args) => pausedWhileShown = AdGamePaused.paused;
        ads.ShowInterstitial();
        Assert.True(pausedWhileShown);
        Assert.False(AdGamePaused.paused);
        Assert.True(ads.IsInterstitialLoaded());

        ads.RequestRewardBasedVideo();
        pausedWhileShown = false;
        RewardBasedVideoAd.Instance.OnAdStarted += (sender, args) => pausedWhileShown = AdGamePaused.paused;
        ads.ShowRewardVideo();
        Assert.True(pausedWhileShown);
        Assert.False(AdGamePaused.paused);
        Assert.True(ads.IsRewardVideoLoaded());

        SetField(ads, "currentRewardVideoID", "");
        ads.RequestRewardBasedVideo();
        Assert.False(ads.IsRewardVideoLoaded());

        // With the purchase flag set, no banner is shown, no Unity ad is counted, and an
        // interstitial no longer pauses the game.
        PlayerPrefs.SetInt("PlayerPurchased", 1);
        ads.ShowBanner();
        ads.ShowUnityAd();
        Assert.False(Field<BannerView>(ads, "bannerView").Visible);
        Assert.Equal(0, Advertisement.ShowCount);
        ads.ShowInterstitial();
        Assert.False(AdGamePaused.paused);
    }

    [Fact]
    public void SavedCarChoicePicksItsSkinAndTuning()
    {
        Play();
        // The default of -1 is returned only for a missing key, so reading 0 shows a run stored
        // the first car as the choice.
        Assert.Equal(0, PlayerPrefs.GetInt("CurrentSelectedCar", -1));
        PlayerPrefs.SetInt("CurrentSelectedCar", 1);
        scene.Command("restart");
        Assert.True(scene.skins[1].gameObject.activeSelf);
        Assert.False(scene.skins[0].gameObject.activeSelf);
        // Choosing the second car switches the visible skin and its top speed and turn speed.
        Assert.Equal(70f, scene.car.maxSpeed);
        Assert.Equal(2.5f, scene.car.turnRotateSpeed);
    }

    [Fact]
    public void CameraFollowsTheMovingCarAndHoldsWhilePaused()
    {
        Play();
        scene.Command("gas 2");
        scene.Command("left 0.3");
        Transform camera = scene.cameraManager.transform, car = scene.car.transform;
        // The camera keeps the length of its offset (0, 5.5, -12), about 13.2 units, from the
        // moving car.
        Assert.Equal(new Vector3(0f, 5.5f, -12f).magnitude, Vector3.Distance(camera.position, car.position), 2);
        // Turned into the car's own frame, the offset lies about 12 units behind it even after a
        // turn.
        Vector3 behind = Quaternion.Inverse(car.rotation) * (camera.position - car.position);
        Assert.InRange(behind.z, -12.1f, -11f);
        // Walking that distance along the camera's forward direction lands on the car, so the
        // camera looks straight at it.
        Assert.Equal(car.position, camera.position + camera.forward * Vector3.Distance(camera.position, car.position));
        scene.Command("pause");
        Vector3 held = camera.position;
        Engine.Run(1f);
        Assert.Equal(held, camera.position);
    }

    [Fact]
    public void GaragePlatformTurnsAtItsSpeed()
    {
        float before = scene.garage.transform.localEulerAngles.y;
        Engine.Run(1f);
        // The garage platform turns 4 degrees per second of game time.
        Assert.Equal(before + 4f, scene.garage.transform.localEulerAngles.y, 3);
    }

    [Fact]
    public void RoadEditorInsertsDeletesAndMovesPointsAndPlacesItems()
    {
        RoadCreator road = scene.roadPieces[2];
        BezierLineRender line = road.pathRenderer;
        // Inserting after point 10 adds a point at z 105, halfway between 100 and 110, and
        // renumbers every id to match its index.
        line.bezierPoints[10].InsertPointAfter();
        Assert.Equal(51, road.points.Count);
        Assert.Equal(new Vector3(0f, 0f, 105f), road.points[11]);
        Assert.True(line.bezierPoints.Select((p, i) => p.id == i).All(same => same));
        // The line draws 8 positions per segment plus the last point: 50 segments give 401.
        Assert.Equal(50 * 8 + 1, line.GetComponent<LineRenderer>().positionCount);
        line.bezierPoints[11].DeletePoint();
        Assert.Equal(50, road.points.Count);
        Assert.Equal(11, line.bezierPoints[11].id);

        BezierPoint last = line.bezierPoints[49];
        last.transform.position = new Vector3(5f, 3f, 490f);
        last.UpdatePointOnMove();
        // The stored road point keeps x and z but flattens y to 0, even though the handle was
        // moved to a height of 3.
        Assert.Equal(new Vector3(5f, 0f, 490f), road.points[49]);
        // Moving 5 units sideways over a z span of 10 turns both ends of that segment by
        // atan(5/10), about 26.565 degrees.
        Assert.Equal(26.565f, line.bezierPoints[48].transform.eulerAngles.y, 2);
        Assert.Equal(26.565f, last.transform.eulerAngles.y, 2);
        Assert.Equal(new Vector3(5f, 0f, 490f), line.GetComponent<LineRenderer>().GetPosition(49 * 8));

        BezierPoint point = line.bezierPoints[3];
        point.AddCoinLeft();
        GameObject coin = point.coin;
        // A road block on the left replaces the coin at the same point.
        point.AddRoadBlockLeft();
        Assert.True(coin == null);
        Assert.Equal(new Vector3(-2.5f, 0f, 30f), point.roadBlock.transform.GetChild(0).position);
        point.AddTree1Right();
        // A pillar on the right replaces the tree on that side.
        point.AddPillar1Right();
        Assert.True(point.tree1Right == null);
        point.AddEnemyCar(6, 2);
        Assert.Equal("Truck", point.enemyCar.name);
        // The added enemy car stores its point index, 3.
        Assert.Equal(3, Field<int>(point.enemyCar.GetComponent<EnemyCar>(), "roadPointID"));
        // A cow obstacle on the left replaces the road block.
        point.AddCowObstacleLeft();
        Assert.True(point.roadBlock == null);
        point.DeleteCowObstacle();
        point.DeletePillar1Right();
        point.DeleteTruck();
        Assert.True(point.cow == null && point.pillar1Right == null && point.truckEnemy == null && point.enemyCar == null);
    }

    [Fact]
    public void RatePromptOpensTheStorePageOrIsAskedAgainLater()
    {
        scene.rate.SetActive();
        scene.Command("rate");
        Assert.Equal("YOUR_STORE_PAGE_URL", Application.openedURL);
        // Rating opens the store page, records Rated and moves on to the end screen.
        Assert.Equal(RateManager.RateStatus.Rated, scene.rate.rateStatus);
        Assert.True(scene.ui.endScreen.gameObject.activeSelf);
        scene.rate.SetActive();
        scene.Command("later");
        // Choosing later records Later and hides the prompt.
        Assert.Equal(RateManager.RateStatus.Later, scene.rate.rateStatus);
        Assert.False(scene.ratePanel.gameObject.activeSelf);
    }
}
