/*
 * Abstract FSM state: a subclass sets stateID and implements the enter, per-frame and leave hooks
 * that TkFSMSystem calls, and DoBeforeEntering receives the payload passed to PerformTransition.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class TkFSMState
{
    protected int stateID;

    public int StateID
    {
        get
        {
            return stateID;
        }
    }

    public List<int> TransitionStateIDList = new List<int>();

    public abstract void DoBeforeEntering<T>( T tObject );
    public abstract void Execute();
    public abstract void DoBeforeLeaving();

    /// <summary>
    /// A repeated ID is not added again; it is only logged.
    /// </summary>
    protected void AddTransitionStateID( int id )
    {
        if ( !TransitionStateIDList.Contains( id ) )
        {
            TransitionStateIDList.Add( id );
        }
        else
        {
            Debug.Log( "try to add contained state id in List" );
        }
    }

    /// <summary>
    /// An absent ID is ignored.
    /// </summary>
    protected void DeleteTransitionStateID( int id )
    {
        if ( TransitionStateIDList.Contains( id ) )
        {
            TransitionStateIDList.Remove( id );
        }
    }
}
