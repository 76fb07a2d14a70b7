using Xunit;

/// <summary>
/// The boot and title scenes, run through the start program as a player runs them.
/// </summary>
public class TitleTests
{
    [Fact]
    public void BootReleasesIntoTheTitleAndTheStartButtonShows()
    {
        string output = new PlayerProcess().Run("wait 12", "show StartButton");
        Assert.Contains("[DPBase] Utilities and modules launched.", output);
        Assert.Contains("[DPStarter] Background fade out complete.", output);
        Assert.Contains("IntroCanvas/StartButton position (640.00, 160.00, 0.00) active True", output);
    }
}
