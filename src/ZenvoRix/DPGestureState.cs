namespace ZenvoRix
{
    /// <summary>
    /// The life of a DPGesture: Idle until its touches arrive, Began while it is being made,
    /// Recognized once for one-shot gestures (swipe, tap), RecognizedAndStillRecognizing on every
    /// step of a continuous one (pinch, twist, rotate, hold), FailedOrEnded when it stops (it resets
    /// to Idle at once).
    /// </summary>
    public enum DPGestureState
    {
        Idle,
        Began,
        Recognized,
        RecognizedAndStillRecognizing,
        FailedOrEnded
    }
}
