/*
 * Coarsens counts into buckets: lifetime counts step by ten past 50 and cap at 100, and daily
 * counts cap at 50.
 */
using UnityEngine;
using System;

public class EventCountFilter
{
    /// <summary>
    /// 73 passes each test until count &lt; 80 and returns 70; 55 gives 50, 250 gives 100, and zero
    /// or negatives return unchanged.
    /// </summary>
    public static int LifeTimeEventCount(int count)
    {
        if (count <= 50)
        {
            return count;
        }
        if (count < 60)
        {
            return 50;
        }
        if (count < 70)
        {
            return 60;
        }
        if (count < 80)
        {
            return 70;
        }
        if (count < 90)
        {
            return 80;
        }
        if (count < 100)
        {
            return 90;
        }
        return 100;
    }

    public static int DailyEventCount(int count)
    {
        return Math.Min(count, 50);
    }
}
