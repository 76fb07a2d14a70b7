using UnityEngine;

/// <summary>
/// Base of the debug buttons drawn with OnGUI: the button shows while CanShowButton allows it, and a
/// press calls OnButtonPressed.
/// </summary>
public class TkGUITestingButton : MonoBehaviour
{
    [SerializeField]
    private Rect buttonRect = new Rect(0f, 0f, 200f, 120f);

    [SerializeField]
    private string buttonText = "Test";

    protected virtual bool CanShowButton()
    {
        return true;
    }

    protected virtual void OnButtonPressed()
    {
    }

    private void OnGUI()
    {
        if (this.CanShowButton() && GUI.Button(this.buttonRect, this.buttonText))
        {
            this.OnButtonPressed();
        }
    }
}
