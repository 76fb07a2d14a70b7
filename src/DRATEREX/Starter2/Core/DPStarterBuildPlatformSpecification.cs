using System;
using DRATEREX.Deploy.Platforms;
using DRATEREX.Deploy.Runtime;
using UnityEngine;

namespace DRATEREX.Starter2.Core
{
    /// <summary>
    /// The platform's own start steps, run before the splash plays; OnProcessBuildPlatformPostSteps
    /// reports them done.
    /// </summary>
    public class DPStarterBuildPlatformSpecification : MonoBehaviour
    {
        public event Action OnProcessBuildPlatformPostSteps;

        /// <summary>
        /// A desktop build has no steps of its own, so they end at once.
        /// </summary>
        public void Initialize()
        {
            IPlatform platform = BuildChecker.GetPlatform();
            DPStarterLogHelper.Log("Build platform: " + platform.GetType().Name);
            if (this.OnProcessBuildPlatformPostSteps != null)
            {
                this.OnProcessBuildPlatformPostSteps();
            }
        }
    }
}
