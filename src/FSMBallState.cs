/*
 * Maps the numeric ball state ids 1 to 4 to their state names.
 */
using System.Collections.Generic;
using UnityEngine;
public class FSMBallState
{
    public static Dictionary<int, string> stateNames = new Dictionary<int, string>{
        { 1, "Normal" },
        {2, "LittleSmoke" },
        {3, "BigSmoke" },
        {4, "Particle" }
    };
}
