/*
 * Runs single-player shooting rounds by extending the base shoot controller. Starting a game
 * switches the game controller into its play state before the base start logic runs, and goal
 * notifications are ignored here. In Classic mode, refreshing the record adds to the lifetime solo
 * count and the daily counters, with the daily ones rolled over to a new day where needed. Logging
 * then reports the solo mode and sends the lifetime and daily counts to the event logger at the
 * values the count filter passes.
 */
using System;
using BSKCore;
using RenveVel;
using UnityEngine;

namespace Controller
{
    public class SingleShootController : BaseShootController
    {
        protected override void StartGame()
        {
            // The play state is entered first, so the base start logic runs with the game
            // controller already in play.
            MonoSingleton<GameController>.Instance.ChangeStateToPlay();
            base.StartGame();
        }

        /// <summary>
        /// Goal notifications do nothing in this mode.
        /// </summary>
        protected override void WithGoal(Notification notific)
        {
        }

        protected override void RefreshRecord()
        {
            base.RefreshRecord();
            // Only Classic mode updates these counters; other patterns keep only what the base
            // refresh does.
            if (UserDataManager.Instance.CurrentPattern == BSKGameModel.Classic)
            {
                CommonDataManager.Instance.SoloPlayCount++;
                long now = TimeUtils.ConvertDateTimeToUTC(DateTime.Now);
                // If the stored daily enter time falls on the same day as now, both daily counts
                // grow by one. Otherwise the daily data is reset and both counts start at 1, since
                // this game is the first of the new day.
                if (TimeUtils.isSameDay(CommonDataManager.Instance.DailyEnterTime, now))
                {
                    CommonDataManager.Instance.DailySoloPlayCount++;
                    CommonDataManager.Instance.DailyTotalPlayCount++;
                }
                else
                {
                    CommonDataManager.Instance.ResetDailyData();
                    CommonDataManager.Instance.DailySoloPlayCount = 1;
                    CommonDataManager.Instance.DailyTotalPlayCount = 1;
                }
            }
        }

        protected override void LogEvent()
        {
            base.LogEvent();
            
            if (UserDataManager.Instance.CurrentPattern == BSKGameModel.Classic)
            {
                Singleton<EventLogger>.Instance.LogEvent("play_game_mode", "action", "solo");
                // Only the mode event goes to AppsFlyer; the milestone counts below go to the
                // event logger alone.
                AppsFlyerLogger.trackEvent("play_game_mode", "action", "solo");
                
                int lifeTimeSoloCount = CommonDataManager.Instance.SoloPlayCount;
                int lifeTimeTotalCount = CommonDataManager.Instance.TotalPlayCount;
                
                // An event is sent only when the filter hands back the count unchanged, so counts
                // the filter alters are never logged.
                if (EventCountFilter.LifeTimeEventCount(lifeTimeSoloCount) == lifeTimeSoloCount)
                {
                    Singleton<EventLogger>.Instance.LogEvent("lifetime_play_solo", "action", lifeTimeSoloCount.ToString());
                }

                if (EventCountFilter.LifeTimeEventCount(lifeTimeTotalCount) == lifeTimeTotalCount)
                {
                    Singleton<EventLogger>.Instance.LogEvent("lifetime_play_games", "action", lifeTimeTotalCount.ToString());
                }

                int dayTimeSoloCount = CommonDataManager.Instance.DailySoloPlayCount;
                int dayTimeTotalCount = CommonDataManager.Instance.DailyTotalPlayCount;
                
                if (EventCountFilter.DailyEventCount(dayTimeSoloCount) == dayTimeSoloCount)
                {
                    Singleton<EventLogger>.Instance.LogEvent("daily_play_solo", "action", dayTimeSoloCount.ToString());
                }
                
                if (EventCountFilter.DailyEventCount(dayTimeTotalCount) == dayTimeTotalCount)
                {
                    Singleton<EventLogger>.Instance.LogEvent("daily_play_games", "action", dayTimeTotalCount.ToString());
                }
            }
            
            
        }
    }
}
