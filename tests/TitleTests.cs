/*
 * Runs the boot and title scenes through PlayerProcess with a script of text commands and checks
 * the log text each run returns. Every script is built by Then, so it starts with ToTitle's wait
 * and the test begins at the title. Tests that meet the parents lock mostly call
 * RunAnsweringParentsLock with further commands as extra arguments, while
 * AWrongParentsLockAnswerBuysNothing makes two plain runs. The settings test also writes and reads
 * files under the process's DataPath around its run.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The boot and title scenes with the framework's modules, run through the start program as a player
/// runs them.
/// </summary>
public class TitleTests
{
    /// <summary>
    /// Boot to the title: the splash, the modules launched and the starter faded out.
    /// </summary>
    private static readonly string[] ToTitle = { "wait 14" };

    /// <summary>
    /// Puts ToTitle ahead of the given commands in one new array, so Then("show X") gives { "wait
    /// 14", "show X" }.
    /// </summary>
    private static string[] Then(params string[] commands)
    {
        string[] all = new string[ToTitle.Length + commands.Length];
        ToTitle.CopyTo(all, 0);
        commands.CopyTo(all, ToTitle.Length);
        return all;
    }

    [Fact]
    public void BootReleasesIntoTheTitleAndTheStartButtonShows()
    {
        // The show command's log line carries the object's path, position and active flag, which
        // the last assertion matches in full.
        string output = new PlayerProcess().Run(Then("show StartButton"));
        Assert.Contains("[DPBase] Utilities and modules launched.", output);
        Assert.Contains("[DPStarter] Background fade out complete.", output);
        Assert.Contains("[DPStarter] Release complete.", output);
        Assert.Contains("IntroCanvas/StartButton position (640.00, 160.00, 0.00) active True", output);
    }

    [Fact]
    public void TheLogoAndTextTablesFollowTheDevicesLanguageWithEnglishForTheRest()
    {
        string german = new PlayerProcess { Language = "German" }.Run(Then("show LogoManager"));
        Assert.Contains("logoMaterial = Logo (mainTexture Logo_German)", german);
        // Assert.Single needs the missing German crosspromotion table reported exactly once in the
        // run, not once per lookup.
        Assert.Single(Regex.Matches(german, "No text table DPBaseLanguage.DPCrosspromotion.German.json"));
        Assert.Contains("logoMaterial = Logo (mainTexture Logo_English)", new PlayerProcess().Run(Then("show LogoManager")));
        // Greek is expected to fall under "the rest" in the test name and get the English logo,
        // like the run with no language set.
        Assert.Contains("logoMaterial = Logo (mainTexture Logo_English)", new PlayerProcess { Language = "Greek" }.Run(Then("show LogoManager")));
    }

    [Fact]
    public void StartButtonGoesThroughTheLoaderToTheGame()
    {
        string output = new PlayerProcess().Run(Then("press StartButton", "wait 3"));
        Assert.Contains("Scene loaded: loader", output);
        // The regex needs the empty scene's load line to come before GameMap's, with anything in
        // between.
        Assert.Matches("Scene loaded: empty\\s[\\s\\S]*Scene loaded: GameMap", output);
    }

    [Fact]
    public void EscapeOnTheTitleQuits()
    {
        string output = new PlayerProcess().Run(Then("key Escape", "show StartButton"));
        Assert.Contains("Application.Quit", output);
        // The echo of the command queued after Escape must be absent, so the run ends at the quit.
        Assert.DoesNotContain("> show StartButton", output);
    }

    [Fact]
    public void StoreOpensFromTheStarterButtonAndAPurchaseFailsUnpaidBehindTheParentsLock()
    {
        // The buy button's object name is the product id with an "_Buy" suffix.
        string buy = "IAPItem_com.zenletix.trucks.vehicle.tank_Buy";
        string output = new PlayerProcess().RunAnsweringParentsLock(Then("press IAPStarterButton", "wait 1", "tapobject SplashCameraTarget", "press " + buy, "wait 1"), "wait 2", "show " + buy);
        Assert.Contains("[IAP] Open store at Start", output);
        Assert.Contains("? no main camera shows SplashCameraTarget", output);
        Assert.Contains("[IAP] Purchase of com.zenletix.trucks.vehicle.tank asked; parents lock shown", output);
        Assert.Contains("[IAP] Purchase failed: PaymentDeclined", output);
        // After the declined payment the buy button is still active at its place, so the store is
        // still open.
        Assert.Contains(buy + " position (560.00, 65.00, 0.00) active True", output);
    }

    /// <summary>
    /// A first run reads the lock's sum (runs repeat exactly); the second presses the answer one above it.
    /// </summary>
    [Fact]
    public void AWrongParentsLockAnswerBuysNothing()
    {
        string[] untilLock = Then("press IAPStarterButton", "wait 1", "press IAPItem_com.zenletix.trucks.vehicle.tank_Buy", "wait 1");
        // The first run stops at the lock's question, and the regex captures its two addends.
        Match sum = Regex.Match(new PlayerProcess().Run(untilLock.Append("show ParentsLockQuestion").ToArray()), @"how much is (\d+) \+ (\d+)");
        // For a question "how much is 4 + 5", wrong is 10.
        int wrong = int.Parse(sum.Groups[1].Value) + int.Parse(sum.Groups[2].Value) + 1;
        // The second run replays the same script and presses the answer button named by that wrong
        // number.
        string output = new PlayerProcess().Run(untilLock.Concat(new[] { "press ParentsLockAnswer_" + wrong, "wait 1" }).ToArray());
        Assert.Contains("[IAP] Parents lock not passed; no purchase of com.zenletix.trucks.vehicle.tank", output);
        Assert.DoesNotContain("Purchase of com.zenletix.trucks.vehicle.tank requested", output);
    }

    [Fact]
    public void StoreShowsTheVideoButtonsOfItemsWithAVideoAndATapLogsItAndOpensTheVideo()
    {
        string big = "IAPItem_com.zenletix.trucks.bundle01_Video";
        string small = "IAPItem_com.zenletix.trucks.vehicle.tank_Video";
        string output = new PlayerProcess().Run(Then("press IAPStarterButton", "wait 1", "show", "press " + big, "wait 1", "press " + small, "wait 1"));
        // The regex takes each name ending in "_Video" that is followed by " (" and not split by a
        // slash or space. Sorted, the bundle's name comes first because "b" precedes "v" after
        // their common prefix.
        Assert.Equal(new[] { big, small }, Regex.Matches(output, @"[^/\s]+_Video(?= \()").Select(m => m.Value).OrderBy(name => name));
        Assert.Contains("Analytics event: IAP_BigVideoTap ItemID=com.zenletix.trucks.bundle01, AccessPoint=Start", output);
        Assert.Contains("Application.OpenURL: https://example.org/videos/everything.mp4", output);
        Assert.Contains("Analytics event: IAP_SmallVideoTap ItemID=com.zenletix.trucks.vehicle.tank, AccessPoint=Start", output);
        // Each video button logs its own analytics event with the item and access point, then
        // opens its own address.
        Assert.Contains("Application.OpenURL: https://example.org/videos/tank.mp4", output);
    }

    [Fact]
    public void NewsLinkAsksTheParentsLockThenOpensItsAddress()
    {
        // The webmessage command delivers a link tap from the page with its tile id and address,
        // and the address opens once the lock is answered.
        string output = new PlayerProcess().RunAnsweringParentsLock(
            Then("press CPNewsButton", "wait 3", "webmessage uniwebview://NewsPageLinkTap?TileID=3&Url=https://example.org/news", "wait 1"),
            "wait 1");
        Assert.Contains("UniWebView: shown file://", output);
        Assert.Contains("Application.OpenURL: https://example.org/news", output);
    }

    [Fact]
    public void PromoPageOpensAndCloses()
    {
        string output = new PlayerProcess().Run(Then("press CPPromoButton", "wait 3", "press CPPromoClose", "wait 1"));
        // \S* allows any path before promo.html, and the hidden line must name the same page.
        Assert.Matches("UniWebView: shown file://\\S*promo.html", output);
        Assert.Matches("UniWebView: hidden file://\\S*promo.html", output);
    }

    [Fact]
    public void AboutUsPageIsFilledFromTheBackendDataBehindTheParentsLockAndEachSocialLinkOpensItsAddress()
    {
        // The two links stand side by side in their row, the first at the row's left edge.
        string output = new PlayerProcess().RunAnsweringParentsLock(Then("press CPAboutUsButton", "wait 1"), "wait 1", "show CPAboutUsConnectDescription", "tap 60 380", "tap 140 380");
        // The two taps hit the social links left to right, and the last regex needs their
        // addresses opened in that order.
        Assert.Matches("CPAboutUsConnectDescription position [^\\n]* active True", output);
        Assert.Contains("text = Follow us to hear about new games and updates.", output);
        Assert.Matches("OpenURL: https://example.org/video\\s[\\s\\S]*OpenURL: https://example.org/photos", output);
    }

    [Fact]
    public void SettingsToggleMusicAndThePromoSwitchAndResetClearsTheSavedGame()
    {
        PlayerProcess game = new PlayerProcess();
        // The tutorial is marked finished first, so the tutorial status of 0 found after the reset
        // comes from the reset.
        game.FinishTutorial();
        string saves = Path.Combine(game.DataPath, "SaveData");
        Directory.CreateDirectory(saves);
        // A saved map written before the run must be gone after the reset is confirmed.
        File.WriteAllText(Path.Combine(saves, "Map_01"), "{}");
        string output = game.Run(Then("press CPSettingsButton", "wait 1", "press CPSettingsMusicToggle", "wait 1", "press CPSettingsPromoToggle", "wait 1", "press CPSettingsReset", "wait 1", "press CPSettingsResetYes", "wait 1"));
        Assert.Contains("Sound mute: BackgroundMusicNormal", output);
        string prefs = File.ReadAllText(Path.Combine(game.DataPath, "PlayerPrefs.txt"));
        // PlayerPrefs.txt holds one tab-separated key and value per line, and the promo toggle
        // leaves ADS at 0.
        Assert.Contains("DPGameSettings.ADS\t0", prefs);
        Assert.Contains("TkTutorialStatus\t0", prefs);
        Assert.False(File.Exists(Path.Combine(saves, "Map_01")));
    }
}
