/*
 * Plays levels through Host by passing command lines to Run, inherited from Play, and then checks,
 * through Game, the fields that Scenes filled, along with the prefs and Host.scene. Each command
 * runs the frames the host gives it, where a "wait" is its seconds divided by 0.02, so the timings
 * in the asserts are in game seconds. Scene changes show up in Host.scene and Host.script.
 */
using UnityEngine;
using Xunit;

public class GamePlayTests : Play
{
    [Fact]
    public void LevelStartsWithTheChosenVehicleMachineAndObjective()
    {
        // Level 2 is stage 2, so Scenes hitches machines[1], the seed drill, to vehicles[1]; the
        // string pref Control set to "Tilt" turns on tilt steering.
        Run("pref Vehicle 1", "pref Control Tilt", "scene Level Selection", "click LoadLevel 2");
        Assert.True(Game.vehicles[1].activeSelf);
        Assert.Same(Game.vehicles[1].GetComponent<MachinesManager>(), Game.MachinesManagerScript);
        Assert.True(RCC_Settings.instance.useAccelerometerForSteering);
        // This opening view equals the last of the six views in CameraSwitchWalksTheSixViews, so
        // six switches return to it.
        Assert.Equal(12, Game.smoothFollowScript.distance);
        Assert.Equal(4, Game.smoothFollowScript.height);
        Assert.Equal(1, Game.fuelbar.fillAmount, 3);
        Assert.Equal("Objective 2", Game.objectiveText.text);
        Assert.Equal("100", Game.TotalEarnig.text);
        // Levels 1 to 7 use marker 0 of each position array, 8 to 14 use marker 1, and 15 to 21
        // use marker 2, as this test and PlacementFollowsTheStageAndTheCycle expect.
        Assert.Equal(Game.LandPositons[0].position, Game.land.transform.position);
        Assert.Equal(Game.CultLandPositions[0].position, Game.cultivatedLand.transform.position);
        Assert.True(Game.machines[1].activeInHierarchy);
        // 4.9 s is 245 frames; the objective is still up then and gone within 0.1 s more.
        Run("wait 4.9");
        Assert.True(Game.objective.activeSelf);
        Run("wait 0.1");
        Assert.False(Game.objective.activeSelf);
        // Reloading the scene directly rereads the Control pref, which is now "Buttons".
        Run("pref Control Buttons", "scene GamePlay");
        Assert.False(RCC_Settings.instance.useAccelerometerForSteering);
    }

    [Fact]
    public void HarvestLevelsDriveTheHarvesterOnBrownWheat()
    {
        // Level 5 is stage 5, where Scenes hitches no machine, and the harvester is driven instead
        // of the chosen vehicle 2.
        Run("pref Vehicle 2", "pref Level 5", "scene GamePlay");
        Assert.True(Game.Harvester.activeSelf);
        Assert.False(Game.vehicles[2].activeSelf);
        Assert.Same(Game.Harvester.GetComponent<MachinesManager>(), Game.MachinesManagerScript);
        Assert.Equal(Game.BrownWheat, Game.land.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite);
    }

    [Fact]
    public void PlacementFollowsTheStageAndTheCycle()
    {
        Run("pref Level 9", "scene GamePlay");
        Assert.Equal(Game.LandPositons[1].position, Game.land.transform.position);
        Assert.Equal(Game.CultLandPositions[1].position, Game.cultivatedLand.transform.position);

        // Level 13 is stage 6: the field is hidden, and the harvester stands idle at its marker
        // with its controller, manager and arrow off.
        Run("pref Level 13", "scene GamePlay");
        Assert.False(Game.land.activeSelf);
        Assert.Equal(Game.harvesterPositions[1].position, Game.Harvester.transform.position);
        Assert.False(Game.Harvester.GetComponent<RCC_CarControllerV3>().enabled);
        Assert.False(Game.Harvester.GetComponent<MachinesManager>().enabled);
        Assert.False(Game.Harvester.transform.Find("Arrow").gameObject.activeSelf);
        Assert.Equal(Game.CropLoadPointPositions[1].position, Game.CropLoadingPoint.transform.position);

        Run("pref Level 21", "scene GamePlay");
        Assert.Equal(Game.TrolleyPositions[2].position, Game.machines[4].transform.position);
        Assert.Equal(Game.sellingPointPositions[2].position, Game.sellingPoint.transform.position);
        // machines[4].GetChild(1).GetChild(1) is the trolley's load under its lift.
        Assert.Equal(0.96f, Game.machines[4].transform.GetChild(1).GetChild(1).localPosition.y);
    }

    [Fact]
    public void AnEmptyTankFreezesTheLevelUntilFuelIsBought()
    {
        Run("pref TotalEarning 60", "pref Level 1", "scene GamePlay");
        Assert.Equal("60", Game.TotalEarnig.text);
        // 241 s is 12050 frames, which is enough to empty the tank; timeScale 0 then stops game
        // time.
        Run("wait 241");
        Assert.True(Game.fuelDialogue.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Run("click FuelYesButton", "wait 1");
        // Buying fuel spends 50 of the 60, and one more second of driving leaves the bar just
        // under full.
        Assert.Equal("$ 10", Game.TotalEarnig.text);
        Assert.False(Game.fuelDialogue.activeSelf);
        Assert.InRange(Game.fuelbar.fillAmount, 0.99f, 0.999f);

        // With 10 left, the second purchase fails, and OK ends the level as failed.
        Run("wait 241", "click FuelYesButton");
        Assert.True(Game.insufficientCash.activeSelf);
        Run("click OkButton");
        Assert.Equal("Game Over", Host.scene);
        Assert.Equal("LevelFailed", PlayerPrefs.GetString("GameOver"));
    }

    [Fact]
    public void RefusingFuelFailsTheLevelAndTheNextOneRuns()
    {
        Run("pref Level 1", "scene GamePlay", "wait 241", "click FuelNoButton");
        Assert.True(((GameOver)Host.script).levelFailed.activeSelf);
        Run("click RestartButton", "wait 1");
        Assert.InRange(Game.fuelbar.fillAmount, 0.99f, 0.999f);
    }

    [Fact]
    public void PauseFreezesTheLevelUntilResumed()
    {
        Run("pref Level 1", "scene GamePlay");
        // Run returns the printed output, so the ad line can be searched for in it.
        Assert.Contains("Ad: Unity ad shown", Run("click pauseFunction"));
        float fuel = Game.fuelbar.fillAmount;
        Run("wait 3");
        Assert.True(Game.pauseMenu.activeSelf);
        Assert.Equal(fuel, Game.fuelbar.fillAmount);
        Run("click resumeFunction", "wait 1");
        Assert.False(Game.pauseMenu.activeSelf);
        Assert.True(Game.fuelbar.fillAmount < fuel);
        // "  Loading\n" appears only if the Loading panel is active when Print runs after the
        // restart click.
        Assert.Contains("  Loading\n", Run("click RestartFunction"));
        Assert.Equal("Objective 1", Game.objectiveText.text);
        Run("click MenuFunction");
        Assert.Equal("Main Menu", Host.scene);
    }

    [Fact]
    public void CameraSwitchWalksTheSixViews()
    {
        Run("pref Level 1", "scene GamePlay");
        Transform target = GameObject.FindWithTag("CameraTarget").transform;
        // Each row holds the distance, the height, and then the x and y angles of the target's
        // local rotation; -80 holds because the stub keeps angles as given.
        float[,] views = { { 8, 3, 25, 0 }, { 14, 3, 0, 80 }, { 14, 3, 0, -80 }, { 21, 7, 25, 0 }, { 2, 15, 0, 0 }, { 12, 4, 25, 0 } };
        for (int i = 0; i < 6; i++)
        {
            Run("click switchCameraFunction");
            Assert.Equal(views[i, 0], Game.smoothFollowScript.distance);
            Assert.Equal(views[i, 1], Game.smoothFollowScript.height);
            Assert.Equal(new Vector3(views[i, 2], views[i, 3], 0), target.localRotation.eulerAngles);
        }
    }

    [Fact]
    public void CompletedWorkIsPraisedAndReportsTheSecondsLeft()
    {
        // Level 2 is stage 2: 10 s waits out the objective, and then 110 plant contacts, with one
        // frame each, finish the work.
        Run("pref Level 2", "scene GamePlay", "wait 10", "enter Wheat", "click MachineActivation", "enter plants 110");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Game.AppreciationPanel.activeSelf);
        Assert.Contains(Game.appreciationText.text, Game.appreciationWords);
        Run("click ThankyouBtn");
        Assert.Equal("Game Over", Host.scene);
        Assert.Equal("LevelComplete", PlayerPrefs.GetString("GameOver"));
        // The Time pref is read after the level ends, as the seconds left on the clock.
        Assert.Equal(137, PlayerPrefs.GetInt("Time"));
    }
}
