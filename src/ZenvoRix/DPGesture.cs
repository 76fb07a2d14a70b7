/*
 * Holds the state machine shared by every gesture. Subclasses receive touch down, move and up
 * calls, keep the touches they follow in trackedTouches, and move between states through SetState.
 * SetState raises the subclass's event on recognition and resets the gesture on failure or end.
 */
using System.Collections.Generic;

namespace ZenvoRix
{
    /// <summary>
    /// DPGesture base class
    /// </summary>
    public abstract class DPGesture
    {
        protected DPGestureState state;
        protected List<DPTouch> trackedTouches = new List<DPTouch>();

        #region Private and Protected Methods

        protected internal abstract void TouchDown(DPTouch touch);

        protected internal abstract void Touching(DPTouch touch);

        protected internal abstract void TouchUp(DPTouch touch);

        protected abstract void TriggerEvent();

        #endregion Private and Protected Methods

        #region Internal and Protected Methods

        /// <summary>
        /// Resets the gesture
        /// </summary>
        protected virtual void Reset()
        {
            state = DPGestureState.Idle;
        }

        protected void SetState(DPGestureState newState)
        {
            state = newState;

            // The state is stored before dispatch, so a Reset run for FailedOrEnded sets it back
            // to Idle at once; Began and Idle are only stored.
            switch (state)
            {
                case DPGestureState.Recognized:
                case DPGestureState.RecognizedAndStillRecognizing:
                    TriggerEvent();
                    break;

                case DPGestureState.FailedOrEnded:
                    Reset();
                    break;
            }
        }

        #endregion Internal and Protected Methods
    }
}
