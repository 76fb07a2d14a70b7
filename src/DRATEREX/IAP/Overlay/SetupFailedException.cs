/*
 * Carries the InitializeIAPBaseError from a failed IAPBase setup; Flow reads it back through Error
 * and passes it to its client.
 */
using System;

namespace DRATEREX.IAP.Overlay
{
    public class SetupFailedException : Exception
    {
        private readonly Base.InitializeIAPBaseError _error;

        public SetupFailedException(Base.InitializeIAPBaseError error)
        {
            _error = error;
        }

        public Base.InitializeIAPBaseError Error
        {
            get { return _error; }
        }

        public override string Message
        {
            get { return "IAP Base initialization failed with error " + _error; }
        }
    }
}
