/*
 * Describes one event-mode game record: the constructor sets the mode and a goal-time sequence,
 * and Reset clears the score and restarts the clock.
 */
using System;
using UnityEngine;

namespace RenveVel
{
    public class EventGameRecord : GameRecord
    {
        public GoalTimeModel GoalTimeSequence;//进球时间


        public EventGameRecord()
        {
            GameMode = BSKGameModel.Event;
            GoalTimeSequence = new GoalTimeModel();
        }

        public void Reset()
        {
            PlayScore = 0;
            PlayTime = DateTime.Now;

            // Reuses the existing sequence when present, otherwise rebuilds it.
            if (GoalTimeSequence != null) { GoalTimeSequence.Reset(); }
            else { GoalTimeSequence = new GoalTimeModel(); }
        }
    }
}
