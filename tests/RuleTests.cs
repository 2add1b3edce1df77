using UnityEngine;
using Xunit;
using static TestHelpers;

/// <summary>The rules the jobs rest on, where a fault would hide from the job tests.</summary>
public class RuleTests
{
    Scene scene = Scene.Build();

    [Fact]
    public void SpeedFallsAtBrakeSpeedAndRisesAtAccelSpeedTowardTheMinimum()
    {
        scene.Command("play");
        scene.Command("gas 4");
        scene.Command("wait 1");
        Assert.Equal(75f, scene.car.currentSpeed, 2);
        DriveInto(scene, new Vector3(-4.3f, 0.5f, scene.car.transform.position.z));
        Engine.Run(0.5f);
        Assert.Equal(0f, scene.car.currentSpeed);
        Engine.Run(0.5f);
        Assert.Equal(10f, scene.car.currentSpeed, 2);
        Engine.Run(1f);
        Assert.Equal(15f, scene.car.currentSpeed);
    }

    [Fact]
    public void RespawnOfANewRunMovesAheadOfTheNextPointByTheDistanceFromTheLane()
    {
        scene.Command("play");
        scene.Command("gas 3");
        scene.gameManager.SetGameOver();
        scene.Command("close");
        scene.Command("restart");
        DriveInto(scene, new Vector3(-4.3f, 0.5f, 5f));
        Engine.Run(0.5f);
        // Point 2 is at z 20; the crash was 6.3 from the lane at x 2.
        Assert.Equal(new Vector3(2f, 0.5f, 26.3f), scene.car.transform.position);
    }

    [Fact]
    public void PointsOutOfRangeGiveZero()
    {
        Assert.Equal(Vector3.zero, scene.gameManager.GetPoint(0));
        scene.Command("play");
        Assert.Equal(new Vector3(0f, 0f, 1490f), scene.gameManager.GetPoint(149));
        Assert.Equal(Vector3.zero, scene.gameManager.GetPoint(150));
        Assert.Equal(Vector3.zero, scene.gameManager.GetPoint(-1));
        Assert.Equal(new Vector3(1f, 0f, 0f), scene.gameManager.GetPointRightDir(149));
        Assert.Equal(Vector3.zero, scene.gameManager.GetPointRightDir(150));
        Assert.Equal(Vector3.zero, scene.gameManager.GetPointRightDir(-1));
    }

    [Fact]
    public void TurnButtonsRampClampAndSnapBackFromTheOtherSide()
    {
        scene.Command("play");
        scene.ui.leftButton.StartPress();
        Engine.Run(0.25f);
        Assert.Equal(-0.5f, Field<float>(scene.gameManager, "hAxis"), 4);
        Engine.Run(1f);
        Assert.Equal(-1f, Field<float>(scene.gameManager, "hAxis"));
        scene.ui.rightButton.StartPress();
        Engine.Frame(Frame);
        Assert.Equal(2f / 60f, Field<float>(scene.gameManager, "hAxis"), 4);
        Assert.True(scene.car.turningRight);
    }

    [Fact]
    public void TiltIsScaledClampedAndCentredInsideTheDeadZone()
    {
        scene.Command("play");
        scene.Command("control tilt");
        scene.Command("tilt 0.5 0.02");
        Assert.Equal(0.75f, Field<float>(scene.gameManager, "hAxis"), 4);
        Assert.True(scene.car.turningRight);
        scene.Command("tilt -0.8 0.02");
        Assert.Equal(-1f, Field<float>(scene.gameManager, "hAxis"));
        Assert.True(scene.car.turningLeft);
        scene.Command("tilt -0.05 0.02");
        Assert.False(scene.car.turningLeft || scene.car.turningRight);
    }

    [Fact]
    public void MilestoneCountsFromTheScoreOfTheLastAward()
    {
        scene.Command("play");
        SetField(scene.car, "currentScore", 130f);
        Engine.Frame(Frame);
        Assert.Equal("Extra Time At 230 Points.", scene.extraTimeText.text);
        scene.Command("gas 1");
        SetField(scene.car, "currentScore", 229f);
        Engine.Frame(Frame);
        Assert.InRange(Field<float>(scene.gameManager, "currentTime"), 58f, 59.5f);
        SetField(scene.car, "currentScore", 230f);
        Engine.Frame(Frame);
        Assert.Equal("Extra Time At 330 Points.", scene.extraTimeText.text);
        Assert.Equal(60f - Frame, Field<float>(scene.gameManager, "currentTime"), 3);
    }
}
