/*
 * Sets up the shooting game for the current event and feeds goal and logging hooks into the base
 * shoot controller. StartGame first switches the game to play state, then reads the current
 * event's config and runs a per-type setup before handing over to the base start. Crazy Hoops adds
 * net transition animations and a RingCtrl to each ring that exists, Star Eater adds a
 * StarController to this object, and Classic and Combo add nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using BSKCore;
using RenveVel;
using DG.Tweening;

namespace Controller
{
    public class EventShootController : BaseShootController
    {
        protected override void StartGame()
        {
            MonoSingleton<GameController>.Instance.ChangeStateToPlay();

            var config = Singleton<EventManager>.Instance.CurrentEvent.config;
            // With no config the method returns right after the play-state switch, so
            // base.StartGame is skipped for that event.
            if (config == null)
                return;

            // An event type outside these four gets no extra setup but still reaches
            // base.StartGame.
            if (config.eventType == EventType.CrazyHoops)
            {
                LoadCrazyHoopMode();
            }
            else if (config.eventType == EventType.Classic)
            {
                LoadClassicMode();
            }
            else if (config.eventType == EventType.StarEater)
            {
                LoadStarEaterMode();
            }
            else if (config.eventType == EventType.Combo)
            {
                LoadComboMode();
            }

            base.StartGame();
        }

        /// <summary>
        /// The notification argument is not read; each goal sends add-score, generate-star and
        /// score-update notifications, in that order.
        /// </summary>
        protected override void WithGoal(Notification notific)
        {
            BSKCore.Singleton<NotificationController>.Instance.SendNotification(NotificationDefine.AddScore);
            BSKCore.Singleton<NotificationController>.Instance.SendNotification(NotificationConst.GenerateStar);
            BSKCore.Singleton<NotificationController>.Instance.SendNotification(NotificationConst.SCORE_UPDATE);
        }

        protected override void LogEvent()
        {
            base.LogEvent();

            // On top of the base logging, "play_game_mode" goes to both loggers only when the
            // current pattern is Event.
            if (Singleton<UserDataManager>.Instance.CurrentPattern == BSKGameModel.Event)
            {
                Singleton<EventLogger>.Instance.LogEvent("play_game_mode", "action", "event");
                AppsFlyerLogger.trackEvent("play_game_mode", "action", "event");
            }
        }

        /// <summary>
        /// Each ring view and each ring is null-checked separately, so one missing side does not
        /// stop the other from being set up.
        /// </summary>
        private void LoadCrazyHoopMode()
        {
            if (leftRingboardView != null)
                leftRingboardView.AddNetTransitionAnimation();
            if (rightRingboardView != null)
                rightRingboardView.AddNetTransitionAnimation();
            if (ringL != null)
                ringL.gameObject.AddComponent<RingCtrl>();
            if (ringR != null)
                ringR.gameObject.AddComponent<RingCtrl>();
        }

        private void LoadClassicMode()
        {
        }

        private void LoadStarEaterMode()
        {
            gameObject.AddComponent<StarController>();
        }

        private void LoadComboMode()
        {
        }
    }
}
