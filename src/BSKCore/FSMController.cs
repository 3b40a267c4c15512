/*
 * A finite state machine keyed by ushort ids. States are registered with AddState, and each
 * transition is stored in its source state's TransitionDict under an event id. Start sets and
 * enters the first state. HandleEvent then looks up the current state's transition for an event
 * and runs its OnExit, switches, and runs the target's OnEnter. States must be added before their
 * transitions, because AddTransition indexes stateDict by the source state's name.
 */
using System.Collections.Generic;

namespace BSKCore
{
    public class FSMController
    {
        private FSMState mCurState; //当前状态

        private Dictionary<ushort, FSMState> stateDict = new Dictionary<ushort, FSMState> ();

        public FSMState State { get { return mCurState; } }
 

        public void AddState(FSMState state)
        {
            // Dictionary.Add throws on a duplicate state id, so each state id can be registered
            // only once.
            stateDict.Add (state.Name, state);
        }

        public void AddTransition(FSMTransition transition)
        {
            // A second transition for the same event from the same state throws, so each state has
            // at most one target per event.
            stateDict[transition.FromState.Name].TransitionDict.Add(transition.EventName, transition);
        }

        public void AddTransition(FSMState fromState,ushort eventName,FSMState toState)
        {
            stateDict[fromState.Name].TransitionDict.Add (eventName, new FSMTransition(fromState,eventName,toState));
        }

        public void Start(FSMState startState)
        {
            // HandleEvent indexes stateDict by this state's id, so the start state must already
            // have been added with AddState.
            mCurState = startState;
            mCurState.OnEnter ();
        }

        public void HandleEvent(ushort eventName)
        {
            // Events with no transition from the current state, and any event before Start, are
            // ignored.
            if (mCurState != null && stateDict[mCurState.Name].TransitionDict.ContainsKey(eventName))
            {
                FSMTransition transition = stateDict[mCurState.Name].TransitionDict[eventName];
                // OnExit runs before the current state changes and OnEnter after, so State already
                // returns the new state inside OnEnter.
                transition.FromState.OnExit();
                mCurState = transition.ToState;
                transition.ToState.OnEnter();
            }
        }

        public void Clear()
        {
            stateDict.Clear ();
        }
    }
}
