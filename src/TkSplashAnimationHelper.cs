/*
 * Plays the game-logo sound through the intro's sound helper; needs TkIntro.Instance set.
 */
using UnityEngine;

public class TkSplashAnimationHelper : MonoBehaviour
{
    private void OnShownGameLogo()
    {
        TkIntro.Instance.SoundHelper.PlaySound("ui_game_logo");
    }
}
