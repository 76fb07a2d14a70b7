using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// The game scene's cameras, UI and game flow, run through the start program as a player runs it:
/// the vehicle selection panel, Back and Escape, the camera following, zooming and turning, the
/// tutorial from a fresh start, the debug buttons; Screenshot and PermissionHelper in process.
/// </summary>
public class GameMapUiTests
{
    /// <summary>
    /// The player's own moves through the tutorial: each hint screen's next button, the unlocked
    /// vehicle's button, the hint finger held (drive), pressed (a button) or the lever dragged to the
    /// right, and the camera buttons held.
    /// </summary>
    private static readonly string[] TutorialMoves =
    {
        "press TutorialScreen_Next", "wait 3", "press SwitchVehicle_WreckingBall", "wait 6", "hold HintFinger_Anchor 1", "wait 12",
        "drag 1170 90 1260 90 2", "wait 2", "press HintFinger_Anchor", "wait 10",
        "press TutorialScreen_Next", "wait 3", "press SwitchVehicle_Bulldozer", "wait 6", "hold HintFinger_Anchor 1", "wait 12", "hold HintFinger_Anchor 1", "wait 22",
        "press TutorialScreen_Next", "wait 3", "press SwitchVehicle_DumpTruck", "wait 6", "hold HintFinger_Anchor 1", "wait 16", "press HintFinger_Anchor", "wait 16",
        "press TutorialScreen_Next", "wait 3", "press SwitchVehicle_Crane", "wait 8", "drag 1170 90 1260 90 4", "wait 2", "press HintFinger_Anchor", "wait 12",
        "drag 1170 90 1260 90 2", "wait 2", "press HintFinger_Anchor", "wait 8",
        "hold HintFinger_Anchor 1.5", "wait 1", "hold HintFinger_Anchor 1.5", "wait 5"
    };

    /// <summary>
    /// From boot, on a device that finished the tutorial, into the first map.
    /// </summary>
    private static string RunInMap(params string[] commands)
    {
        PlayerProcess game = new PlayerProcess();
        game.FinishTutorial();
        return game.Run(new[] { "wait 14", "press StartButton", "wait 3", "press MapButton_Map_01", "wait 5" }.Concat(commands).ToArray());
    }

    /// <summary>
    /// From boot on a fresh device, into the tutorial.
    /// </summary>
    private static string[] IntoTutorial(params string[] commands)
    {
        return new[] { "wait 14", "press StartButton", "wait 8" }.Concat(commands).ToArray();
    }

    /// <summary>
    /// Where the object was each time it was shown: its path and world position.
    /// </summary>
    private static (string path, Vector3 position)[] Shown(string output, string name)
    {
        return Regex.Matches(output, @"(?m)^(\S*?)" + Regex.Escape(name) + @" position \((\S+), (\S+), (\S+)\) active")
            .Cast<Match>()
            .Select(m => (m.Groups[1].Value, new Vector3(Number(m.Groups[2].Value), Number(m.Groups[3].Value), Number(m.Groups[4].Value))))
            .ToArray();
    }

    private static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    private static string After(string output, string command)
    {
        return output.Substring(output.IndexOf("> " + command, StringComparison.Ordinal));
    }

    #region UI

    [Fact]
    public void SelectionPanelOpensOnItsToggleAndSendsTheOldVehicleButtonBackWhenSwitching()
    {
        string output = RunInMap("press VehicleSelectionToggle", "wait 1", "show SwitchVehicle_Crane",
            "press SwitchVehicle_Crane", "wait 4", "show SwitchVehicle_Crane", "show SwitchVehicle_Bulldozer");
        var crane = Shown(output, "SwitchVehicle_Crane");
        Assert.InRange(crane[0].position.x, 0f, 1280f);
        Assert.Contains("Sound play: ui_select_crane", output);
        Assert.EndsWith("/VehicleActivePoint/", crane[1].path);
        var bulldozer = Shown(output, "SwitchVehicle_Bulldozer")[0];
        Assert.EndsWith("/VehiclePoint_6/", bulldozer.path);
        Assert.True(bulldozer.position.x > 1280f, "the panel closes again and its buttons leave the screen");
    }

    [Fact]
    public void BackShakesOnTheFirstPressWhichLapsesAndEscapeAsTheSecondPressLeavesForTheTitle()
    {
        string output = RunInMap("press MainButton_Back", "wait 1", "press MainButton_Back", "key Escape", "wait 3");
        string beforeEscape = output.Substring(0, output.IndexOf("> key Escape", StringComparison.Ordinal));
        Assert.Equal(2, Regex.Matches(After(beforeEscape, "press MainButton_Back"), "Sound play: ui_button").Count);
        Assert.DoesNotContain("Scene loaded: loader", After(beforeEscape, "press MainButton_Back"));
        Assert.Matches(@"Sound play: ui_back_button[\s\S]*Scene loaded: start", After(output, "key Escape"));
    }

    [Fact]
    public void ResetTutorialStatusButtonFinishesTheTutorialAndGoesBackToTheTitle()
    {
        PlayerProcess game = new PlayerProcess();
        string output = game.Run(IntoTutorial("tap 100 120", "wait 5"));
        Assert.Contains("Scene loaded: start", After(output, "tap 100 120"));
        Assert.Contains("TkTutorialStatus\t1", File.ReadAllText(Path.Combine(game.DataPath, "PlayerPrefs.txt")));
    }

    [Fact]
    public void ChunkButtonClearsTheBrokenChunksInTheBuildingArea()
    {
        PlayerProcess game = new PlayerProcess();
        string output = game.Run(IntoTutorial(TutorialMoves.Take(9).Concat(new[] { "wait 3", "show", "tap 100 480", "wait 1", "show" }).ToArray()));
        string after = After(output, "tap 100 480");
        Assert.True(Regex.Matches(output.Substring(0, output.Length - after.Length), "BrokenChunks/Piece_").Count > 0);
        Assert.DoesNotContain("BrokenChunks/Piece_", after);
    }

    #endregion UI

    #region camera

    [Fact]
    public void CameraFollowsTheDrivenVehicle()
    {
        string output = RunInMap("hold 1000 300 2", "wait 2", "show Vehicle_Bulldozer", "show CameraPivot");
        Vector3 vehicle = Shown(output, "Vehicle_Bulldozer")[0].position;
        Vector3 pivot = Shown(output, "CameraPivot")[0].position;
        Assert.True(vehicle.x > -15f, "the bulldozer drove off its parking place");
        Assert.InRange(Vector2.Distance(new Vector2(vehicle.x, vehicle.z), new Vector2(pivot.x, pivot.z)), 0f, 0.5f);
    }

    /// <summary>
    /// The camera sits 40 units from its pivot, 24 while the vehicle is in the building area, where the
    /// rotate buttons show.
    /// </summary>
    [Fact]
    public void CameraZoomsInWhileTheVehicleIsInTheBuildingAreaAndOutWhenItLeaves()
    {
        string output = RunInMap("show MainCamera", "hold 878 472 1.6", "wait 3", "show MainCamera", "show MainButton_RotateLeft",
            "hold 388 365 1.5", "wait 3", "show MainCamera", "show MainButton_RotateLeft");
        float[] heights = Shown(output, "MainCamera").Select(shown => shown.position.y).ToArray();
        Assert.Equal(40f * Mathf.Sin(50f * Mathf.Deg2Rad), heights[0], 1);
        Assert.Equal(24f * Mathf.Sin(50f * Mathf.Deg2Rad), heights[1], 1);
        Assert.Equal(heights[0], heights[2], 1);
        Assert.Matches(@"MainButton_RotateLeft position \(70\.00, 320\.00, 0\.00\) active True[\s\S]*MainButton_RotateLeft position \S+ \S+ \S+ active False", output);
    }

    [Fact]
    public void RotateButtonsTurnTheCameraAroundTheVehicleInTheBuildingArea()
    {
        string output = RunInMap("hold 878 472 1.6", "wait 3", "show CameraPivot", "show MainCamera",
            "hold MainButton_RotateLeft 1", "show MainCamera", "hold MainButton_RotateRight 1", "show MainCamera");
        Vector3 pivot = Shown(output, "CameraPivot")[0].position;
        float[] yaws = Shown(output, "MainCamera").Select(shown => Mathf.Atan2(pivot.x - shown.position.x, pivot.z - shown.position.z) * Mathf.Rad2Deg).ToArray();
        Assert.Equal(0f, yaws[0], 1);
        Assert.True(yaws[1] > 10f, "left turns the view one way");
        Assert.True(yaws[2] < yaws[1] - 10f, "right turns it back");
    }

    #endregion camera

    #region tutorial

    /// <summary>
    /// The four tutorial vehicles greet in turn, each stage ends in fireworks, the roof lands on the
    /// dumped wall; then the tutorial is stored as finished, the Back button shows and the selection
    /// panel works as in normal play.
    /// </summary>
    [Fact]
    public void TutorialRunsFromAFreshStartStageByStageIntoTheNormalGame()
    {
        PlayerProcess game = new PlayerProcess();
        string output = game.Run(IntoTutorial(TutorialMoves.Concat(new[]
        {
            "show", "press VehicleSelectionToggle", "wait 1", "press SwitchVehicle_Bulldozer", "wait 4", "show SwitchVehicle_Crane", "show SwitchVehicle_Bulldozer"
        }).ToArray()));
        Assert.Matches("STARTING TUTORIAL[\\s\\S]*Hoopa_Hello[\\s\\S]*Bing_Hello[\\s\\S]*Moo_Hello[\\s\\S]*Ollie_Hello", output);
        Assert.Equal(5, Regex.Matches(output, "Sound play: sfx_fireworks").Count);
        Assert.Matches(@"ROOF_\w+\(Clone\) \(-3\.00, 9\.00, 1\.00\)", output);
        Assert.Single(Regex.Matches(output, "ALL GAME STATES FINISHED"));
        Assert.Contains("TkTutorialStatus\t1", File.ReadAllText(Path.Combine(game.DataPath, "PlayerPrefs.txt")));
        Assert.Contains("/MainButton_Back (70.00, 650.00, 0.00)", output);
        Assert.EndsWith("/VehiclePoint_5/", Shown(output, "SwitchVehicle_Crane").Last().path);
        Assert.EndsWith("/VehicleActivePoint/", Shown(output, "SwitchVehicle_Bulldozer").Last().path);
    }

    #endregion tutorial

    #region in process

    [Fact]
    public void ScreenshotSavesTheMainCamerasPictureAsAPngUnderTheDataPath()
    {
        StandInPlayer.ResetWorld();
        string saved = StandInPlayer.PersistentDataPath;
        StandInPlayer.PersistentDataPath = Path.Combine(Path.GetTempPath(), "screenshot-test-" + Guid.NewGuid().ToString("N"));
        try
        {
            new GameObject("MainCamera", typeof(Camera)).tag = "MainCamera";
            string path = Screenshot.CaptureAndSaveToDisk("Map_01_Screenshot");
            Assert.Equal(Path.Combine(StandInPlayer.PersistentDataPath, "Map_01_Screenshot.png"), path);
            Texture2D image = Screenshot.ByteArrayToTexture(File.ReadAllBytes(path));
            Assert.Equal(new[] { Screen.width, Screen.height }, new[] { image.width, image.height });
        }
        finally
        {
            StandInPlayer.PersistentDataPath = saved;
        }
    }

    /// <summary>
    /// The helper reaches its Java plugin; off Android there is none, and asking fails rather than
    /// reporting the permissions granted.
    /// </summary>
    [Fact]
    public void PermissionsAreNeverReportedGrantedOffAndroid()
    {
        Assert.ThrowsAny<Exception>(() => PermissionHelper.IsTargetPermissionsGranted());
    }

    #endregion in process
}
