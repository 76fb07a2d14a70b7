/*
 * Loads the store scene additively and, once loading completes, finds a component for each of the
 * five view interfaces among the scene's root objects. It then marks those roots to survive scene
 * changes and resolves the promise with the views. A failure, from the scene missing to a view not
 * found, rejects the promise instead of throwing to the caller.
 */
using System;
using DRATEREX.IAP.Promises;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace DRATEREX.IAP.Overlay.UI
{
    /// <summary>
    /// Loads the store's UI scene next to the game's and keeps its objects across scene changes.
    /// </summary>
    public class IAPUILoader : IUILoader
    {
        /// <summary>
        /// The scene's name in the build.
        /// </summary>
        public const string SceneName = "IAPStore";

        public IPromise<IAPViews> LoadUI()
        {
            Promise<IAPViews> promise = new Promise<IAPViews>();
            AsyncOperation loading = SceneManager.LoadSceneAsync(SceneName, LoadSceneMode.Additive);
            // A null operation means the load could not start. The promise is returned already
            // rejected, so handlers added later run at once.
            if (loading == null)
            {
                promise.Reject(new InvalidOperationException("The scene " + SceneName + " is not in the build."));
                return promise;
            }

            loading.completed += operation =>
            {
                try
                {
                    GameObject[] roots = SceneManager.GetSceneByName(SceneName).GetRootGameObjects();
                    IAPViews views = new IAPViews
                    {
                        StarterUI = Find<IStarterUI>(roots),
                        StoreUI = Find<IStoreUI>(roots),
                        Popup = Find<IPopup>(roots),
                        Locker = Find<ILocker>(roots),
                        ScreenInfo = Find<IScreenInfo>(roots)
                    };
                    // Roots are kept only after all five views were found. A missing view throws
                    // before any root is kept.
                    foreach (GameObject root in roots)
                    {
                        UnityEngine.Object.DontDestroyOnLoad(root);
                    }

                    promise.Resolve(views);
                }
                catch (Exception e)
                {
                    promise.Reject(e);
                }
            };
            return promise;
        }

        private static T Find<T>(GameObject[] roots) where T : class
        {
            foreach (GameObject root in roots)
            {
                // Passing true also searches inactive objects, so views hidden in the scene are
                // still found. The first root holding a match wins.
                T view = root.GetComponentInChildren<T>(true);
                if (view != null)
                {
                    return view;
                }
            }

            throw new InvalidOperationException("The scene " + SceneName + " has no " + typeof(T).Name + ".");
        }
    }
}
