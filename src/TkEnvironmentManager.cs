using UnityEngine;

/// <summary>
/// holds environment class
/// </summary>
public class TkEnvironmentManager : MonoBehaviour, ITkMainGameComponent
{
    #region serialized field

    /// <summary>
    /// map object managers.
    /// </summary>
    [SerializeField]
    private TkEnvironmentObjectManager[] mapObjectManagers;

    /// <summary>
    /// environment decoration controller.
    /// </summary>
    [SerializeField]
    private TkEnvironmentDecorationController decorationsController;

    /// <summary>
    /// environment surroundings sound player.
    /// </summary>
    [SerializeField]
    private TkSoundHelper soundPlayer;

    #endregion serialized field

    #region private member

    /// <summary>
    /// instance
    /// </summary>
    private static TkEnvironmentManager _instance;

    /// <summary>
    /// Handle all hint features.
    /// </summary>
    private TkMapHintController hintController;

    /// <summary>
    /// Handle building area tracker.
    /// </summary>
    private TkChunksInBuildingAreaTracker buildingAreaChunksTracker;

    /// <summary>
    /// General Particle system
    /// </summary>
    private TkGeneralParticleHelper particleHelper;

    /// <summary>
    /// Building block manager
    /// </summary>
    private TkBuildingBlocksManager buildingBlockManager;

    #endregion private member

    #region properties & feilds

    /// <summary>
    /// Return TkEnvironmentManager singleton instance.
    /// </summary>
    public static TkEnvironmentManager Instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// building blocks manager.
    /// </summary>
    public TkBuildingBlocksManager BuildingBlocksManager
    {
        get
        {
            return buildingBlockManager;
        }
    }

    /// <summary>
    /// general particle helper.
    /// </summary>
    public TkGeneralParticleHelper ParticleHelper
    {
        get
        {
            return particleHelper;
        }
    }

    /// <summary>
    /// building area chunks tracker.
    /// </summary>
    public TkChunksInBuildingAreaTracker BuildingAreaChunksTracker
    {
        get
        {
            return buildingAreaChunksTracker;
        }
    }

    /// <summary>
    /// Map hints manager.
    /// </summary>
    public TkMapHintController HintController
    {
        get
        {
            return hintController;
        }
    }

    /// <summary>
    /// Environment surroundings sound player.
    /// </summary>
    public TkSoundHelper SoundPlayer
    {
        get
        {
            return soundPlayer;
        }
    }

    #endregion properties & feilds

    #region public method Initialise

    /// <summary>
    /// initalise environment and sets references
    /// </summary>
    public void Initialise()
    {
        // Only the first manager becomes the instance; duplicates skip setup.
        if (_instance == null)
        {
            _instance = this;
            SetupComponents();
        }
    }

    #endregion public method Initialise

    #region private method Initialise

    /// <summary>
    /// Setup all environment components.
    /// </summary>
    private void SetupComponents()
    {
        hintController = GetComponentInChildren<TkMapHintController>();
        buildingAreaChunksTracker = GetComponentInChildren<TkChunksInBuildingAreaTracker>();
        particleHelper = GetComponentInChildren<TkGeneralParticleHelper>();
        buildingBlockManager = GetComponentInChildren<TkBuildingBlocksManager>();

        // These child components are assumed present; a missing one throws here.
        hintController.Initialise();
        particleHelper.Initialise();
        soundPlayer.Initialise();

        // Built after the particle helper, which removing a block at the limit uses.
        buildingBlockManager.Initialise();

        InitialiseMapObjects();

        // The decoration controller is optional.
        if (decorationsController != null)
        {
            decorationsController.ToggleExtraDecorations();
        }
    }

    #endregion private method Initialise

    #region MonoBehaviour

    /// <summary>
    /// MonoBehaviour OnDestroy callback
    /// Clean singleton instance
    /// </summary>
    private void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }

    #endregion MonoBehaviour

    #region other

    /// <summary>
    /// showing particle at target position with width and length
    /// </summary>
    public void ShowParticleAt(TkParticleEnum name, Vector3 position, int length = 1, int width = 1)
    {
        particleHelper.ShowParticleAt(name, position, length, width);
    }

    /// <summary>
    /// initialise all map objects
    /// </summary>
    private void InitialiseMapObjects()
    {
        for (int i = 0; i < mapObjectManagers.Length; i++)
        {
            mapObjectManagers[i].Initialise();
        }
    }

    /// <summary>
    /// returns a certain manager which holds map objects
    /// </summary>
    public TkEnvironmentObjectManager GetMapObjectsManager(System.Type environmentObjectManagerType)
    {
        TkEnvironmentObjectManager manager = null;

        for (int i = 0; i < mapObjectManagers.Length; i++)
        {
            // Exact type match only; subclasses of the requested type are not returned.
            if (mapObjectManagers[i].GetType() == environmentObjectManagerType)
            {
                manager = mapObjectManagers[i];
                break;
            }
        }

        // Null when no manager of that type is set.
        return manager;
    }

    /// <summary>
    /// returns a certain map object
    /// </summary>
    public TkMapInitialisable GetMapObject(System.Type environmentObjectManagerType, System.Type targetObjectType)
    {
        TkMapInitialisable mapObject = null;

        TkEnvironmentObjectManager manager = GetMapObjectsManager(environmentObjectManagerType);

        if (manager != null)
        {
            mapObject = manager.GetMapObject(targetObjectType);
        }

        return mapObject;
    }

    #endregion other
}
