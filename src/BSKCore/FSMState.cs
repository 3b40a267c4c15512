/*
 * A state for FSMController: a ushort id, its outgoing transitions keyed by event id, and virtual
 * OnEnter and OnExit hooks that subclasses override.
 */
using System;
using System.Collections.Generic;

namespace BSKCore
{
    public class FSMState
    {
        public UInt16 Name;

        public FSMState(UInt16 stateName)
        {
            Name = stateName;
        }

        public Dictionary<UInt16, FSMTransition> TransitionDict = new Dictionary<UInt16, FSMTransition>();

        public virtual void OnEnter()
        {
            
        }

        public virtual void OnExit()
        {

        }
    }
}
