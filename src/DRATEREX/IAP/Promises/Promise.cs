/*
 * Implements one-shot promises. PromiseState keeps the state, the error and a list of handlers,
 * and Settle moves it out of Pending once and runs the waiting handlers in the order they were
 * added. Then and Catch each make a new promise and register a handler through WhenSettled that
 * passes the outcome on. Rejections therefore skip Then handlers until a Catch, and an exception
 * thrown by a handler rejects the next promise. Everything runs synchronously on the caller of
 * Resolve or Reject.
 */
using System;
using System.Collections.Generic;

namespace DRATEREX.IAP.Promises
{
    /// <summary>
    /// What every promise shares: its state, its rejection and the handlers waiting for it to settle.
    /// A promise settles once; handlers added after that run at once.
    /// </summary>
    public abstract class PromiseState : IRejectable
    {
        /// <summary>
        /// Set to null once settled. WhenSettled adds only while Pending, so the null list is never
        /// touched.
        /// </summary>
        private List<Action> waiting = new List<Action>();

        protected enum State
        {
            Pending,
            Resolved,
            Rejected
        }

        protected State CurrentState { get; private set; }

        protected Exception Error { get; private set; }

        public void Reject(Exception ex)
        {
            this.Error = ex;
            this.Settle(State.Rejected);
        }

        protected void Settle(State state)
        {
            // A second Resolve or Reject throws here rather than being ignored.
            if (this.CurrentState != State.Pending)
            {
                throw new InvalidOperationException("A promise settles only once; this one is already " + this.CurrentState + ".");
            }

            this.CurrentState = state;
            // The list is detached before the handlers run. A handler that adds another handler
            // then sees the settled state and runs it at once, instead of changing the list being
            // iterated.
            List<Action> handlers = this.waiting;
            this.waiting = null;
            foreach (Action handler in handlers)
            {
                handler();
            }
        }

        /// <summary>
        /// Runs the handler once the promise has settled.
        /// </summary>
        protected void WhenSettled(Action handler)
        {
            if (this.CurrentState == State.Pending)
            {
                this.waiting.Add(handler);
            }
            else
            {
                handler();
            }
        }

        /// <summary>
        /// The promise that the catch handler returns: on rejection it resolves after the handler ran.
        /// </summary>
        protected IPromise CatchWith(Action<Exception> onRejected)
        {
            Promise next = new Promise();
            this.WhenSettled(() =>
            {
                // A resolved promise skips the catch handler and resolves the next one, so the
                // chain carries on past a Catch.
                if (this.CurrentState == State.Resolved)
                {
                    next.Resolve();
                    return;
                }

                try
                {
                    onRejected(this.Error);
                }
                catch (Exception e)
                {
                    // An exception from the catch handler rejects the next promise, so a later
                    // Catch can see it.
                    next.Reject(e);
                    return;
                }

                next.Resolve();
            });
            return next;
        }
    }

    /// <summary>
    /// A promise without a value, resolved or rejected by the work it stands for.
    /// </summary>
    public class Promise : PromiseState, IPromise, IPendingPromise
    {
        public void Resolve()
        {
            this.Settle(State.Resolved);
        }

        public IPromise Then(Action onResolved)
        {
            Promise next = new Promise();
            this.WhenSettled(() =>
            {
                // A rejection skips onResolved and passes the same error down the chain.
                if (this.CurrentState == State.Rejected)
                {
                    next.Reject(this.Error);
                    return;
                }

                try
                {
                    onResolved();
                }
                catch (Exception e)
                {
                    next.Reject(e);
                    return;
                }

                next.Resolve();
            });
            return next;
        }

        public IPromise Catch(Action<Exception> onRejected)
        {
            return this.CatchWith(onRejected);
        }
    }

    /// <summary>
    /// A promise of a value, resolved or rejected by the work it stands for.
    /// </summary>
    public class Promise<PromisedT> : PromiseState, IPromise<PromisedT>, IPendingPromise<PromisedT>
    {
        private PromisedT value;

        public void Resolve(PromisedT value)
        {
            this.value = value;
            this.Settle(State.Resolved);
        }

        public IPromise<PromisedT> Then(Action<PromisedT> onResolved)
        {
            Promise<PromisedT> next = new Promise<PromisedT>();
            this.WhenSettled(() =>
            {
                if (this.CurrentState == State.Rejected)
                {
                    next.Reject(this.Error);
                    return;
                }

                try
                {
                    onResolved(this.value);
                }
                catch (Exception e)
                {
                    next.Reject(e);
                    return;
                }

                // The next promise carries the same value on. For example, a promise of 5 whose
                // handler logs it yields another promise of 5.
                next.Resolve(this.value);
            });
            return next;
        }

        public IPromise Then(Func<PromisedT, IPromise> onResolved)
        {
            Promise next = new Promise();
            this.WhenSettled(() =>
            {
                if (this.CurrentState == State.Rejected)
                {
                    next.Reject(this.Error);
                    return;
                }

                IPromise chained;
                try
                {
                    chained = onResolved(this.value);
                }
                catch (Exception e)
                {
                    next.Reject(e);
                    return;
                }

                // The next promise follows the one the function returned. A resolution resolves
                // it, and a rejection passes through the Then to the Catch, which rejects it with
                // the same error.
                chained.Then(next.Resolve).Catch(next.Reject);
            });
            return next;
        }

        public IPromise Catch(Action<Exception> onRejected)
        {
            return this.CatchWith(onRejected);
        }
    }
}
