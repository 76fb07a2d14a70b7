/*
 * Delete toggle for map selection with no pressed effects; its image swaps between the default
 * sprite and a delete-mode sprite to show the mode.
 */
using UnityEngine;

public class TkMapSelectionDeleteButton : TkUIIntroBasicButton
{
    [SerializeField]
    private Sprite deleteModeSprite;

    protected override void StopPressedEffect()
    {
    }

    protected override void PlayPressedEffect()
    {
    }

    public void ToggleDeleteModeSprite(bool on)
    {
        if (on == false)
        {
            mainImage.sprite = defaultSprite;
        }
        else
        {
            mainImage.sprite = deleteModeSprite;
        }
    }
}
