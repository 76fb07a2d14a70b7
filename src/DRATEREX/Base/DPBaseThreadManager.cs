using System;
using System.Threading.Tasks;

namespace DRATEREX.Base
{
    /// <summary>
    /// Runs work off the main thread; only for work that touches no engine object.
    /// </summary>
    public static class DPBaseThreadManager
    {
        /// <summary>
        /// Queues the action on the thread pool; an exception it throws is logged, not rethrown.
        /// </summary>
        public static void RunAsync(Action action)
        {
            Task.Run(() =>
            {
                try
                {
                    action();
                }
                catch (Exception exception)
                {
                    DPLogger.Log(typeof(DPBaseThreadManager).Name, exception.ToString());
                }
            });
        }
    }
}
