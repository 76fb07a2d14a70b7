namespace DRATEREX.IAP.Promises
{
  /// <summary>
  /// This extends IRejectable, so a pending promise can be rejected as well as resolved.
  /// </summary>
  public interface IPendingPromise : IRejectable
  {
    /// <summary>
    /// Resolves the promise as successful meaning all handlers waiting
    /// for this promise to complete (.Then and .Done handlers) will be invoked.
    /// </summary>
    void Resolve();
  }

  /// <summary>
  /// This extends IRejectable, so a pending typed promise can be rejected as well as resolved.
  /// </summary>
  public interface IPendingPromise<PromisedT> : IRejectable
  {
    /// <summary>
    /// Resolves the promise as successful meaning all handlers waiting
    /// for this promise to complete (.Then and .Done handlers) will be invoked.
    /// </summary>
    void Resolve(PromisedT value);
  }
}
