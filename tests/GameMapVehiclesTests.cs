using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The game scene's vehicles, run through the start program as a player runs them: on a device that
/// finished the tutorial, from boot into the first map (the bulldozer starts active; the others are
/// parked in a row south of the grid, the house stands on the grid's middle four tiles); the tank, drill
/// and cleaning truck on a device that bought them.
/// </summary>
public class GameMapVehiclesTests
{
    private static string Play(PlayerProcess game, params string[] commands)
    {
        game.FinishTutorial();
        return game.Run(new[] { "wait 14", "press StartButton", "wait 2", "press MapButton_Map_01", "wait 5" }.Concat(commands).ToArray());
    }

    private static string Play(params string[] commands)
    {
        return Play(new PlayerProcess(), commands);
    }

    /// <summary>
    /// A device whose player bought the vehicle bundle (tank, drill and cleaning truck).
    /// </summary>
    private static PlayerProcess Paid()
    {
        return new PlayerProcess { PaidProducts = "com.zenletix.trucks.vehiclebundle01" };
    }

    /// <summary>
    /// The output after the first echo of the command (up to the echo of the next one given).
    /// </summary>
    private static string After(string output, string command, string until = null)
    {
        string after = output.Substring(output.IndexOf("> " + command));
        return until == null ? after : after.Substring(0, after.IndexOf("> " + until));
    }

    /// <summary>
    /// The world position a `show NAME` printed (the first such line after the command's echo).
    /// </summary>
    private static float[] Position(string output, string name)
    {
        Match match = Regex.Match(output, Regex.Escape(name) + @" position \((-?[\d.]+), (-?[\d.]+), (-?[\d.]+)\)");
        return Enumerable.Range(1, 3).Select(i => float.Parse(match.Groups[i].Value, CultureInfo.InvariantCulture)).ToArray();
    }

    private static bool IsActive(string output, string name)
    {
        return Regex.IsMatch(output, Regex.Escape(name) + @" position \([^)]*\) active True");
    }

    [Fact]
    public void ATappedVehicleBecomesTheActiveOneAndDrivesTowardTheHeldMapPoint()
    {
        string output = Play("tapobject Vehicle_Crane", "wait 2", "show Vehicle_Crane_ActiveCircle", "show Vehicle_Bulldozer_ActiveCircle",
            "hold 640 700 1.25", "wait 2", "show Vehicle_Crane");
        Assert.Contains("Sound play: sfx_crane_engine", output);
        Assert.True(IsActive(output, "Vehicle_Crane_ActiveCircle"));
        Assert.False(IsActive(output, "Vehicle_Bulldozer_ActiveCircle"));
        Assert.True(Position(output, "Vehicle_Crane")[2] > 5f);
    }

    [Fact]
    public void TheSwitchButtonsHandTheControlsFromVehicleToVehicle()
    {
        string output = Play("press VehicleSelectionToggle", "wait 1", "press SwitchVehicle_Crane", "wait 3", "press VehicleSelectionToggle", "wait 1",
            "press SwitchVehicle_DumpTruck", "wait 3", "show Vehicle_Crane_ActiveCircle", "show Vehicle_DumpTruck_ActiveCircle", "show CameraPivot");
        Assert.Contains("Sound play: sfx_crane_engine", output);
        Assert.Contains("Sound play: sfx_dump_truck_engine", output);
        Assert.False(IsActive(output, "Vehicle_Crane_ActiveCircle"));
        Assert.True(IsActive(output, "Vehicle_DumpTruck_ActiveCircle"));
        Assert.Contains("CameraPivot position (-7.00, 0.00, -16.00)", output);
    }

    [Fact]
    public void TheCraneTurnsItsArmGrabsABlockAndDropsItOnAGridTile()
    {
        // North to the block machine, the arm turned onto its loose wall (-21, 16) and grabbed; east, the arm
        // turned over the grid and the block dropped.
        string output = Play("tapobject Vehicle_Crane", "wait 2", "hold 640 700 1.25", "wait 2", "show Crane_Clamp", "drag 1170 90 1100 90 1.6", "wait 1",
            "show Crane_Clamp", "press Panel_Crane_GrabDrop", "wait 2", "hold 900 360 0.9", "wait 2", "hold 1250 90 2.8", "wait 1", "press Panel_Crane_GrabDrop",
            "wait 3", "show");
        Assert.NotEqual(Position(output, "Crane_Clamp")[0], Position(After(output, "drag"), "Crane_Clamp")[0]);
        Assert.Contains("Sound play: sfx_crane_grab", output);
        Assert.Contains("BuildingBlocks/WALL_CONCRETE_SQUARE(Clone) (-5.00, 1.00, 3.00)", output);
        Assert.DoesNotContain("WALL_CONCRETE_SQUARE(Clone) (-21.00, 0.00, 16.00)", output);
    }

    [Fact]
    public void TheDumpTruckIsLoadedAtTheBlockMachineAndDumpsItsBlocksOnTheGrid()
    {
        // Parked at the machine's wood bay, then backed onto the grid's west side.
        string output = Play("tapobject Vehicle_DumpTruck", "wait 2", "hold 640 700 1.25", "wait 20", "show", "hold 671 265 2", "wait 2",
            "press Panel_DumpTruck_RaiseLower", "wait 22", "show");
        Assert.Equal(12, Regex.Matches(After(output, "show", "hold 671"), @"DumpTruck_Container/WALL_WOOD_SQUARE\(Clone\) ").Count);
        string dumped = After(output, "press Panel_DumpTruck_RaiseLower");
        Assert.DoesNotContain("DumpTruck_Container/WALL", dumped);
        Assert.Contains("Sound play: sfx_block_on_ground_wood", dumped);
        Assert.Contains("WALL_WOOD_SQUARE(Clone) (-5.00, 1.00, -1.00)", dumped);
        Assert.Contains("WALL_WOOD_SQUARE(Clone) (-5.00, 3.00, -1.00)", dumped);
    }

    [Fact]
    public void TheWreckingBallSwingBreaksTheHouseIntoPieces()
    {
        string output = Play("tapobject Vehicle_WreckingBall", "wait 2", "hold 640 700 0.5", "wait 2", "press Panel_WreckingBall_Swing", "wait 4", "show");
        Assert.Contains("Sound play: sfx_block_destroy_", output);
        Assert.DoesNotContain("WALL_CONCRETE_SQUARE(Clone) (-1.00, 1.00, -1.00)", output);
        Assert.DoesNotContain("ROOF_COMBINED", output);
        Assert.True(Regex.Matches(output, @"BrokenChunks/Piece_\d ").Count >= 32);
    }

    [Fact]
    public void TheBulldozerPushesAWallOneTileOn()
    {
        // A saved map with one wall on the grid's south-west tile; the bulldozer drives north, then east into it.
        PlayerProcess game = new PlayerProcess();
        Directory.CreateDirectory(Path.Combine(game.DataPath, "SaveData"));
        File.WriteAllText(Path.Combine(game.DataPath, "SaveData", "Map_01"), "{\"mapInfo\":{\"ID\":\"Map_01\"},\"gridTileDatas\":[{\"indexOnGrid\":{\"Row\":0,\"Line\":0},"
            + "\"tilePosition\":{\"x\":-5,\"y\":0,\"z\":-5},\"blocksInTile\":[{\"blockType\":0,\"blockShape\":1,\"blockMaterial\":0,\"blockColor\":{\"r\":0,\"g\":0,\"b\":0,\"a\":1},"
            + "\"blockPosition\":{\"x\":-5,\"y\":1,\"z\":-5},\"decorationData\":{\"decorationDirection\":-1,\"decorationType\":-1}}]}]}");
        string output = Play(game, "wait 1", "hold 640 700 0.7", "wait 2", "hold 960 370 1.3", "wait 3", "show");
        Assert.Contains("Sound play: sfx_bulldozer_shovel", output);
        Assert.Contains("WALL_CONCRETE_SQUARE(Clone) (-3.00, 1.00, -5.00)", output);
        Assert.DoesNotContain("WALL_CONCRETE_SQUARE(Clone) (-5.00, 1.00, -5.00)", output);
    }

    [Fact]
    public void ThePaidTankShootsAndItsShellBreaksTheHouse()
    {
        // Driven north out through its gate, then west until it stands south of the house; its turret keeps facing north.
        string output = Play(Paid(), "tapobject Vehicle_Tank", "wait 2", "hold 640 700 0.5", "wait 1", "hold 200 400 0.8", "wait 1", "press Panel_Tank_Shoot", "wait 2",
            "show");
        Assert.Contains("Sound play: sfx_tank_shoot", output);
        Assert.Contains("Sound play: sfx_tank_explosion", output);
        Assert.Contains("Sound play: sfx_block_destroy_", output);
        Assert.DoesNotContain("WALL_CONCRETE_SQUARE(Clone) (1.00, 1.00, -1.00)", output);
        Assert.Contains("BrokenChunks/Piece_", output);
    }

    [Fact]
    public void ThePaidDrillBreaksTheHouseItDrivesInto()
    {
        // Drilling, driven north out through its gate, then west until the bit (ahead of the arm, which keeps facing north) is in the house.
        string output = Play(Paid(), "tapobject Vehicle_Drill", "wait 2", "press Panel_Drill_Drilling", "wait 1", "hold 640 700 0.5", "wait 1", "hold 200 420 1",
            "wait 2", "show");
        Assert.Contains("Sound play: sfx_drill_drill", output);
        Assert.Contains("Sound play: sfx_block_destroy_", output);
        Assert.DoesNotContain("WALL_CONCRETE_SQUARE(Clone) (1.00, 1.00, -1.00)", output);
        Assert.Contains("BrokenChunks/Piece_", output);
    }

    [Fact]
    public void ThePaidCleaningTruckVacuumsThePiecesIntoWallBlocksAndDumpsThemWhenFull()
    {
        // The wrecking ball breaks the house; the truck, vacuuming, drives north out through its gate, then west through the pieces.
        string output = Play(Paid(), "tapobject Vehicle_WreckingBall", "wait 2", "hold 640 700 0.5", "wait 2", "press Panel_WreckingBall_Swing", "wait 4",
            "press VehicleSelectionToggle", "wait 1", "press SwitchVehicle_CleaningTruck", "wait 3", "press Panel_CleaningTruck_Vacuum", "wait 1",
            "hold 640 700 0.8", "wait 1", "hold 200 420 1.2", "wait 3", "show", "wait 6", "show");
        Assert.Contains("Sound play: sfx_clean_suck", output);
        Assert.Equal(4, Regex.Matches(After(output, "hold 200 420", "wait 6"), @"CleaningTruck_Point_\d/WALL_\w+_SQUARE\(Clone\) ").Count);
        string dumped = After(output, "wait 6");
        Assert.DoesNotMatch(@"CleaningTruck_Point_\d/WALL", dumped);
        Assert.Equal(4, Regex.Matches(dumped, @"(?m)^WALL_\w+_SQUARE\(Clone\) ").Count);
    }
}
