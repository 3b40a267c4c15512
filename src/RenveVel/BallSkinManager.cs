using DorneTra;
using LitJson;
using System.Collections.Generic;
using UnityEngine;

namespace RenveVel
{
    /// <summary>
    /// The ball skins: the list from the SkinName table, their sprites and unlock conditions, which
    /// ones the player owns, the skin in use, the skin tried for one game and the AI's skin.
    /// </summary>
    public class BallSkinManager : Singleton<BallSkinManager>
    {
        private const string DEFAULT_IMG_PATH = "UI/Basketball/";
        // Saved through LocalPlayPrefs; CommonDataManager has no member for these.
        private const string UNLOCKED_SKIN_NAMES_KEY = "unlocked_skin_names";
        private const string CURRENT_BALL_SKIN_NAME_KEY = "current_ball_skin_name";

        private Dictionary<int, string> skinNameDic;
        private Dictionary<string, Sprite> ballSkinSpriteDic;
        // Empty until Init, so a check that runs before the tables are loaded (focus at start) unlocks nothing.
        private Dictionary<string, BallSkinModel> ballSkinModelDic = new Dictionary<string, BallSkinModel>();
        private List<string> unlockedSkinNameList = new List<string>();
        private List<BallSkinModel> newUnlockedSkins = new List<BallSkinModel>();
        private string currentBallSkinName;
        private string onceSkinName;

        public BallSkinManager()
        {
        }

        public void Init()
        {
            // Names and sprites first, because the models take their sprites from them.
            InitSkinDic();
            InitBallSkinModels();
            LoadUnlockedSkins();

            currentBallSkinName = LocalPlayPrefs.Instance.GetValue(CURRENT_BALL_SKIN_NAME_KEY, skinNameDic[0]);
            CurrentAISkinName = currentBallSkinName;
        }

        #region Common
        /// <summary> Skin names by table ID, 0 to Count-1. </summary>
        public Dictionary<int, string> SkinNameDic
        {
            get { return skinNameDic; }
        }

        public Dictionary<string, Sprite> BallSkinSpriteDic
        {
            get { return ballSkinSpriteDic; }
        }

        private void InitSkinDic()
        {
            skinNameDic = new Dictionary<int, string>();
            ballSkinSpriteDic = new Dictionary<string, Sprite>();

            var list = Singleton<CSVModelManager>.Instance.GetTSkinModels();
            foreach (var model in list)
            {
                if (!skinNameDic.ContainsKey(model.ID))
                {
                    skinNameDic.Add(model.ID, model.SkinName);
                    ballSkinSpriteDic[model.SkinName] = ResourceUtils.GetSprite(DEFAULT_IMG_PATH + model.JPGName);
                }
            }
        }

        private void InitBallSkinModels()
        {
            ballSkinModelDic = new Dictionary<string, BallSkinModel>();

            var list = Singleton<CSVModelManager>.Instance.GetTUnlockSkinConditionModels();
            foreach (var condition in list)
            {
                BallSkinModel model = new BallSkinModel(condition);
                Sprite sprite;
                ballSkinSpriteDic.TryGetValue(model.Name, out sprite);
                model.BallSprite = sprite;
                ballSkinModelDic[model.Name] = model;
            }
        }
        #endregion

        #region Unlock
        /// <summary>
        /// The owned skins. Skins without an unlock condition are owned from the start.
        /// </summary>
        public List<string> UnlockedSkinNameList
        {
            get { return unlockedSkinNameList; }
        }

        /// <summary>
        /// Skins unlocked but not yet announced; the home and score views show and remove them.
        /// </summary>
        public List<BallSkinModel> NewUnlockedSkins
        {
            get { return newUnlockedSkins; }
        }

        private void LoadUnlockedSkins()
        {
            string saved = LocalPlayPrefs.Instance.GetValue(UNLOCKED_SKIN_NAMES_KEY, string.Empty);
            unlockedSkinNameList = string.IsNullOrEmpty(saved) ? new List<string>() : JsonMapper.ToObject<List<string>>(saved);

            foreach (var name in skinNameDic.Values)
            {
                if (!ballSkinModelDic.ContainsKey(name) && !unlockedSkinNameList.Contains(name))
                {
                    unlockedSkinNameList.Add(name);
                }
            }
            SaveUnlockedSkins();
        }

        private void SaveUnlockedSkins()
        {
            LocalPlayPrefs.Instance.Save(UNLOCKED_SKIN_NAMES_KEY, JsonMapper.ToJson(unlockedSkinNameList));
        }

        /// <summary>
        /// Records the skin as owned. With isNew it is also queued in NewUnlockedSkins to be
        /// announced. A skin already owned is left as it is.
        /// </summary>
        public void AddUnlockedSkinName(string skinName, bool isNew)
        {
            if (unlockedSkinNameList.Contains(skinName))
            {
                return;
            }
            unlockedSkinNameList.Add(skinName);
            SaveUnlockedSkins();

            BallSkinModel model;
            if (isNew && ballSkinModelDic.TryGetValue(skinName, out model))
            {
                newUnlockedSkins.Add(model);
            }
        }

        public void ClearNewUnlockedSkins()
        {
            newUnlockedSkins.Clear();
        }

        public bool IsAllSkinUnlock()
        {
            foreach (var name in skinNameDic.Values)
            {
                if (!unlockedSkinNameList.Contains(name))
                {
                    return false;
                }
            }
            return true;
        }

        public void UnlockAllSkin()
        {
            foreach (var name in skinNameDic.Values)
            {
                if (!unlockedSkinNameList.Contains(name))
                {
                    unlockedSkinNameList.Add(name);
                }
            }
            SaveUnlockedSkins();
        }

        /// <summary>
        /// Unlocks every locked skin whose condition is of this type and is now met. Each one is
        /// queued in NewUnlockedSkins; with notify, UNLOCK_NEW_BALL is also sent with the model, so
        /// a running game shows it at once.
        /// </summary>
        public void CheckHadUnlockBall(SkinUnlockType type, bool notify)
        {
            CheckUnlock((int)type, notify);
        }

        private void CheckUnlock(int unlockType, bool notify)
        {
            foreach (var model in ballSkinModelDic.Values)
            {
                // Coin-only skins (coin_need_state 1) are never unlocked by progress.
                if (model.UnlockType != unlockType || model.CoinUnlockType == 1 || unlockedSkinNameList.Contains(model.Name))
                {
                    continue;
                }
                if (model.IsUnlocked)
                {
                    AddUnlockedSkinName(model.Name, true);
                    if (notify)
                    {
                        BSKCore.NotificationController.Instance.SendNotification(NotificationConst.UNLOCK_NEW_BALL, model);
                    }
                }
            }
        }

        /// <summary>
        /// Run when a game starts: counts the skin in play among the skins used, and a tried skin
        /// among the skins tried, then checks the unlocks that count tried skins.
        /// </summary>
        public void CheckDiffSkins()
        {
            CommonDataManager data = Singleton<CommonDataManager>.Instance;
            if (string.IsNullOrEmpty(onceSkinName))
            {
                data.UseDifferentSkinNames = AddDistinctName(data.UseDifferentSkinNames, currentBallSkinName);
            }
            else
            {
                data.TryDifferentSkinNames = AddDistinctName(data.TryDifferentSkinNames, onceSkinName);
                CheckUnlock((int)UnlockType.TryDifferentSkinNames, true);
            }
        }

        private string AddDistinctName(string json, string skinName)
        {
            List<string> names = string.IsNullOrEmpty(json) ? new List<string>() : JsonMapper.ToObject<List<string>>(json);
            if (!names.Contains(skinName))
            {
                names.Add(skinName);
            }
            return JsonMapper.ToJson(names);
        }
        #endregion

        #region Tried skin
        public BallSkinModel CurrentTriedBallModel { get; private set; }

        /// <summary> Picks the locked skin whose unlock dialog is about to open. </summary>
        public void UpdateTriedBallModel(string skinName)
        {
            BallSkinModel model;
            ballSkinModelDic.TryGetValue(skinName, out model);
            CurrentTriedBallModel = model;
        }

        /// <summary>
        /// A skin lent for the next game (after an ad); it is played until ClearOnceSkin at game
        /// over. Each loan counts as one skin try.
        /// </summary>
        public string OnceSkinName
        {
            get { return onceSkinName; }
            set
            {
                onceSkinName = value;
                Singleton<CommonDataManager>.Instance.TrySkinTimes += 1;
                Singleton<BallParticleManager>.Instance.UpdateParticle();
            }
        }

        public void ClearOnceSkin()
        {
            if (!string.IsNullOrEmpty(onceSkinName))
            {
                onceSkinName = null;
                Singleton<BallParticleManager>.Instance.UpdateParticle();
            }
        }
        #endregion

        #region Current skin
        /// <summary>
        /// The skin in play: the lent skin while there is one, else the chosen one. Setting it saves
        /// the choice and reloads the ball effects.
        /// </summary>
        public string CurrentBallSkinName
        {
            get
            {
                if (!string.IsNullOrEmpty(onceSkinName))
                {
                    return onceSkinName;
                }
                return currentBallSkinName;
            }
            set
            {
                currentBallSkinName = value;
                LocalPlayPrefs.Instance.Save(CURRENT_BALL_SKIN_NAME_KEY, value);
                Singleton<BallParticleManager>.Instance.UpdateParticle();
            }
        }

        public Sprite CurrentBallSkin
        {
            get { return GetSkinSprite(CurrentBallSkinName); }
        }

        public string CurrentAISkinName { get; private set; }

        public Sprite AIBallSkin
        {
            get { return GetSkinSprite(CurrentAISkinName); }
        }

        /// <summary>
        /// Gives the AI a random skin other than the player's, and reloads its ball effects.
        /// </summary>
        public void InitAISkin()
        {
            List<string> names = new List<string>();
            foreach (var name in skinNameDic.Values)
            {
                if (name != CurrentBallSkinName)
                {
                    names.Add(name);
                }
            }
            if (names.Count > 0)
            {
                CurrentAISkinName = names[Random.Range(0, names.Count)];
            }
            Singleton<AIParticleManager>.Instance.UpdateParticle();
        }

        private Sprite GetSkinSprite(string skinName)
        {
            Sprite sprite;
            if (skinName != null && ballSkinSpriteDic.TryGetValue(skinName, out sprite))
            {
                return sprite;
            }
            return null;
        }
        #endregion
    }
}
