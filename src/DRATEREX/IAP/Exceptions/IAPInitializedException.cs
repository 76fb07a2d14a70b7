using System;

namespace DRATEREX.IAP.Exceptions
{
    /// <summary>
    /// Thrown when IAP.Initialize is called a second time.
    /// </summary>
    public class IAPInitializedException : Exception
    {
        public IAPInitializedException() : base("The IAP module is already initialized.")
        {
        }
    }
}
