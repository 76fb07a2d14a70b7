using System;

namespace DRATEREX.IAP.Promises
{
    /// <summary>
    /// The result of work that ends later without a value. Each handler returns a new promise that
    /// settles once the handler has run; a rejection passes down the chain to the next Catch.
    /// </summary>
    public interface IPromise
    {
        /// <summary>
        /// Runs the action once resolved; an exception it throws rejects the returned promise.
        /// </summary>
        IPromise Then(Action onResolved);

        /// <summary>
        /// Runs the action on rejection; the returned promise resolves once this promise resolves or the
        /// action has run.
        /// </summary>
        IPromise Catch(Action<Exception> onRejected);
    }

    /// <summary>
    /// The result of work that ends later with a value.
    /// </summary>
    public interface IPromise<PromisedT>
    {
        /// <summary>
        /// Runs the action with the value; the returned promise resolves with the same value.
        /// </summary>
        IPromise<PromisedT> Then(Action<PromisedT> onResolved);

        /// <summary>
        /// Chains further work: the returned promise settles as the promise the function returns.
        /// </summary>
        IPromise Then(Func<PromisedT, IPromise> onResolved);

        /// <summary>
        /// Runs the action on rejection; the returned promise resolves once this promise resolves or the
        /// action has run.
        /// </summary>
        IPromise Catch(Action<Exception> onRejected);
    }
}
