using UnityEngine;

/// <summary>
/// controller to start tutorial or normal mode
/// </summary>
public class TkGameFlowManager : MonoBehaviour, ITkMainGameComponent
{
    #region private

    /// <summary>
    /// tutorial flow controller
    /// </summary>
    [SerializeField]
    private TkTutorialGameFlowController tutorialGameFlow;

    /// <summary>
    /// normal game flow controller
    /// </summary>
    [SerializeField]
    private TkNormalGameFlowController normalGameFlow;

    #endregion private

    /// <summary>
    /// initialises data and starts game
    /// </summary>
    public void Initialise()
    {
        bool isTutorialCompleted = TkDataManager.Instance.IsTutorialCompleted;

        // NORMAL
        normalGameFlow.Initialise(false);
        normalGameFlow.OnGameFlowComplete += OnNormalGameFlowCompleted;

        if (isTutorialCompleted)
        {
            normalGameFlow.SetUpAndStartNormalGameFlow();
        }
        else
        {
            // The normal flow is not started here; it continues once the tutorial completes.
            tutorialGameFlow.Initialise(true);
            tutorialGameFlow.OnGameFlowComplete += OnTutorialGameFlowCompleted;
            Debug.Log("TkGameFlowManager : STARTING TUTORIAL");
        }
    }

    /// <summary>
    /// when destroyed
    /// </summary>
    private void OnDestroy()
    {
        // The handlers removed here are not all the ones added in Initialise.
        normalGameFlow.OnGameFlowComplete -= OnTutorialGameFlowCompleted;
        tutorialGameFlow.OnGameFlowComplete -= OnTutorialGameFlowCompleted;
    }

    /// <summary>
    /// on tutorial completed
    /// start next game flow
    /// </summary>
    private void OnTutorialGameFlowCompleted()
    {
        tutorialGameFlow.OnGameFlowComplete -= OnTutorialGameFlowCompleted;
        tutorialGameFlow.DestroyGameStages();

        // The normal flow moves on from its current state rather than being set up from the start.
        normalGameFlow.GoToNextState();
        // Keeps a single subscription to normal completion, which Initialise already added.
        normalGameFlow.OnGameFlowComplete -= OnNormalGameFlowCompleted;
        normalGameFlow.OnGameFlowComplete += OnNormalGameFlowCompleted;
    }

    /// <summary>
    /// when normal game flow completed
    /// at this point there is no other flow
    /// so it restarts normal game flow
    /// </summary>
    private void OnNormalGameFlowCompleted()
    {
        // The normal flow loops for the rest of the session.
        normalGameFlow.RestartGameFlow();
    }
}
