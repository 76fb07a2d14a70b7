using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The game scene's objects around the map, its animals and its locked items, run through the start
/// program as a player runs it: on a device that finished the tutorial, from boot into the first map,
/// where the bulldozer starts active and the other vehicles stand parked in a row south of the grid.
/// </summary>
public class GameMapEnvironmentTests
{
    private static readonly string[] IntoMap = { "wait 14", "press StartButton", "wait 2", "press MapButton_Map_01", "wait 5" };

    private static string Play(params string[] commands)
    {
        PlayerProcess game = new PlayerProcess();
        game.FinishTutorial();
        return game.Run(IntoMap.Concat(commands).ToArray());
    }

    /// <summary>
    /// The output from the first echo of the command on.
    /// </summary>
    private static string After(string output, string command)
    {
        return output.Substring(output.IndexOf("> " + command, StringComparison.Ordinal));
    }

    private static float[] Position(string output, string name)
    {
        Match match = Regex.Match(output, Regex.Escape(name) + @" position \((-?[\d.]+), (-?[\d.]+), (-?[\d.]+)\)");
        return Enumerable.Range(1, 3).Select(i => float.Parse(match.Groups[i].Value, CultureInfo.InvariantCulture)).ToArray();
    }

    private static void AssertPlayed(string output, params string[] sounds)
    {
        foreach (string sound in sounds)
        {
            Assert.Contains("Sound play: " + sound + "\n", output.Replace("\r", string.Empty));
        }
    }

    [Fact]
    public void DrivenWestTheBulldozerSetsOffEveryObjectItHitsOnTheWay()
    {
        // Tree, bush, stone, grass, crater, dinosaur, UFO (which moves on 2 units) and the shaking trees.
        string output = After(Play("hold 340 360 4", "wait 2", "show Ship"), "hold");
        AssertPlayed(output, "sfx_tree_hit", "sfx_bush_shuffle", "sfx_stone_hit", "sfx_grass_hit", "sfx_crater_hit", "sfx_crater_eruption",
            "sfx_dinosaur_hit", "sfx_ufo_hit");
        Assert.Contains("\nIsVehicleTrigger", output.Replace("\r", string.Empty));
        Assert.Equal(-14f, Position(output, "UFO_1/Ship")[2], 1);
    }

    [Fact]
    public void DrivenSouthTheBulldozerKnocksTheBarrelAndBoxSplashesThroughThePuddlesAndSpinsOnTheBanana()
    {
        string output = After(Play("hold 630 120 3.3", "wait 3", "show Banana_1"), "hold");
        AssertPlayed(output, "sfx_barrel_hit", "sfx_box_hit", "sfx_mud_splash", "sfx_water_splash", "sfx_bananaOil_slip");
        Assert.Contains("Banana_1 position (-30.00, 0.00, -56.00)", output);
    }

    [Fact]
    public void DrivenSouthTheWreckingBallStartsTheGaragesShowPlaysThePianoRidesTheManholeAndJumpsTheRamp()
    {
        string output = Play("tapobject Vehicle_WreckingBall", "wait 2", "hold 630 120 1.2", "show Garage_Door", "hold 630 120 10", "wait 5",
            "show Vehicle_WreckingBall");
        Assert.Contains("isPlaying = True", After(output, "show Garage_Door"));
        AssertPlayed(output, "sfx_piano_hit_1", "sfx_piano_hit_2", "sfx_piano_hit_3", "sfx_piano_hit_4", "sfx_piano_hit_5", "sfx_piano_hit_6",
            "sfx_manhole_eruption", "sfx_kids_scream", "sfx_manhole_lands", "sfx_ramp_jump", "sfx_ramp_land");
        Assert.True(Position(output, "Vehicle_WreckingBall")[2] < -80f);
    }

    [Fact]
    public void DrivenNorthTheCraneSetsTheBirdsFlyingAndKicksTheBallIntoTheGoal()
    {
        // Past the block machine, through the birds' area; then, once the camera has caught up, on north
        // into the ball.
        string output = Play("tapobject Vehicle_Crane", "wait 2", "hold 640 700 2.6", "show FollowBird_1", "show Bird", "wait 3", "hold 640 700 3", "wait 4");
        AssertPlayed(After(output, "hold"), "sfx_conveyor_belt", "sfx_football_goal", "sfx_fireworks", "sfx_football_cheer");
        Assert.NotEqual(34f, Position(output, "FollowBird_1")[2]);
        Assert.True(Position(output, "FlyAwayBird_1/Bird")[1] > 2f);
    }

    [Fact]
    public void TheCowWalksItsPointsFleesTheActiveVehicleAndItsHornAndGreetsAParkedOne()
    {
        // The bulldozer drives onto the cow's path at the block machine, then stays parked there while the
        // crane is the active vehicle; active again with the cow walking within its reach, it sounds its horn.
        string output = Play("show Animal_Cow", "hold 640 700 1.5", "show Animal_Cow", "wait 3", "press VehicleSelectionToggle", "wait 1",
            "press SwitchVehicle_Crane", "wait 5", "press VehicleSelectionToggle", "wait 1", "press SwitchVehicle_Bulldozer", "wait 1",
            "press Panel_Bulldozer_Horn", "wait 1");
        string drive = After(output, "hold");
        Assert.NotEqual(Position(output, "Animal_Cow")[2], Position(drive, "Animal_Cow")[2]);
        Assert.Contains("Sound play: Moo_RunAway", drive.Substring(0, drive.IndexOf("> show")));
        Assert.Contains("Sound play: Moo_Hello", After(output, "press SwitchVehicle_Crane"));
        string horn = After(output, "press Panel_Bulldozer_Horn");
        AssertPlayed(horn.Substring(0, horn.IndexOf("> wait")), "sfx_bulldozer_horn", "Moo_RunAway");
    }

    [Fact]
    public void TheAlienJumpsOutAtTheTruckRunsToItsOtherPointAndHidesAgain()
    {
        string output = Play("tapobject Vehicle_DumpTruck", "wait 2", "hold 630 120 2.5", "wait 6", "show Animal_Alien");
        AssertPlayed(output, "Alien_JumpOutside", "Alien_JumpInside");
        Assert.True(Position(output, "Animal_Alien")[2] < -50f);
    }

    [Fact]
    public void LockedItemsOpenTheStoreAtTheirAccessPointsAndStayLocked()
    {
        string[] taps = { "tapobject Vehicle_Tank", "tapobject Vehicle_Drill", "tapobject Vehicle_CleaningTruck", "tapobject PaintingMachine",
            "tapobject WashingStation", "tapobject RoofMachine", "press VehicleSelectionToggle", "press SwitchVehicle_Tank",
            "press VehicleSelectionToggle", "press SwitchVehicle_Drill", "press VehicleSelectionToggle", "press SwitchVehicle_CleaningTruck" };
        string output = Play(taps.SelectMany(tap => new[] { tap, "wait 1", "press IAPStoreClose", "wait 1" })
            .Concat(new[] { "show IAPStore", "show Gate_Tank", "show Vehicle_Tank_ActiveCircle" }).ToArray());
        foreach (string place in new[] { "parking_tank", "parking_drill", "parking_cleaner", "map_paintfactory", "map_carwash", "map_roof",
            "vehiclebar_tank", "vehiclebar_drill", "vehiclebar_cleaner" })
        {
            Assert.Contains("[IAP] Open store at " + place, output);
        }
        Assert.Contains("IAPStore position (640.00, 360.00, 0.00) active False", output);
        Assert.Contains("Gate_Tank position (7.00, 0.00, -12.00) active True", output);
        Assert.Contains("Vehicle_Tank_ActiveCircle position (7.00, 0.60, -16.00) active False", output);
    }

    /// <summary>
    /// The tank bought in a running game: the test marks it paid (its own call, a `paid` line the PaidStore
    /// host obeys) only once the map has loaded, so the store's purchase is what unlocks it.
    /// </summary>
    [Fact]
    public void ATankBoughtInTheRunningGameSinksItsGateAndBecomesSelectable()
    {
        string tank = "com.zenletix.trucks.vehicle.tank";
        PlayerProcess game = new PlayerProcess { PaidProducts = string.Empty };
        game.FinishTutorial();
        string output = game.RunAnsweringParentsLock(IntoMap.Concat(new[] { "paid " + tank, "tapobject Vehicle_Tank", "wait 1", "press IAPItem_" + tank + "_Buy",
            "wait 1" }).ToArray(), "wait 1", "show Gate_Tank", "press IAPStoreClose", "wait 2", "show Gate_Tank", "tapobject Vehicle_Tank", "wait 2",
            "show Vehicle_Tank_ActiveCircle");
        Assert.Contains("[IAP] Open store at parking_tank", output);
        Assert.Contains("[IAP] Purchase succeeded: " + tank, output);
        AssertPlayed(output, "sfx_gate_open", "sfx_tank_engine");
        Assert.True(Position(output, "Gate_Tank")[1] < 0f);
        Assert.Contains("? no object named Gate_Tank", output);
        Assert.Contains("Vehicle_Tank_ActiveCircle position (7.00, 0.60, -16.00) active True", output);
    }

    /// <summary>
    /// With the bundle of everything paid (the store stand-in is told so before the game starts), the
    /// game unlocks every locked item at the start of play.
    /// </summary>
    [Fact]
    public void WithEverythingPaidTheGatesOpenTheLockedVehiclesDriveAndTheirAnimalsCome()
    {
        PlayerProcess game = new PlayerProcess { PaidProducts = "com.zenletix.trucks.bundle01" };
        game.FinishTutorial();
        string output = game.Run(IntoMap.Concat(new[] { "wait 2", "show", "tapobject Vehicle_Tank", "wait 2", "show Vehicle_Tank_ActiveCircle",
            "show Animal_Dog" }).ToArray());
        AssertPlayed(output, "sfx_gate_open", "sfx_tank_engine");
        string scene = After(output, "show");
        Assert.DoesNotContain("Gates/Gate_", scene);
        Assert.DoesNotContain("IAPStore_", scene);
        Assert.DoesNotContain("_StoreTrigger", scene);
        Assert.DoesNotContain("IAPCoins/IAPCoin_", scene);
        Assert.Contains("Vehicle_Tank_ActiveCircle position (7.00, 0.60, -16.00) active True", output);
        Assert.Matches(@"Animals/Animal_Dog position \([^)]*\) active True", output);
        Assert.DoesNotContain("[IAP] Open store", output);
    }
}
