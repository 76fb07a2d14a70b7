/*
 * Contract to report a version number, test whether the current file can be parsed, and update the
 * previous version.
 */
namespace DRATEREX.IAP.Base
{
    public interface IParser
    {
        int GetVersion ();
        bool CanParseCurrentFile ();
        void UpdatePreviousVersion ();
    }
}
