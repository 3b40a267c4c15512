/*
 * An FSM state whose enter and exit hooks do nothing. It passes its id to the FSMState base.
 */
using BSKCore;
using RenveVel;
using DG.Tweening;
using UnityEngine;

public class LittleSmoke : FSMState
{
    public LittleSmoke(ushort stateName) : base(stateName)
    {
    }

    public override void OnEnter()
    {

    }

    public override void OnExit()
    {

    }
}
