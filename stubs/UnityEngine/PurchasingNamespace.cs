// Stand-in for the Unity engine: the namespace UnityEngine.Purchasing (Unity IAP); its members come with the
// store stand-in.
namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Placeholder that makes the namespace exist.
    /// </summary>
    internal static class PurchasingNamespace
    {
    }
}
