/*
 * Singleton holding the selected game mode and small user actions that update other managers. Init
 * sets the mode to Classic, then initializes the ball skin, team, ball particle and AI particle
 * managers in that order. The purchase and counter methods write flags and totals into
 * CommonDataManager.
 */
using UnityEngine;

namespace RenveVel
{
    public class UserDataManager : Singleton<UserDataManager>
    {

        BSKGameModel currentPattern;
        public void Init()
        {
            currentPattern = BSKGameModel.Classic;
          
            Singleton<BallSkinManager>.Instance.Init();
            Singleton<TeamManager>.Instance.Init();
            Singleton<BallParticleManager>.Instance.Init();
            Singleton<AIParticleManager>.Instance.Init();
        }

        void ClearDataForTest()
        {
        }

        public BSKGameModel CurrentPattern
        {
            get {
                // A None stored through the setter is replaced by Classic on the next read, so
                // this getter never returns None.
                if (currentPattern == BSKGameModel.None)
                {
                    currentPattern = BSKGameModel.Classic;
                }
                return currentPattern;
            }
            set { currentPattern = value; }
        }

        public void AddGoalsNum()
        {
            Singleton<CommonDataManager>.Instance.GoalsNum += 1;
        }

        public RemoteConfig UserConfig { get; set; }

        public void IAPBuyAllSkin()
        {
            // The all-skins purchase also sets the no-ads flag, then unlocks every skin through
            // BallSkinManager.
            Singleton<CommonDataManager>.Instance.IsNoAdBought = true;
            Singleton<CommonDataManager>.Instance.IsAllSkinBought = true;
            RenveVel.Singleton<RenveVel.BallSkinManager>.Instance.UnlockAllSkin();
        }

        public void IAPBuyNoAds()
        {
            Singleton<CommonDataManager>.Instance.IsNoAdBought = true;
        }

        public void AddPlaySessions()
        {
            Singleton<CommonDataManager>.Instance.PlaySessions = Singleton<CommonDataManager>.Instance.PlaySessions + 1;
        }

    }
}
