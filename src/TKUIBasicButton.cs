/*
 * Shows a pressed sprite on the first child Image while the button is pressed, and restores that
 * Image's starting sprite afterwards, through the press-effect hooks of the base pressable object.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TKUIBasicButton : TkUIPressableObject
{
    #region Editor_Variables
    [SerializeField]
    private Sprite pressedSprite = null;
    #endregion //Editor_Variables

    #region Protected_Variables
    protected Image mainImage = null;
    protected Sprite defaultSprite = null;
    #endregion //Protected_Variables

    #region Public_Methods
    public override void Initialise()
    {
        mainImage = GetComponentInChildren<Image>();
        // This sprite is captured before base initialisation, and StopPressedEffect restores
        // exactly this sprite. Both effects do nothing until these fields are set.
        defaultSprite = mainImage.sprite;
        base.Initialise();
    }
    #endregion //Public_Methods

    #region Protected_Methods
    protected override void PlayPressedEffect()
    {
        if (pressedSprite != null && mainImage != null)
        {
            mainImage.sprite = pressedSprite;
        }
    }

    protected override void StopPressedEffect()
    {
        if (defaultSprite != null && mainImage != null)
        {
            mainImage.sprite = defaultSprite;
        }
    }
    #endregion //Protected_Methods
}
