using UnityEngine;

public class TkMapHintController : MonoBehaviour
{
    private Camera hintCamera = null;
    private TkMapHintObject[] hintObjects = null;
    
    /// <summary>
    /// Sets up the map hint controller.
    /// </summary>
    public void Initialise()
    {
        hintCamera = GetComponentInChildren<Camera>();
        hintObjects = GetComponentsInChildren<TkMapHintObject>();
        
        // Subscribes through the UI manager singleton, so that manager must exist before
        // Initialise.
        TkUIManager.Instance.TutorialScreen.OnStartShowTutorialScreenAction += ShowHintObject;
        TkUIManager.Instance.TutorialScreen.OnCompletedHideTutorialScreenAction += HideHintObject;
    }

    private void OnDestroy() {
        // The UI manager may already be gone during scene teardown.
        if(TkUIManager.Instance != null) {
            TkUIManager.Instance.TutorialScreen.OnStartShowTutorialScreenAction -= ShowHintObject;
            TkUIManager.Instance.TutorialScreen.OnCompletedHideTutorialScreenAction -= HideHintObject;
        }
    }

    /// <summary>
    /// Turn on hint visual for target hint type.
    /// </summary>
    /// <param name="hintType">Configurated map hint type we require.</param>
    /// <param name="targetTexture">Target map tutorial UI screen texture.</param>
    private void ShowHintObject(MapHintType hintType, RenderTexture targetTexture) {
        // Find the hint object
        for(int i = 0; i < hintObjects.Length; i++) {
            // Only the first object of the matching type is shown.
            if(hintObjects[i].HintType == hintType) {
                hintObjects[i].ToggleHint(true);
                break;
            }
        }
        
        // Setup the target image to draw the hint object image on to
        hintCamera.targetTexture = targetTexture;
        // The camera renders only while a hint is shown, so it costs nothing otherwise.
        hintCamera.enabled = true;
    }

    private void HideHintObject() {
        // Turn off any hint objects and reset the target image
        for(int i = 0; i < hintObjects.Length; i++) {
            // Every hint is turned off, not just the one shown, so no stale hint remains.
            hintObjects[i].ToggleHint(false);
        }

        hintCamera.targetTexture = null;
        hintCamera.enabled = false;
    }
}
