using UnityEngine;
using ZenvoRix.Promises;
using ZenvoRix;

namespace ZenvoRix {
        /**
         * The loader is responsible for loading scenes with an animated transition between them.
         * In order to have a moment of blank time, the loader loads a temporary empty scene in between.
         *
         * It raises events during the sequence, e.g. OnLoadAnimationInComplete, which gets called after the animation-in has completed,
         * and OnLoadSequenceComplete, which is called when the new scene has been loaded.
         */
        public class Loader : MonoBehaviour {

            /// <summary>
            /// Every loader event passes the loader instance that raised it, so one handler can
            /// serve several events.
            /// </summary>
            public delegate void EventHandler(Loader loader);
            public delegate bool ExternalLoadCompleteCheck();
            public static bool useASync = true;
            public static string loadingSceneName = "loader";

            /// <summary>
            /// States advance only forward, AnimatingIn through AnimatingOut; Update acts only on
            /// the three loading and waiting states.
            /// </summary>
            private enum State {AnimatingIn = 0, LoadingEmpty = 1, LoadingScene = 2, WaitingToAnimateOut = 3, AnimatingOut = 4};
            private State state;
            /// <summary>
            /// These fields are static so LoadScene can set them before any loader instance exists.
            /// </summary>
            private static string nextScene;
            private static bool loading = false;
            private static bool isReadyToAnimateOut = false;
            private static AsyncOperation loadingOperation;

            /**
             * Start event. Called when the load sequence has started.
             */
            public static event EventHandler OnStartLoadSequence;

            /**
             * Load Animation In Complete event. Called when animated the loader scene in is complete, right before the empty scene gets loaded.
             */
            public static event EventHandler OnLoadAnimationInComplete;

            /**
             * Load Sequence Complete event. Called when the new scene is done loading.
             */
            public static event EventHandler OnLoadSequenceComplete;

            /**
             * Load Animation Out Complete event. Called when animated the loader scene out is complete, right after LoadSequenceComplete.
             */
            public static event EventHandler OnLoadAnimationOutComplete;

            /**
             * External Load Complete event. Called if you, the programmer, want to add more hooks. External load complete should return true if the scene is ready to animate out.
             */
            public static event ExternalLoadCompleteCheck externalLoadCompleteCheck;

            public static void LoadScene (string sceneName) {
                // A second request while loading is ignored, so a sequence must finish (loading
                // cleared in OnAnimatedOut) before another can start.
                if (loading) {
                    return;
                }
                nextScene = sceneName;
                loading = true;
                if (useASync) {	// don't wait until next frame
                    // A new additive load of the loader scene starts only when no earlier
                    // operation is still running.
                    if (loadingOperation == null || loadingOperation.isDone) {
                        loadingOperation = UnityLoader.LoadLevelAdditiveAsync(loadingSceneName);
                    }
                } else {
                    UnityLoader.LoadLevelAdditive(loadingSceneName);
                }
            }

            /**
             * Start the load sequence by animating the loader in.
             */
            void Start () {
                Debug.Log ("Start loader");
                if (OnStartLoadSequence != null) {
                    OnStartLoadSequence (this);
                }
                // persist loader
                GameObject.DontDestroyOnLoad (gameObject);

                // Animate the loader in, and then load an empty scene.
                state = State.AnimatingIn;
                // Sampling right after Play applies the first animation frame now, so the overlay
                // doesn't flash its unanimated pose for a frame.
                GetComponent <Animation>().Play ();
                GetComponent <Animation>().Sample ();
            }

            private void OnAnimatedIn () {
                // Speed 0 freezes the overlay at its fully shown pose while scenes load; Update
                // restores speed 1 to play the rest as the animate-out.
                AnimationHelper.SetPlaySpeed (GetComponent <Animation>(), 0);
                state = State.LoadingEmpty;
                if (OnLoadAnimationInComplete != null) {
                    OnLoadAnimationInComplete (this);
                }
                // The empty scene replaces every scene but this object, which survives through
                // DontDestroyOnLoad. Its operation is stored, so LoadingEmpty waits for it.
                loadingOperation = UnityLoader.LoadLevelAsync ("empty");
            }

            private void OnAnimatedOut () {
                // Cleared before the event so handlers may start the next load at once.
                loading = false;
                if (OnLoadAnimationOutComplete != null) {
                    OnLoadAnimationOutComplete (this);
                }
                Destroy (gameObject);
            }

        /**
         * Update.
         */
        void Update () {
            switch (state) {
            case State.LoadingEmpty:
                // In sync mode loadingOperation may be null, which counts as done.
                if (loadingOperation == null || loadingOperation.isDone)	// done loading empty level
                {
                    state = State.LoadingScene;
                    if (useASync) {
                        loadingOperation = UnityLoader.LoadLevelAsync(nextScene);
                    } else {
                        UnityLoader.LoadLevel (nextScene);
                    }
                }
                break;
            case State.LoadingScene:
                // In sync mode the scene loaded in the previous branch, so this passes on the next
                // frame.
                if (loadingOperation == null || loadingOperation.isDone)	// done loading the scene
                {
                    state = State.WaitingToAnimateOut;
                    if (OnLoadSequenceComplete != null) {
                        OnLoadSequenceComplete (this);
                    }
                }
                break;
            case State.WaitingToAnimateOut:
                // The overlay stays frozen until AnimateOut is called; the flag is reset once
                // used, so later sequences wait for their own call.
                if (isReadyToAnimateOut) {
                    isReadyToAnimateOut = false;
                    state = State.AnimatingOut;
                    AnimationHelper.SetPlaySpeed (GetComponent <Animation>(), 1);
                }
                break;
            }
        }
        /// <summary>
        /// Lets the newly loaded scene decide when the overlay may hide, e.g. after its own setup.
        /// </summary>
        public static void AnimateOut () {
            isReadyToAnimateOut = true;
        }
            public static bool IsLoading () {
                return loading;
            }
            public static string GetLoadingScene () {
                return nextScene;
            }

        }
}
