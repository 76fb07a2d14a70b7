/*
 * Relays Unity's renderer visibility callbacks as actions while checking is turned on, and always
 * records whether the object is in view.
 */
using UnityEngine;

public class TkVisibilityMessenger : MonoBehaviour
{
    public System.Action OnExitView;
    public System.Action OnEnteredView;

    private bool checkVisibility;
    /// <summary>
    /// False until Unity first reports the renderer becoming visible.
    /// </summary>
    private bool inView;

    private void OnBecameInvisible()
    {
        inView = false;

        if (checkVisibility && OnExitView != null)
        {
            OnExitView();
        }
    }

    private void OnBecameVisible()
    {
        inView = true;

        if (checkVisibility && OnEnteredView != null)
        {
            OnEnteredView();
        }
    }

    public void StartCheckingVisibility()
    {
        checkVisibility = true;
    }

    public void StopCheckingVisibility()
    {
        checkVisibility = false;
    }

    public bool IsInView()
    {
        return inView;
    }
}
