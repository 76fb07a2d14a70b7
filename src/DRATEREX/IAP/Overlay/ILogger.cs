/*
 * Logger contract with an on/off switch and a call that logs a message.
 */
namespace DRATEREX.IAP.Overlay
{
	public interface ILogger
	{
		bool Enabled { get; }
		void Toggle (bool enabled);
		void Log (string logMessage);
	}
}
