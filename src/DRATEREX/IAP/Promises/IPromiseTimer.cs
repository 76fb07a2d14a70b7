using System;

namespace DRATEREX.IAP.Promises
{
  /// <summary>
  /// A timer that the promise library can use.
  /// </summary>
  public interface IPromiseTimer
  {
    /// <summary>
    /// Returns a promise that resolves after the given amount of time (in seconds).
    /// </summary>
    IPromise WaitFor(float seconds);

    /// <summary>
    /// Returns a promise that resolves when the predicate returns true. Inside this
    /// predicate, your code should return true (done) or false (not done), based on
    /// the data it gets as TimeData (includes elapsed time).
    ///
    /// The predicate function may be called multiple times, and after it returns
    /// true it will not be called again.
    /// </summary>
    IPromise WaitUntil(Func<TimeData, bool> predicate);

    /// <summary>
    /// Returns a promise that resolves when the predicate returns false.
    /// </summary>
    IPromise WaitWhile(Func<TimeData, bool> predicate);

    /// <summary>
    /// Required to call every update for the promises to resolve.
    /// </summary>
    void Update(float deltaTime);
  }
}
