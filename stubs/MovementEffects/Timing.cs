// Stand-in for the MovementEffects coroutine plug-in (its Timing class runs coroutines). The game imports
// the namespace and calls nothing in it, so this placeholder only gives the namespace a type.
namespace MovementEffects
{
    /// <summary>
    /// The plug-in's coroutine runner; nothing of it is used.
    /// </summary>
    public static class Timing
    {
    }
}
