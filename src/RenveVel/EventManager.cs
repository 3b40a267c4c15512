using System;
using System.Collections.Generic;
using BSKCore;
using DorneTra;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace RenveVel
{
    /// <summary>
    /// The current event and its leaderboard, fetched from the game's server once the sign-up has
    /// set the user id, and the player's scores in it. Each arrival on the menu with an open event
    /// pops up a way to the event screen: its guide ("EventGuideView") the first time, then
    /// "EventDialog".
    /// </summary>
    public class EventManager : Singleton<EventManager>
    {
        private const string EVENT_SETTING_PATH = "Configs/EventSetting";

        public event EventHandler OnEventLoaded;
        public event EventHandler OnEventLeaderboardLoaded;
        public event EventHandler OnEventRankUpdate;

        private EventSetting eventSetting;
        // The player's rank on the last leaderboard loaded; 0 while not ranked.
        private int userRank;
        // This arrival on the menu has had its event pop-up; cleared by each scene load.
        private bool popUpShown;

        public EventInfoModel CurrentEvent { get; private set; }
        public EventLeaderboard CurrentLeaderboard { get; private set; }
        public EventGameRecord CurrentGameRecord { get; set; }

        /// <summary> Set by a new best in the event, cleared once the player has seen the ranking. </summary>
        public bool UserMaxScoreUpdate { get; set; }

        /// <summary> The player is on the leaderboard's top list. </summary>
        public bool BreakLeaderboardLimit
        {
            get { return FindUser(CurrentLeaderboard == null ? null : CurrentLeaderboard.top_list) != null; }
        }

        public Sprite CurrentEventIcon
        {
            get { return eventSetting.CurrentEventIcon(CurrentEvent.config == null ? EventType.Classic : CurrentEvent.config.eventType); }
        }

        /// <summary> The name the player goes by: the one saved, else the one the leaderboard gives a player without a name. </summary>
        public string UserName
        {
            get
            {
                string name = CommonDataManager.Instance.UserName;
                if (!string.IsNullOrEmpty(name))
                {
                    return name;
                }
                string id = CommonDataManager.Instance.UserId;
                return id.Length > 9 ? "User_" + id.Substring(id.Length - 9) : id;
            }
        }

        public void Init()
        {
            eventSetting = Resources.Load(EVENT_SETTING_PATH) as EventSetting;
            NotificationController.Instance.AddNotificationListener((uint)EventId.InitFinish, OnInitFinish);
            SceneManager.sceneLoaded += OnSceneLoaded;
        }

        public int MaxScoreInEvent(string eventId)
        {
            return CommonDataManager.Instance.getMaxEventScore(eventId);
        }

        public void FetchEventInfo()
        {
            NetworkManager.Instance.GameEvent(CommonDataManager.Instance.UserId, response =>
            {
                CurrentEvent = NetworkParser.ParseEventInfo(response);
                if (CurrentEvent == null)
                {
                    return;
                }
                if (OnEventLoaded != null)
                {
                    OnEventLoaded(this, EventArgs.Empty);
                }
                ShowEventPopUp(SceneManager.GetActiveScene().name);
            });
        }

        public void FetchLeaderboard(string eventId)
        {
            NetworkManager.Instance.Leaderboard(CommonDataManager.Instance.UserId, eventId, response =>
            {
                CurrentLeaderboard = NetworkParser.ParseLeaderboardData(response);
                UpdateUserRank();
                if (OnEventLeaderboardLoaded != null)
                {
                    OnEventLeaderboardLoaded(this, EventArgs.Empty);
                }
            });
        }

        /// <summary>
        /// A new best in the current event is kept and sent to the server; the leaderboard is then
        /// loaded again, which tells a better rank.
        /// </summary>
        public void RefreshPlayScore(int score)
        {
            string eventId = CurrentEvent.event_id;
            if (score <= MaxScoreInEvent(eventId))
            {
                return;
            }
            CommonDataManager.Instance.setMaxEventScore(eventId, score);
            UserMaxScoreUpdate = true;
            NetworkManager.Instance.PostEventData(CommonDataManager.Instance.UserId, eventId, score, CurrentGameRecord.GoalTimeSequence,
                response => FetchLeaderboard(eventId));
        }

        private void OnInitFinish(Notification notific)
        {
            FetchEventInfo();
            // The classic world best comes from the same server, once the user id is known.
            new ClassicDataHelper().FetchWorldHighestScore();
        }

        private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            popUpShown = false;
            ShowEventPopUp(scene.name);
        }

        /// <summary> Once an arrival, on the menu, while the event is open: the guide until it was shown, then the dialog. </summary>
        private void ShowEventPopUp(string sceneName)
        {
            if (popUpShown || sceneName != "Menu" || CurrentEvent == null || !CurrentEvent.isOpen)
            {
                return;
            }
            popUpShown = true;
            WindowUtil.ShowPopUpWindow(CommonDataManager.Instance.FirstShowEvent ? "EventGuideView" : PrefabConst.Event_DIALOG);
        }

        private void UpdateUserRank()
        {
            EventLeaderboardItem user = FindUser(CurrentLeaderboard.nearby_list) ?? FindUser(CurrentLeaderboard.top_list);
            int rank = user == null ? 0 : user.rank;
            bool rose = rank > 0 && (userRank == 0 || rank < userRank);
            userRank = rank;
            if (rose && OnEventRankUpdate != null)
            {
                OnEventRankUpdate(this, EventArgs.Empty);
            }
        }

        private EventLeaderboardItem FindUser(List<EventLeaderboardItem> list)
        {
            if (list == null)
            {
                return null;
            }
            string userId = CommonDataManager.Instance.UserId;
            return list.Find(item => item.user_id == userId);
        }
    }
}
