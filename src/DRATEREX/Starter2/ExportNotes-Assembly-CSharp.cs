using DRATEREX.Starter2.Core;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace DRATEREX.Starter2
{
  public class DPStarter : MonoBehaviour
  {
    private static DPStarter instance;
    [SerializeField]
    private EventSystem eventSystem;
    [SerializeField]
    private AudioListener audioListener;
    [SerializeField]
    private DPStarterPlayer player;
    [SerializeField]
    private DPStarterFader backgroundFader;
    [SerializeField]
    private DPStarterBuildPlatformSpecification buildPlatformSpecification;
    private DPStarter.DPStarterState state;
    private bool isReleasePending;

    public event Action OnReleaseStart;

    public event Action OnReleaseComplete
    {
      add
      {
        // Removing before adding keeps each handler registered at most once, so subscribing twice
        // still calls it only once.
        DPStarter.onReleaseComplete -= value;
        DPStarter.onReleaseComplete += value;
      }
      remove
      {
        DPStarter.onReleaseComplete -= value;
      }
    }

    /// <summary>
    /// This is static so listeners outlive this component, which is destroyed when its own scene
    /// unloads; the unload handler is static for the same reason.
    /// </summary>
    private static event Action onReleaseComplete;

    public static DPStarter Instance
    {
      get
      {
        return DPStarter.instance;
      }
    }

    public static bool IsPresent
    {
      get
      {
        return DPStarter.instance != null;
      }
    }

    public bool IsReleasePending
    {
      get
      {
        return this.isReleasePending;
      }
    }

    private void Awake()
    {
      if (DPStarter.instance != null)
      {
        DPStarterLogHelper.LogError("More than one DPStarter instance detected. Quitting.");
        Application.Quit();
        return;
      }
      DPStarterLogHelper.Log("Initializing.");
      DPStarter.instance = this;
      // This moves the event system out of this scene, so it survives the unload at the end of the
      // release.
      UnityEngine.Object.DontDestroyOnLoad((UnityEngine.Object) this.eventSystem.gameObject);
      this.state = DPStarter.DPStarterState.Busy;
      this.player.Initialize();
      this.player.OnComplete += new Action(this.HandleOnPlayerComplete);
    }

    private void Start()
    {
      DPStarterLogHelper.Log("Starting build platform specification.");
      this.buildPlatformSpecification.OnProcessBuildPlatformPostSteps += new Action(this.BuildPlatformSpecification_OnProcessBuildPlatformPostSteps);
      this.buildPlatformSpecification.Initialize();
    }

    private void OnDestroy()
    {
      DPStarter.instance = (DPStarter) null;
    }

    private void BuildPlatformSpecification_OnProcessBuildPlatformPostSteps()
    {
      DPStarterLogHelper.Log("Playing.");
      this.player.Play();
    }

    private void HandleOnPlayerComplete()
    {
      // Turned off before the next scene loads, so only one listener is active if that scene
      // brings its own.
      this.audioListener.enabled = false;
      this.StartCoroutine(this.LoadNextSceneRoutine());
    }

    private IEnumerator LoadNextSceneRoutine()
    {
      DPStarterLogHelper.Log("Loading the next scene.");
      // Loaded additively so this scene stays visible until the fade-out and its own unload.
      AsyncOperation loading = SceneManager.LoadSceneAsync(this.GetNextSceneIndex(), LoadSceneMode.Additive);
      while (!loading.isDone)
        yield return (object) loading;
      this.state = DPStarter.DPStarterState.Idle;
      DPStarterLogHelper.Log("Loading completed. Waiting to be released.");
    }

    private int GetNextSceneIndex()
    {
      // This needs a loaded scene named "DPStarter"; for example, build index 0 gives next index
      // 1.
      return SceneManager.GetSceneByName(typeof (DPStarter).Name).buildIndex + 1;
    }

    public void Release()
    {
      // isReleasePending is never reset, so only the first call starts a release.
      if (this.isReleasePending)
      {
        DPStarterLogHelper.Log("Release is already pending.");
        return;
      }
      DPStarterLogHelper.Log("Trying to release.");
      this.isReleasePending = true;
      this.StartCoroutine(this.ReleaseRoutine());
    }

    private IEnumerator ReleaseRoutine()
    {
      // Release may be called while the next scene is still loading; only the end of the loading
      // routine sets Idle, since Awake starts in Busy.
      while (this.state != DPStarter.DPStarterState.Idle)
      {
        yield return (object) null;
      }
      DPStarterLogHelper.Log("Releasing.");
      this.state = DPStarter.DPStarterState.Releasing;
      // The scene unloads only after the 1.6-second fade completes; OnReleaseStart fires right
      // away.
      this.backgroundFader.FadeOut(1.6f, new Action(this.HandleOnBackgroundFadeOutComplete));
      if (this.OnReleaseStart != null)
      {
        this.OnReleaseStart();
      }
    }

    private void HandleOnBackgroundFadeOutComplete()
    {
      DPStarterLogHelper.Log("Background fade out complete.");
      SceneManager.sceneUnloaded -= new UnityAction<Scene>(DPStarter.SceneManager_sceneUnloaded);
      // Removed first so a repeated fade callback cannot register the unload handler twice.
      SceneManager.sceneUnloaded += new UnityAction<Scene>(DPStarter.SceneManager_sceneUnloaded);
      SceneManager.UnloadSceneAsync(typeof (DPStarter).Name);
    }

    private static void SceneManager_sceneUnloaded(Scene scene)
    {
      // sceneUnloaded fires for every scene, so this reacts only to the scene whose name equals
      // the class name "DPStarter".
      if (!(scene.name == typeof (DPStarter).Name))
        return;
      SceneManager.sceneUnloaded -= new UnityAction<Scene>(DPStarter.SceneManager_sceneUnloaded);
      DPStarterLogHelper.Log("Release complete.");
      if (DPStarter.onReleaseComplete == null)
        return;
      DPStarter.onReleaseComplete();
      // Cleared after the call, so each listener is notified once per release.
      DPStarter.onReleaseComplete = (Action) null;
    }

    private enum DPStarterState
    {
      Idle,
      Busy,
      Releasing,
    }
  }
}

namespace DG.Tweening
{
  public static class DOTweenAnimationExtensions
  {
    public static bool IsSameOrSubclassOf<T>(this Component t)
    {
      // Is true when the component is T, derives from it or implements it; it is false for null.
      return (object) t is T;
    }
  }
}

public class TKAlienAnimationClipName
{
  public const string HideIdle = "Hide Idle";
  public const string JumpInside = "Jump inside";
  public const string Run = "Run";
  public const string JumpOut = "Surprised + Jump out";
}

/// <summary>
/// State IDs: 1 hide idle, 2 jump in, 3 run, 4 jump out. Run leads to jump in, jump in to hide
/// idle, jump out to run.
/// </summary>
public class TKFSMStateAlien_JumpIn : TkFSMState
{
  private float startTime;
  private float jumpInAnimationLength;
  private TkAnimalBase animal;

  public TKFSMStateAlien_JumpIn(TkAnimalBase animal)
  {
    this.stateID = 2;
    this.animal = animal;
  }

  public override void DoBeforeEntering<T>(T tObject)
  {
    this.startTime = Time.time;
    ((TkAlienSoundHelper) this.animal.AnimalSoundHelper).PlayJumpInsideSound();
    this.animal.AnimalAnimationPlayer.Play("Jump inside");
    bool flag = this.animal.AnimalAnimationPlayer.TryGetClipLength("Jump inside", out this.jumpInAnimationLength);
  }

  public override void Execute()
  {
    // The state stays until strictly more than the clip length has passed since entering.
    if ((double) Time.time <= (double) this.startTime + (double) this.jumpInAnimationLength)
      return;
    this.SwitchToHideIdle();
  }

  public override void DoBeforeLeaving()
  {
  }

  private void SwitchToHideIdle()
  {
    this.animal.AnimalFsmHelper.FsmSystem.PerformTransition<object>(1);
  }
}

public class TKFSMStateAlien_JumpOut : TkFSMState
{
  private float startTime;
  private float jumpOutAnimationLength;
  private TkAnimalBase animal;

  public TKFSMStateAlien_JumpOut(TkAnimalBase animal)
  {
    this.stateID = 4;
    this.animal = animal;
  }

  public override void DoBeforeEntering<T>(T tObject)
  {
    this.startTime = Time.time;
    ((TkAlienSoundHelper) this.animal.AnimalSoundHelper).PlayJumpOutsideSound();
    this.animal.AnimalAnimationPlayer.Play("Surprised + Jump out");
    if (this.animal.AnimalAnimationPlayer.TryGetClipLength("Surprised + Jump out", out this.jumpOutAnimationLength))
      return;
    Debug.LogError((object) "Can not get clip:Surprised + Jump out");
  }

  public override void Execute()
  {
    if ((double) Time.time <= (double) this.startTime + (double) this.jumpOutAnimationLength)
      return;
    this.SwitchToRun();
  }

  public override void DoBeforeLeaving()
  {
  }

  private void SwitchToRun()
  {
    this.animal.AnimalFsmHelper.FsmSystem.PerformTransition<object>(3);
  }
}

public class TKFSMStateAlien_Run : TkFSMState
{
  private TkAnimalBase animal;

  public TKFSMStateAlien_Run(TkAnimalBase animal)
  {
    this.stateID = 3;
    this.animal = animal;
  }

  public override void DoBeforeEntering<T>(T tObject)
  {
    this.animal.AnimalAnimationPlayer.Play("Run");
    this.animal.AnimalNavMeshHelper.ToggleStopAgent(false);
    this.animal.AnimalNavMeshHelper.FindNewTarget();
  }

  public override void Execute()
  {
    if (!this.animal.AnimalNavMeshHelper.IsArrivedDestination(true))
      return;
    this.SwitchToJumpIn();
    // The agent is stopped on arrival so the alien stays put while jumping in; Run restarts it
    // when entered.
    this.animal.AnimalNavMeshHelper.ToggleStopAgent(true);
  }

  public override void DoBeforeLeaving()
  {
  }

  private void SwitchToJumpIn()
  {
    this.animal.AnimalFsmHelper.FsmSystem.PerformTransition<object>(2);
  }
}
