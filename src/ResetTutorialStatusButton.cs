/*
 * Draws a debug IMGUI button while the tutorial is incomplete, after InvokeHelper runs the
 * callback queued in Start. Pressing it marks the tutorial finished, loads the start scene and
 * destroys this object.
 */
using ZenvoRix;
using UnityEngine;

public class ResetTutorialStatusButton : MonoBehaviour
{
    private bool canShow;

    private void Start()
    {
        InvokeHelper.Invoke(() => 
        {
            ToggleOnCanShow();
        }, 2.0f);
    }

    private void ToggleOnCanShow()
    {
        canShow = true;
    }

    private void OnGUI()
    {
        if (canShow && TkDataManager.Instance.IsTutorialCompleted == false && GUI.Button(new Rect(0.0f, Screen.height * 0.75f, 200, 120), "Finish Tutoiral"))
        {
            // Cleared first so the button cannot fire again before Destroy takes effect at the end
            // of the frame.
            canShow = false;
            TkDataManager.Instance.FinishTutorial();
            Loader.LoadScene("start");
            Destroy(this.gameObject);
        }
    }
}
