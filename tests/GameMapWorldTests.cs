/*
 * Plays the game scene's maps through the start program, mostly in a separate process per test via
 * PlayerProcess, each with its own fresh data folder. A test calls FinishTutorial before Run so
 * the preferences file is already in place at boot. It then builds a script with IntoMap and
 * asserts on the printed text (sound lines, object paths and positions, particle clones) or on the
 * files left in SaveData. Only the last test boots the game inside the test process, driving
 * CommandRunner directly and inspecting scene objects instead of output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Player;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// The game scene's ground, run through the start program as a player runs it: the building grid and
/// its blocks, the machines, saving and loading the maps.
/// </summary>
public class GameMapWorldTests
{
    /// <summary>
    /// From boot, on a device that finished the tutorial, through the map selection into a map.
    /// </summary>
    private static string[] IntoMap(string map, params string[] commands)
    {
        // The fixed prefix waits out the boot, opens the map selection and enters the named map;
        // the caller's commands follow, so they start with the map already loaded.
        return new[] { "wait 14", "press StartButton", "wait 2", "press MapButton_" + map, "wait 4" }.Concat(commands).ToArray();
    }

    /// <summary>
    /// The pattern is a regular expression, which is why callers escape the parentheses in clone
    /// names.
    /// </summary>
    private static int Count(string output, string pattern)
    {
        return Regex.Matches(output, pattern).Count;
    }

    [Fact]
    public void OnAMapWithNoSaveThePrebuiltWallsStackTheFourRoofsCombineAndDecorationsAttach()
    {
        PlayerProcess game = new PlayerProcess();
        game.FinishTutorial();
        string output = game.Run(IntoMap("Map_01", "show"));
        // `-?1.00` matches both signs of x and z, so the four matches are the four tiles around
        // the origin, at the first wall level.
        Assert.Equal(4, Count(output, @"WALL_CONCRETE_SQUARE\(Clone\) \(-?1\.00, 1\.00, -?1\.00\)"));
        Assert.Equal(4, Count(output, @"WALL_WOOD_SQUARE\(Clone\) \(-?1\.00, 3\.00, -?1\.00\)"));
        Assert.Contains("ROOF_COMBINED_METAL_TRIANGLE(Clone) (0.00, 6.00, 0.00)", output);
        // Once four roof triangles combine into one, no separate ROOF_METAL_TRIANGLE may remain in
        // the scene.
        Assert.DoesNotContain("ROOF_METAL_TRIANGLE", output);
        Assert.Matches(@"ROOF_COMBINED_METAL_TRIANGLE\(Clone\)/DecorationPoints/Point_Top/Decoration_\w+\(Clone\)", output);
        Assert.True(Count(output, @"WALL_\w+\(Clone\)/DecorationPoints/Point_\w+/Decoration_(Door|Window|Flag)_\d\(Clone\)") >= 4);
    }

    [Fact]
    public void TheMapSelectionShowsTheSavedMapDeletesItInDeleteModeAndStartsTheChosenMap()
    {
        PlayerProcess game = new PlayerProcess();
        game.FinishTutorial();
        // Enters Map_02 so it gets saved, goes back to the start screen, switches on delete mode,
        // and shows the buttons before deleting Map_02. It then switches delete mode off again so
        // that pressing Map_03 starts that map instead of deleting it.
        string output = game.Run(IntoMap("Map_02", "key Escape", "key Escape", "wait 5", "press StartButton", "wait 2", "press MapDeleteButton", "wait 1", "show",
            "press MapButton_Map_02", "wait 1", "press MapDeleteButton", "wait 1", "press MapButton_Map_03", "wait 4"));
        string saves = Path.Combine(game.DataPath, "SaveData");
        Assert.Contains("MapSelection/MapButton_Map_02/DeleteMode", output);
        // Map_01 is never entered in this run, so only Map_02's button may carry the delete-mode
        // marker.
        Assert.DoesNotContain("MapButton_Map_01/DeleteMode", output);
        Assert.DoesNotContain("Could not create sprite", output);
        Assert.Contains("Sound play: ui_save_delete", output);
        // Deleting must remove both the map's data file and its screenshot.
        Assert.False(File.Exists(Path.Combine(saves, "Map_02")) || File.Exists(Path.Combine(saves, "Map_02_Screenshot.png")));
        Assert.True(File.Exists(Path.Combine(saves, "Map_03")) && File.Exists(Path.Combine(saves, "Map_03_Screenshot.png")));
    }

    [Fact]
    public void TheBlockMachineLoadsTheDumpTruckParkedInItsBayWithWallsAndTheRoofMachineWithRoofs()
    {
        // The `{0}` is the hold's x coordinate, filled in with string.Format: 640 steers toward
        // the block machine's bay and 900 toward the roof machine's.
        string[] drive = { "tapobject Vehicle_DumpTruck", "wait 1", "hold {0} 600 2", "wait 10", "show" };
        PlayerProcess walls = new PlayerProcess();
        walls.FinishTutorial();
        string output = walls.Run(IntoMap("Map_01", drive.Select(command => string.Format(command, 640)).ToArray()));
        // `[\s\S]*` spans line breaks, so parking must be reported before the machine starts,
        // anywhere later in the output.
        Assert.Matches(@"Sound play: ui_parking_space[\s\S]*Sound play: sfx_machine_on", output);
        Assert.Equal(11, Count(output, @"Vehicle_DumpTruck/DumpTruck_Container/WALL_WOOD_SQUARE\(Clone\) "));
        Assert.Contains("Sound play: sfx_machine_off", output);

        // Setting PaidProducts makes Run start the PaidStore host, which marks the roof machine
        // bought before the game starts.
        PlayerProcess roofs = new PlayerProcess { PaidProducts = "com.zenletix.trucks.building.roof" };
        roofs.FinishTutorial();
        output = roofs.Run(IntoMap("Map_01", drive.Select(command => string.Format(command, 900)).ToArray()));
        Assert.Matches(@"Sound play: ui_parking_space[\s\S]*Sound play: sfx_machine_on", output);
        Assert.True(Count(output, @"Vehicle_DumpTruck/DumpTruck_Container/ROOF_WOOD_(ROUND|SQUARE|TRIANGLE)\(Clone\) ") >= 8);
    }

    [Fact]
    public void UnboughtTheRoofMachinesGateKeepsTheDumpTruckOutOfItsBay()
    {
        PlayerProcess game = new PlayerProcess();
        game.FinishTutorial();
        string output = game.Run(IntoMap("Map_01", "tapobject Vehicle_DumpTruck", "wait 1", "hold 900 600 2", "wait 10", "show"));
        Assert.Contains("Gates/Gate_RoofMachine/Door ", output);
        Assert.DoesNotContain("Sound play: sfx_machine_on", output);
        Assert.DoesNotContain("DumpTruck_Container/ROOF_", output);
        // The leading `\n` matches only the truck's own line, not child paths such as
        // `Vehicle_DumpTruck/...`. Its z must stay between 0 and 7.x, meaning it never got past
        // the closed gate.
        Assert.Matches(@"\nVehicle_DumpTruck \(-?\d+\.\d+, 0\.60, [0-7]\.\d+\)", output);
    }

    [Fact]
    public void TheWashingStationWashesTheVehicleThatDroveThroughTheMudWhileItStandsInIt()
    {
        // South, east through the mud and north in through the bought station's gate; out again the same way.
        PlayerProcess game = new PlayerProcess { PaidProducts = "com.zenletix.trucks.building.carwash" };
        game.FinishTutorial();
        string output = game.Run(IntoMap("Map_01", "tapobject Vehicle_WreckingBall", "wait 1", "hold 700 120 1", "wait 1", "hold 1250 330 1.5", "wait 1",
            "hold 560 700 1.3", "wait 2", "show", "hold 640 120 1.5", "wait 1", "show", "wait 4", "show"));
        // Splitting on the echo gives four parts: the output before the first show, then the
        // output of each of the three shows.
        string[] shows = Regex.Split(output, "> show");
        Assert.Contains("Sound play: sfx_mud_splash", shows[0]);
        // An x from 22 to 25.x and a z from 0 to 4.x put the vehicle inside the station.
        Assert.Matches(@"\nVehicle_WreckingBall \(2[2-5]\.\d+, 0\.60, [0-4]\.\d+\)", shows[1]);
        Assert.Contains("WashingStation_Particles/Particle_WashingStation_WaterAndSoap(Clone)", shows[1]);
        Assert.Contains("WashingStation_Particles/Particle_WashingStation_Light(Clone)", shows[1]);
        Assert.Contains("Vehicle_WreckingBall_Particles/Particle_Vehicle_Bubbles(Clone)", shows[1]);
        // Once the vehicle is out of the station, the washing water has stopped and the stars have
        // not appeared yet; they show up only after the further 4-second wait.
        Assert.DoesNotContain("Particle_WashingStation_WaterAndSoap", shows[2]);
        Assert.DoesNotContain("Particle_Vehicle_Stars", shows[2]);
        Assert.Contains("Vehicle_WreckingBall_Particles/Particle_Vehicle_Stars(Clone)", shows[3]);
    }

    [Fact]
    public void WallsDumpedOnTheGridSaveTheMapWithItsPictureAndReopeningTheMapRebuildsThem()
    {
        PlayerProcess game = new PlayerProcess();
        game.FinishTutorial();
        string output = game.Run(IntoMap("Map_01", "tapobject Vehicle_DumpTruck", "wait 2", "hold 640 700 1.25", "wait 20", "hold 671 265 2", "wait 2",
            "press Panel_DumpTruck_RaiseLower", "wait 8", "key Escape", "key Escape", "wait 5", "press StartButton", "wait 2", "press MapButton_Map_01", "wait 5", "show"));
        byte[] picture = File.ReadAllBytes(Path.Combine(game.DataPath, "SaveData", "Map_01_Screenshot.png"));
        // In a PNG, the eight bytes starting at offset 16 are the header's width and height
        // fields, so this checks the screenshot's size.
        Assert.Equal(new byte[] { 0, 0, 3, 32, 0, 0, 2, 88 }, picture.Skip(16).Take(8));
        // Only the first entry into Map_01 finds no save; the reopening must load the one written
        // on leaving.
        Assert.Equal(1, Count(output, "No data to load"));
        // Only the last show comes from the reopened map, so its output is cut from there.
        string reopened = output.Substring(output.LastIndexOf("> show"));
        foreach (int level in new[] { 1, 3, 5, 7 })
        {
            Assert.Contains("BuildingBlocks/WALL_WOOD_SQUARE(Clone) (-5.00, " + level + ".00, -1.00)", reopened);
        }
        Assert.Contains("BuildingBlocks/ROOF_COMBINED_METAL_TRIANGLE(Clone) (0.00, 6.00, 0.00)", reopened);
    }

    [Fact]
    public void ThePaintingMachineIsLockedUntilBoughtItsStoreDeclinesAnUnpaidPurchase()
    {
        PlayerProcess game = new PlayerProcess();
        game.FinishTutorial();
        // The purchase press raises the parents lock, so the script runs twice: once to read the
        // question, then again with the answer.
        string output = game.RunAnsweringParentsLock(IntoMap("Map_01", "tapobject PaintingMachine_StoreTrigger", "wait 1", "press IAPItem_com.zenletix.trucks.building.color_Buy", "wait 1"),
            "wait 2", "show PaintingMachine_StoreTrigger");
        Assert.Contains("[IAP] Open store at map_paintfactory", output);
        Assert.Contains("[IAP] Purchase failed: PaymentDeclined", output);
        // The store trigger staying active means the machine is still locked after the declined
        // purchase.
        Assert.Matches("PaintingMachine_StoreTrigger position [^\\n]* active True", output);
    }

    /// <summary>
    /// The one test of the project that boots the game in this process (the store module initialises
    /// once per process): the painting machine bought earlier paints the walls a dump truck tips into
    /// its right spot.
    /// </summary>
    [Fact]
    public void OnceBoughtThePaintingMachinePaintsTheWallsTippedIntoItsSpot()
    {
        // The data folder, tutorial preference, data path and paid mark are all set before
        // Game.Boot, which reads them at start.
        string data = Path.Combine(Path.GetTempPath(), "player-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(data);
        File.WriteAllText(Path.Combine(data, "PlayerPrefs.txt"), "TkTutorialStatus\t1\n");
        StandInPlayer.PersistentDataPath = data;
        StandInStore.MarkPaidForTest("com.zenletix.trucks.building.color");
        try
        {
            // A new play session, as after Unity's domain reload: once the objects other tests left are
            // gone, DPInput and the recognizer make their lasting objects afresh.
            StandInPlayer.ResetWorld();
            // Both flags are private statics, so reflection is the only way to clear them.
            typeof(ZenvoRix.DPInput).GetField("_initialized", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
            typeof(ZenvoRix.DPGestureRecognizer).GetField("initialized", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
            Game.Boot();
            // Output goes to TextWriter.Null; this test reads the scene objects themselves instead
            // of printed text.
            CommandRunner runner = new CommandRunner(TextWriter.Null);
            foreach (string command in IntoMap("Map_01", "tapobject Vehicle_DumpTruck", "wait 2", "hold 640 700 1.25", "wait 20", "hold 330 330 2.2", "wait 2",
                "press Panel_DumpTruck_RaiseLower", "wait 26"))
            {
                runner.Execute(command);
            }
            List<GameObject> objects = StandInPlayer.SceneObjects();
            // Once the machine is bought, its store trigger is gone from the scene.
            Assert.DoesNotContain(objects, go => go.name == "PaintingMachine_StoreTrigger");
            GameObject spot = CommandRunner.Find("PaintingMachine_Spot_Right");
            Bounds area = spot.GetComponent<Collider>().bounds;
            // Only walls whose position lies inside the right spot's collider bounds count, and
            // their current render colour is collected.
            Color[] colours = objects.Select(go => go.GetComponent<TkBuildingBlocksWall>()).Where(wall => wall != null && area.Contains(wall.transform.position))
                .Select(wall => wall.BlockRenderHelper.CurrentColor).ToArray();
            Assert.Equal(12, colours.Length);
            // Every wall in the spot must carry exactly the spot component's paintColor field
            // value.
            Assert.All(colours, colour => Assert.Equal(SceneKit.Get<Color>(spot.GetComponent<TkPaintingMachineSpot>(), "paintColor"), colour));
        }
        finally
        {
            // The paid mark is cleared whether the test passes or throws, because it lives in this
            // process.
            StandInStore.ClearPaidForTest();
        }
    }
}
