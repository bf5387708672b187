/*
 * Drives the gameplay scene with scripted commands and checks the field, crop-loading and selling
 * phases. Each phase is checked through the shared progress bar, the plant count, machine effects
 * and the appreciation panel. The stored Level preference picks which phase and machine a run
 * exercises. Progress is read only after each batch of commands, so each expected fill is the
 * total after that batch.
 */
using UnityEngine;
using Xunit;

public class MachineTests : Play
{
    /// <summary>
    /// Fill fraction of the manager's progress bar, read fresh on each access.
    /// </summary>
    static float Progress => Game.MachinesManagerScript.percentagebar.fillAmount;
    /// <summary>
    /// Unity finds only active objects, so this counts plants still shown in the scene.
    /// </summary>
    static int PlantsShown => GameObject.FindGameObjectsWithTag("plants").Length;

    [Fact]
    public void FieldWorkCountsPlantsOnlyWhileTheControlIsHeld()
    {
        Run("pref Level 1", "scene GamePlay", "enter Wheat");
        SkidSound skid = Game.machines[0].transform.Find("Skider").GetComponent<SkidSound>();
        Assert.True(Game.machineControl.activeSelf);
        Assert.True(Game.MachinesManagerScript.hand.activeSelf);
        Run("click MachineActivation");
        Assert.True(Game.machineControlPressed.activeSelf);
        Assert.False(Game.MachinesManagerScript.hand.activeSelf);
        Assert.Equal(1, skid.skidding);
        Assert.True(skid.setSkid);
        // While the control is held, 50 plant entries are expected to leave the bar at 0.49 with
        // 300 plants shown.
        Run("enter plants 50");
        Assert.Equal(0.49f, Progress, 3);
        Assert.Equal(300, PlantsShown);

        // After release, five more entries must change neither the bar nor the plant count.
        Run("click MachineDeactivation", "enter plants 5");
        Assert.False(skid.setSkid);
        Assert.Equal(0.49f, Progress, 3);
        Assert.Equal(300, PlantsShown);
        // Run returns only the last command's output, so the re-press must print no exception.
        Assert.DoesNotContain("Exception", Run("click MachineActivation"));
        Run("enter plants 60");
        Assert.True(Game.AppreciationPanel.activeSelf);
        // Leaving the field hides both control states and resets skidding to zero.
        Run("exit Wheat");
        Assert.False(Game.machineControl.activeSelf);
        Assert.False(Game.machineControlPressed.activeSelf);
        Assert.Equal(0, skid.skidding);
    }

    [Theory]
    [InlineData(3, 2, 0.01f, 290)]
    [InlineData(4, 3, 0.003f, 350)]
    public void TheLevelSetsTheEffectTheRateAndWhetherPlantsStay(int level, int machine, float step, int plantsShown)
    {
        // The level decides which machine's first child effect is switched on.
        Run("pref Level " + level, "scene GamePlay", "enter Wheat", "click MachineActivation");
        GameObject effect = Game.machines[machine].transform.GetChild(0).gameObject;
        Assert.True(effect.activeSelf);
        Run("enter plants 60");
        // With 60 entries the bar is expected at 59 steps: 0.59 at level 3 and 0.177 at level 4.
        Assert.Equal(59 * step, Progress, 3);
        Assert.Equal(plantsShown, PlantsShown);
        Run("exit Wheat");
        Assert.False(effect.activeSelf);
        // Once the field is left, further entries no longer move the bar.
        Run("enter plants 10");
        Assert.Equal(59 * step, Progress, 3);
    }

    [Fact]
    public void HarvestingTheFieldCompletesTheLevel()
    {
        Run("pref Level 5", "scene GamePlay", "enter Wheat");
        // Child 8 of the harvester starts hidden at level 5.
        Assert.False(Game.Harvester.transform.GetChild(8).gameObject.activeSelf);
        Assert.True(Game.machineControl.activeSelf);
        // 330 entries fall short of completion, and 10 more reach it.
        Run("click MachineActivation", "enter plants 330");
        Assert.False(Game.AppreciationPanel.activeSelf);
        Run("enter plants 10");
        Assert.True(Game.AppreciationPanel.activeSelf);
    }

    [Fact]
    public void CropLoadingFillsTheTrolleyFromTheParkedHarvester()
    {
        Run("pref Level 6", "scene GamePlay", "enter Crop Loading Point");
        // A kinematic rigidbody holds the machine still while it loads.
        Assert.True(Game.MachinesManagerScript.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal("Crop", Game.Harvester.transform.GetChild(5).GetComponent<Animation>().playing);
        Assert.Equal("fillingwheat", Game.machines[4].transform.GetChild(1).GetChild(1).GetComponent<Animation>().playing);
        // Loading runs on elapsed time: 0.57 after 10 seconds, not done at 17, done at 18.
        Run("wait 10");
        Assert.Equal(0.57f, Progress, 3);
        Run("wait 7");
        Assert.False(Game.AppreciationPanel.activeSelf);
        Run("wait 1");
        Assert.True(Game.AppreciationPanel.activeSelf);
        Assert.Null(GameObject.Find("crop pile"));
    }

    [Fact]
    public void SellingDrainsTheFullLoadUnlessPaused()
    {
        Run("pref Level 7", "scene GamePlay", "enter SellingPoint");
        Assert.True(Game.MachinesManagerScript.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal("trolleylift", Game.machines[4].transform.GetChild(1).GetComponent<Animation>().playing);
        Run("wait 3");
        // After 3 seconds the bar has drained 9 steps of 0.009, to 0.919.
        Assert.Equal(1 - 9 * 0.009f, Progress, 3);
        Run("click pauseFunction", "wait 5");
        Assert.Equal(1 - 9 * 0.009f, Progress, 3);
        // A pause holds the bar, and 31 seconds after resuming the load is empty.
        Run("click resumeFunction", "wait 30");
        Assert.False(Game.AppreciationPanel.activeSelf);
        Run("wait 1");
        Assert.True(Game.AppreciationPanel.activeSelf);
    }
}
