using DRATEREX.IAP.Overlay.Data;
using DRATEREX.IAP.Overlay.UI;

namespace DRATEREX.IAP.Overlay
{
    /// <summary>
    /// Builds the module's parts and wires them: the input processor and the flow share one connector to
    /// the store base.
    /// </summary>
    public class ObjectBuilder
    {
        private static readonly ObjectBuilder instance = new ObjectBuilder();

        private IAPBaseConnector connector;

        public static ObjectBuilder Instance
        {
            get { return instance; }
        }

        private IAPBaseConnector Connector
        {
            get
            {
                if (this.connector == null)
                {
                    this.connector = new IAPBaseConnector();
                }

                return this.connector;
            }
        }

        public static ILogger BuildLogger()
        {
            return new InternalLogger();
        }

        public IAPInputProcessor BuildIAPInputProcessor(IIAPListener listener, IDPBaseProxy moduleProxy)
        {
            return new IAPInputProcessor(listener, moduleProxy, this.Connector, new SpriteLoader());
        }

        /// <summary>
        /// The flow that loads the store's UI scene and data and sets up the store base, reporting to the
        /// processor.
        /// </summary>
        public Flow BuildFlowCtrl(IAPInputProcessor processor)
        {
            return new Flow(new IAPUILoader(), new IAPDataLoader(), this.Connector, new IAPTimer(), processor);
        }
    }
}
