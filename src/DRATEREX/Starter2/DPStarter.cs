/*
 * Runs a startup sequence: after the build platform specification reports its post steps, the
 * player plays, and when it completes the next scene by build index is loaded additively. The
 * component then sits idle until Release is called, which waits for that idle state, fades the
 * background out and unloads the component's own scene. A static completion event fires once that
 * unload is observed, then drops its subscribers. A static field holds the single live instance.
 */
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

    /// <summary>
    /// Removing before adding keeps a handler from being subscribed twice; handlers live in a
    /// static event so they outlast this instance, which is destroyed when its scene unloads.
    /// </summary>
    public event Action OnReleaseComplete
    {
      add
      {
        DPStarter.onReleaseComplete -= value;
        DPStarter.onReleaseComplete += value;
      }
      remove
      {
        DPStarter.onReleaseComplete -= value;
      }
    }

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
      // A second instance quits the application instead of replacing the first, so the static
      // reference stays on the original.
      if (DPStarter.instance != null)
      {
        DPStarterLogHelper.LogError("More than one DPStarter instance detected. Quitting.");
        Application.Quit();
        return;
      }
      DPStarterLogHelper.Log("Initializing.");
      DPStarter.instance = this;
      // Keeps the event system alive after this component's scene is unloaded during release.
      UnityEngine.Object.DontDestroyOnLoad(this.eventSystem.gameObject);
      // Busy makes ReleaseRoutine wait until the next scene has finished loading.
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
      DPStarter.instance = null;
    }

    private void BuildPlatformSpecification_OnProcessBuildPlatformPostSteps()
    {
      DPStarterLogHelper.Log("Playing.");
      this.player.Play();
    }

    private void HandleOnPlayerComplete()
    {
      this.audioListener.enabled = false;
      this.StartCoroutine(this.LoadNextSceneRoutine());
    }

    private IEnumerator LoadNextSceneRoutine()
    {
      DPStarterLogHelper.Log("Loading the next scene.");
      // Additive loading leaves this scene in place until the release path unloads it.
      AsyncOperation loading = SceneManager.LoadSceneAsync(this.GetNextSceneIndex(), LoadSceneMode.Additive);
      while (!loading.isDone)
        yield return loading;
      this.state = DPStarter.DPStarterState.Idle;
      DPStarterLogHelper.Log("Loading completed. Waiting to be released.");
    }

    private int GetNextSceneIndex()
    {
      // Relies on the scene being named after this class; for example, if that scene has build
      // index 0, index 1 is loaded.
      return SceneManager.GetSceneByName(typeof (DPStarter).Name).buildIndex + 1;
    }

    public void Release()
    {
      // Later calls are ignored, and the flag is never reset, so this instance starts a release at
      // most once.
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
      // Release may be called while loading is still running, so this checks the state once per
      // frame until it is Idle.
      while (this.state != DPStarter.DPStarterState.Idle)
      {
        yield return null;
      }
      DPStarterLogHelper.Log("Releasing.");
      this.state = DPStarter.DPStarterState.Releasing;
      this.backgroundFader.FadeOut(1.6f, new Action(this.HandleOnBackgroundFadeOutComplete));
      // OnReleaseStart is raised as soon as the fade begins, not when it ends.
      if (this.OnReleaseStart != null)
      {
        this.OnReleaseStart();
      }
    }

    private void HandleOnBackgroundFadeOutComplete()
    {
      DPStarterLogHelper.Log("Background fade out complete.");
      // Removing first prevents a duplicate subscription if this handler runs again.
      SceneManager.sceneUnloaded -= new UnityAction<Scene>(DPStarter.SceneManager_sceneUnloaded);
      SceneManager.sceneUnloaded += new UnityAction<Scene>(DPStarter.SceneManager_sceneUnloaded);
      SceneManager.UnloadSceneAsync(typeof (DPStarter).Name);
    }

    /// <summary>
    /// Static so it can still run after this instance has been destroyed with its scene; unloads of
    /// other scenes are ignored.
    /// </summary>
    private static void SceneManager_sceneUnloaded(Scene scene)
    {
      if (!(scene.name == typeof (DPStarter).Name))
        return;
      SceneManager.sceneUnloaded -= new UnityAction<Scene>(DPStarter.SceneManager_sceneUnloaded);
      DPStarterLogHelper.Log("Release complete.");
      if (DPStarter.onReleaseComplete == null)
        return;
      DPStarter.onReleaseComplete();
      // Clearing the event after invoking it means each completion handler runs only once.
      DPStarter.onReleaseComplete = null;
    }

    private enum DPStarterState
    {
      Idle,
      Busy,
      Releasing,
    }
  }
}
