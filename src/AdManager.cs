/*
 * Declares two enums whose members take implicit values from zero in declared order.
 */
using UnityEngine;

public enum VideoTipStatus
{
    VIDEO,
    EMPTY
}

public enum UrgeVideoStatus
{
    READY,
    CAPPED,
    INCD,
    NOAD
}
