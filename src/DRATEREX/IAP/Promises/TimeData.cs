namespace DRATEREX.IAP.Promises
{
    /// <summary>
    /// What a timer predicate gets: the seconds since it started waiting and since the last update.
    /// </summary>
    public struct TimeData
    {
        public float elapsedTime;
        public float deltaTime;
    }
}
