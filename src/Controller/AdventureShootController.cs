/*
 * Adventure-mode shooter built on BaseShootController. It adds level-type setup at game start and
 * handles explode notifications by hiding the ball and boards behind particle effects. It turns
 * goals into hoop and backboard notifications. In Adventure mode its record step updates lifetime
 * and daily play counters, and its LogEvent sends analytics, adding milestone events only when
 * EventCountFilter returns the count unchanged.
 */
using BSKCore;
using RenveVel;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Controller
{
    public class AdventureShootController : BaseShootController
    {
        [SerializeField]
        GameObject BallExplodeEffect;
        [SerializeField]
        GameObject RingboardExplodeEffect;
        [SerializeField]
        GameObject RingExplodeEffect;
        protected override void StartGame()
        {
            base.StartGame();
            // Star levels get a StarController added at start. Basketful levels add the net
            // transition animation to both boards.
            if (Singleton<AdventureManager>.Instance.CurrentLevel.AdventureSetting.Type == AdventureType.Star)
            {
                gameObject.AddComponent<StarController>();
            }
            else if (Singleton<AdventureManager>.Instance.CurrentLevel.AdventureSetting.Type == AdventureType.Basketful)
            {
                leftRingboardView.AddNetTransitionAnimation();
                rightRingboardView.AddNetTransitionAnimation();
            }
        }
        protected override void OnEnable()
        {
            // The prefabs are reloaded from Resources on every enable, replacing any inspector
            // value, before the listener is added and base.OnEnable runs.
            BallExplodeEffect = Resources.Load<GameObject>("Prefabs/BallPopouOutEffect");
            RingExplodeEffect = Resources.Load<GameObject>("Prefabs/RingPopouOutEffect");
            RingboardExplodeEffect = Resources.Load<GameObject>("Prefabs/BackboardPopouOutEffect");
            Singleton<NotificationController>.Instance.AddNotificationListener((uint)KEY.WITH_EXPLODE, Explode);
            base.OnEnable();
        }
        public override void InitView()
        {
            base.InitView();
            // After base setup, the player ball is moved to its parent's origin.
            playerBallScript.gameObject.transform.localPosition = Vector3.zero;
        }

        protected override void OnDisable()
        {
            Singleton<NotificationController>.Instance.RemoveEventListener((uint)KEY.WITH_EXPLODE, Explode);
            base.OnDisable();
        }

        private void Explode(Notification notific)
        {
            // Both effects spawn at the ring of the current side, and both boards receive the same
            // two effect instances.
            RingboardView ringboardView = currentSide == RingBoardSide.Left ? leftRingboardView : rightRingboardView;
            GameObject ringEffect = Instantiate(RingExplodeEffect, ringboardView.ringboard.transform.position, Quaternion.identity);
            GameObject ringboardEffect = Instantiate(RingboardExplodeEffect, ringboardView.ringboard.transform.position, Quaternion.identity);
            leftRingboardView.BeginExplode(ringEffect, ringboardEffect);
            rightRingboardView.BeginExplode(ringEffect, ringboardEffect);
            foreach (Image ball in ballImages)
            {
                ball.gameObject.SetActive(false);
            }

            playerBallScript.gameObject.SetActive(false);
            // The ball effect is placed at the first ball image, so ballImages must not be empty.
            GameObject effect = Instantiate(BallExplodeEffect, ballImages[0].gameObject.transform.position, Quaternion.identity);
            effect.GetComponent<ParticleSystem>().Play();
        }

        /// <summary>
        /// Does not call base. A goal becomes two notifications, hoop first and then backboard.
        /// </summary>
        protected override void WithGoal(Notification notific)
        {
            Singleton<NotificationController>.Instance.SendNotification((uint)KEY.WITH_HOOP);
            Singleton<NotificationController>.Instance.SendNotification((uint)KEY.WITH_BACKBOARD);
        }

        protected override void RefreshRecord()
        {
            base.RefreshRecord();
            // Counters change only when the current pattern is Adventure.
            if (Singleton<UserDataManager>.Instance.CurrentPattern == BSKGameModel.Adventure)
            {
                Singleton<CommonDataManager>.Instance.AdventurePlayCount++;
                long currentTime = TimeUtils.ConvertDateTimeToUTC(System.DateTime.Now);
                // On the same day as DailyEnterTime, the daily counters go up. Otherwise the daily
                // data is reset and both counters start at 1 for this game.
                if (TimeUtils.isSameDay(Singleton<CommonDataManager>.Instance.DailyEnterTime, currentTime))
                {
                    Singleton<CommonDataManager>.Instance.DailyAdventureCount++;
                    Singleton<CommonDataManager>.Instance.DailyTotalPlayCount++;
                }
                else
                {
                    Singleton<CommonDataManager>.Instance.ResetDailyData();
                    Singleton<CommonDataManager>.Instance.DailyAdventureCount = 1;
                    Singleton<CommonDataManager>.Instance.DailyTotalPlayCount = 1;
                }
            }
        }

        protected override void LogEvent()
        {
            base.LogEvent();
            if (Singleton<UserDataManager>.Instance.CurrentPattern == BSKGameModel.Adventure)
            {
                Singleton<EventLogger>.Instance.LogEvent("play_game_mode", "action", "challenge");
                AppsFlyerLogger.trackEvent("play_game_mode", "action", "challenge");

                int lifetimeAdventureCount = Singleton<CommonDataManager>.Instance.AdventurePlayCount;
                int lifetimeTotalPlayCount = Singleton<CommonDataManager>.Instance.TotalPlayCount;
                // A count is logged as a lifetime milestone only when LifeTimeEventCount maps it
                // to itself.
                if (EventCountFilter.LifeTimeEventCount(lifetimeAdventureCount) == lifetimeAdventureCount)
                {
                    Singleton<EventLogger>.Instance.LogEvent("lifetime_play_adventure", "action", lifetimeAdventureCount.ToString());
                }
                if (EventCountFilter.LifeTimeEventCount(lifetimeTotalPlayCount) == lifetimeTotalPlayCount)
                {
                    Singleton<EventLogger>.Instance.LogEvent("lifetime_play_games", "action", lifetimeTotalPlayCount.ToString());
                }

                int dailyAdventureCount = Singleton<CommonDataManager>.Instance.DailyAdventureCount;
                int dailyTotalPlayCount = Singleton<CommonDataManager>.Instance.DailyTotalPlayCount;
                // Daily milestones use the same rule, with DailyEventCount as the filter.
                if (EventCountFilter.DailyEventCount(dailyAdventureCount) == dailyAdventureCount)
                {
                    Singleton<EventLogger>.Instance.LogEvent("daily_play_adventure", "action", dailyAdventureCount.ToString());
                }
                if (EventCountFilter.DailyEventCount(dailyTotalPlayCount) == dailyTotalPlayCount)
                {
                    Singleton<EventLogger>.Instance.LogEvent("daily_play_games", "action", dailyTotalPlayCount.ToString());
                }
            }
        }
    }
}
