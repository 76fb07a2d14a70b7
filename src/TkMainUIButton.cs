/*
 * Basic UI button carrying an inspector-set type that others can read.
 */
using UnityEngine;

public class TkMainUIButton : TKUIBasicButton
{
    [SerializeField]
    protected TkMainUIButtonType buttonType;
    public TkMainUIButtonType ButtonType
    {
        get
        {
            return buttonType;
        }
    }
}
