namespace DRATEREX.Base.SoundManager
{
    /// <summary>
    /// The framework's sound namespace; the settings screen imports it, and the game's own sound
    /// manager (TkGlobalSoundManager) does the playing.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
