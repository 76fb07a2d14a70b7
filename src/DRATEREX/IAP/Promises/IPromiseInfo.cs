namespace DRATEREX.IAP.Promises
{
  /// <summary>
  /// Both members are get-only here, so this interface gives read access to a promise's identity
  /// for logging.
  /// </summary>
  public interface IPromiseInfo
  {
    /// <summary>
    /// An id that is set when the promise is constructed. This
    /// will be a previously unused unique identifier.
    /// </summary>
    int Id { get; }

    /// <summary>
    /// A name that can optionally be set in the promise constructor.
    /// This name will be used for logging and debugging purpose only.
    /// This name can also be set explicitly using the .WithName(name)
    /// helper method.
    /// This property will be null if the name is not set.
    /// </summary>
    string Name { get; }
  }
}
