namespace DRATEREX.IAP
{
    /// <summary>
    /// Passes the module's calls on to the listener the game set, whenever it sets it; calls made while
    /// none is set are dropped.
    /// </summary>
    public class IAPNullableListener : IIAPListener
    {
        public IIAPListener Listener { get; set; }

        public void DoSetupCompleted()
        {
            if (this.Listener != null)
            {
                this.Listener.DoSetupCompleted();
            }
        }

        public void DoToggleStoreUI(bool isOpen)
        {
            if (this.Listener != null)
            {
                this.Listener.DoToggleStoreUI(isOpen);
            }
        }

        public void DoItemBought(string ID)
        {
            if (this.Listener != null)
            {
                this.Listener.DoItemBought(ID);
            }
        }
    }
}
