// Stand-in for the Unity engine: UnityEngine.Animator and RuntimeAnimatorController, as far as the game
// uses them. No state machine runs: Play records the state asked for, and nothing moves.
using System;

namespace UnityEngine
{
    /// <summary>
    /// The asset an Animator runs; here only its name.
    /// </summary>
    public class RuntimeAnimatorController : Object
    {
    }

    /// <summary>
    /// The mecanim animation component.
    /// </summary>
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;

        [NonSerialized]
        private string currentState;

        /// <summary>
        /// Goes to the named state. With no state machine here, only the name is kept.
        /// </summary>
        public void Play(string stateName)
        {
            this.currentState = stateName;
        }
    }
}
