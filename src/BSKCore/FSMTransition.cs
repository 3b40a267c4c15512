/*
 * One edge of the state machine: the source state, the ushort event id that fires it, and the
 * state FSMController moves to.
 */
using System;

namespace BSKCore
{
    public class FSMTransition
    {
        public FSMState FromState;
        public UInt16 EventName;
        public FSMState ToState;

        public FSMTransition(FSMState fromState, UInt16 eventName, FSMState toState)
        {
            FromState = fromState;
            ToState = toState;
            EventName = eventName;
        }
    }
}
