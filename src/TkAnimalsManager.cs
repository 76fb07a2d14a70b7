using UnityEngine;

/// <summary>
/// holds animals data
/// </summary>
public class TkAnimalsManager : MonoBehaviour, ITkMainGameComponent
{
    #region SerializeField

    /// <summary>
    /// animal sound helper
    /// </summary>
    [SerializeField]
    private TkSoundHelper soundHelper;

    #endregion SerializeField

    #region private

    /// <summary>
    /// animal waypoints manager
    /// </summary>
    private TkWayPointsManager wayPointsManager;

    /// <summary>
    /// animal animation name helper
    /// </summary>
    private TkAnimalAnimationNameHelper animationNameHelper;

    /// <summary>
    /// animals array
    /// </summary>
    private TkAnimalBase[] animals;

    #endregion private

    #region properties

    /// <summary>
    /// instance
    /// </summary>
    public static TkAnimalsManager Instance
    {
        get;
        private set;
    }

    /// <summary>
    /// sound helper
    /// </summary>
    public TkSoundHelper SoundHelper
    {
        get
        {
            return soundHelper;
        }
    }

    #endregion properties

    #region Initialise

    /// <summary>
    /// initialises
    /// </summary>
    public void Initialise()
    {
        // Only the first manager becomes the instance; later calls and duplicates do nothing.
        if (Instance == null)
        {
            Instance = this;
            animationNameHelper = new TkAnimalAnimationNameHelper();
            wayPointsManager = GetComponentInChildren<TkWayPointsManager>();
            animals = GetComponentsInChildren<TkAnimalBase>();
            Setup();

            // Animals start disabled in Setup; only those whose current point type is
            // AlienRunPosition are shown at start.
            EnableSpecificAnimals(TkPointType.AlienRunPosition);
        }
    }

    /// <summary>
    /// singleton cleanup
    /// </summary>
    private void OnDestroy()
    {
        Instance = null;
    }

    /// <summary>
    /// sets up data
    /// </summary>
    private void Setup()
    {
        if (wayPointsManager != null)
        {
            wayPointsManager.Initialise();
        }

        if (soundHelper != null)
        {
            soundHelper.Initialise();
        }

        // set up animals, disable all of them by default
        foreach (TkAnimalBase animal in animals)
        {
            animal.Initialise(soundHelper);
            animal.SetWayPointsManager(wayPointsManager);
            // Everything starts inactive; the EnableSpecificAnimals calls turn groups back on.
            animal.gameObject.SetActive(false);
        }
    }

    #endregion Initialise

    #region private methods

    /// <summary>
    /// enables inactive animals whose current point matches the point type
    /// </summary>
    /// <param name="pointType"></param>
    public void EnableSpecificAnimals(TkPointType pointType)
    {
        for (int i = 0; i < animals.Length; i++)
        {
            TkAnimalBase animal = animals[i];

            // Already active animals and those without a nav mesh helper are skipped.
            if (CheckAnimalCurrentPoint(animal, pointType))
            {
                animal.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// enables all animals that relates to tutorial
    /// </summary>
    public void EnableAllAnimalsRelateToTutorial()
    {
        // Adds the animals placed next to the wall machine.
        EnableSpecificAnimals(TkPointType.NextToWallMachine);
    }

    /// <summary>
    /// checks animal current point against point type to see if it should be active or not
    /// </summary>
    private static bool CheckAnimalCurrentPoint(TkAnimalBase animal, TkPointType pointType)
    {
        bool check = false;

        if (animal.gameObject.activeSelf == false && animal.AnimalNavMeshHelper != null && animal.AnimalNavMeshHelper.CurrentPointType == pointType)
        {
            check = true;
        }

        return check;
    }

    #endregion private methods
}
