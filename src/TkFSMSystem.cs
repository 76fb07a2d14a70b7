using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This class represents the Finite State Machine
/// </summary>
public class TkFSMSystem
{
    private int currentStateID;
    public int CurrentStateID
    {
        get
        {
            return currentStateID;
        }
    }

    private TkFSMState currentState;
    public TkFSMState CurrentState
    {
        get
        {
            return currentState;
        }
    }

    private List<TkFSMState> states;

    public TkFSMSystem()
    {
        states = new List<TkFSMState>();
    }

    /// <summary>
    /// Null states are ignored, and a state whose ID already exists is skipped without any message.
    /// </summary>
    public void AddState( TkFSMState s )
    {
        // Check for Null Reference before adding
        if ( s == null )
        {
            return;
        }

        // if this is first state then set it as current Status
        if ( states.Count == 0 )
        {
            states.Add( s );
            // The first state added becomes current without its DoBeforeEntering being called.
            currentState = s;
            currentStateID = s.StateID;

            return;
        }

        // we have to check if he state with this ID already exist or not if it exist do not add state with same Id
        foreach ( TkFSMState tempState in states )
        {
            if ( tempState.StateID == s.StateID )
            {
                return;
            }
        }
        states.Add( s );
    }

    public void DeleteState( int id )
    {
        // ID 0 is never stored, so deleting it does nothing.
        if ( id == (int)TkFSMStateID.NullStateID )
        {
            return;
        }

        foreach ( TkFSMState tempState in states )
        {
            if ( tempState.StateID == id )
            {
                // The loop returns right after Remove, so changing the list during the loop is
                // never continued.
                states.Remove( tempState );
                return;
            }
        }
    }

    public void PerformTransition<T>( int id, T tObject = default(T) )
    {
        // Moving to the current state does nothing, so repeated requests from Execute are
        // harmless.
        if ( id == (int)TkFSMStateID.NullStateID || id == CurrentStateID )
        {
            return;
        }

        // Set before the search, so an unregistered ID is recorded even though the current state
        // object stays the same.
        currentStateID = id;
        foreach ( TkFSMState tempState in states )
        {
            if ( tempState.StateID == currentStateID )
            {
                // Do the post processing state before switching states
                currentState.DoBeforeLeaving();

                // Change the currentState with new state
                currentState = tempState;

                // Do the pre processing state before entering states
                currentState.DoBeforeEntering<T>( tObject );
                break;
            }
        }
    }
}
