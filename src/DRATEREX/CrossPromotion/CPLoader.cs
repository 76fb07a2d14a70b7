/*
 * Loads the CPMain scene additively as a module, running the load through a DPBaseTask coroutine.
 * The on-screen flag is static, so all loaders share it, and it is set only through the write-only
 * SetIsModuleOnScreen.
 */
namespace DRATEREX.CrossPromotion
{
    using DRATEREX.Base;
    using System.Collections;
    using UnityEngine;
    using UnityEngine.SceneManagement;

    public class CPLoader : IDPBaseModuleProxy
    {
        private bool isCPSceneLoading;

        private bool isCPSceneloaded;

        private static bool setIsModuleOnScreen;

        public string GetModuleKey()
        {
            return "DPCrosspromotion";
        }

        public static bool SetIsModuleOnScreen
        {
            set
            {
                setIsModuleOnScreen = value;
            }
        }

        public bool IsModuleOnScreen()
        {
            return setIsModuleOnScreen;
        }

        public void LoadAndInitializeModule()
        {
            // Skips the load when one is already under way or CPMain is already loaded.
            if (this.isCPSceneLoading == false)
            {
                if (SceneManager.GetSceneByName("CPMain").isLoaded == false)
                {
                    DPBaseTask cpModuleLoadAndInitTask = new DPBaseTask(this.CheckIfModuleSceneIsLoaded(), true);
                }
            }
        }

        private IEnumerator CheckIfModuleSceneIsLoaded()
        {
            AsyncOperation async = SceneManager.LoadSceneAsync("CPMain", LoadSceneMode.Additive);
            // Set once the load has started and cleared when it finishes; the guard above reads
            // this flag.
            this.isCPSceneLoading = true;
            while (!async.isDone)
            {
                yield return null;
            }

            this.isCPSceneLoading = false;
        }
    }
}
