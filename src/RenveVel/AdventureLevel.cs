/*
 * Wraps one adventure setting together with its game record and builds display strings from the
 * setting's format strings.
 */
using UnityEngine;
using System;

namespace RenveVel
{
    public class AdventureLevel
    {
        public AdventureLevel(TAdventureSetting setting)
        {
            AdventureSetting = setting;
        }

        public TAdventureSetting AdventureSetting
        {
            get;
            private set;
        }


        public AdventureGameRecord GameRecord
        {
            get;
            set;
        }

        public string LevelName
        {
            get
            {
                // Name is a format string with the level ID as argument {0}.
                return String.Format(AdventureSetting.Name, AdventureSetting.ID);
            }
        }

        public string LevelDesc
        {
            get
            {
                // These three score types pass the time limit as {1} as well as the target as {0};
                // every other type passes only the target.
                if (AdventureSetting.Type == (int)AdventureType.MilestoneScore 
                    || AdventureSetting.Type == (int)AdventureType.ScoreByTimes
                    || AdventureSetting.Type == (int)AdventureType.ScoreByTimesInverter)
                {
                    // The "0" format rounds to a whole number, e.g. a TargetValue of 12.6 becomes
                    // "13".
                    return String.Format(AdventureSetting.Desc, AdventureSetting.TargetValue.ToString("0"), AdventureSetting.TimeLimit.ToString("0"));
                }
                return String.Format(AdventureSetting.Desc, AdventureSetting.TargetValue.ToString("0"));
            }
        }
    }
}
