namespace DRATEREX.Deploy.FullSerializer
{
    /// <summary>
    /// A serialized value as the serializer's callbacks see it; only the callback interface names it.
    /// </summary>
    public sealed class fsData
    {
    }
}
