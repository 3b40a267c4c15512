/*
 * Builds, on the first Init call, an AdventureLevel for each adventure setting from
 * CSVModelManager, paired with that ID's saved record that has the highest AdventurePoint, or a
 * new empty record if none was saved. AllAdventureLevel returns the levels in settings order.
 * UpdateLevelRecord persists a record and puts the same object into both dictionaries, so each
 * level sees it. LevelPassCount and NeedShowFailDialog read those records, while TotalPassNumber
 * asks CommonDataManager instead. AllAdventureLevel, UpdateLevelRecord and TotalPassNumber use the
 * collections without null checks, so Init must run first.
 */
using RenveVel;
using DorneTra;
using System.Collections.Generic;
using UnityEngine;

namespace RenveVel
{
    public class AdventureManager : Singleton<AdventureManager>
    {
        /// <summary>
        /// Makes Init run its body once; later calls keep the existing dictionaries and records.
        /// </summary>
        private bool                   initialized;
        private List<TAdventureSetting> adventureSettings;
        /// <summary>
        /// Keyed by setting ID; UpdateLevelRecord replaces entries here.
        /// </summary>
        private Dictionary<int,     AdventureGameRecord> adventureGameRecords;
        /// <summary>
        /// Keyed by setting ID; each level holds the same record object stored in
        /// adventureGameRecords.
        /// </summary>
        private Dictionary<int, AdventureLevel> adventureLevels;
        private AdventureLevel currentLevel;
        public  AdventureManager()
        {
        }

        public void Init()
        {
            if (!initialized)
            {
                adventureSettings = Singleton<CSVModelManager>.Instance.GetAdventureSettings();
                int count = adventureSettings.Count;
                adventureGameRecords = new Dictionary<int, AdventureGameRecord>(count);
                for (int i = 0; i < count; i++)
                {
                    TAdventureSetting tAdventureSetting = adventureSettings[i];
                    // A null or empty result means nothing was saved for this ID, so the else
                    // branch creates a record.
                    List<AdventureGameRecord> gameRecords = GameRecordManager.Instance.LoadAdventureGameRecord(tAdventureSetting.ID);
                    if (gameRecords != null && gameRecords.Count>0)
                    {
                        // Sorts in descending order of AdventurePoint, so index 0 is the best
                        // record. Points closer than 0.001 compare equal, so their relative order
                        // is not fixed: for 3.0, 5.0005 and 5.0, either of the last two may end up
                        // first and 3.0 ends up last.
                        gameRecords.Sort((a, b) =>
                        {
                            double aPoint = a.AdventurePoint;
                            double bPoint = b.AdventurePoint;
                            if (Mathf.Abs((float)(aPoint - bPoint)) < 0.001)
                            {
                                return 0;
                            }
                            return bPoint > aPoint ? 1 : -1;
                        });
                        adventureGameRecords[tAdventureSetting.ID] = gameRecords[0];
                    }
                    else
                    {
                        adventureGameRecords[tAdventureSetting.ID] = new AdventureGameRecord()
                        {
                            LevelIndex = tAdventureSetting.ID, Type = tAdventureSetting.Type,
                        };
                    }
                }

                adventureLevels = new Dictionary<int, AdventureLevel>(count);
                // Must follow the first loop, because it reads adventureGameRecords for each ID.
                // With a duplicate ID, the later setting replaces the earlier level in the
                // dictionary.
                for (int i = 0; i < count; i++)
                {
                    TAdventureSetting tAdventureSetting = adventureSettings[i];
                    AdventureLevel     levelInfo = new AdventureLevel(tAdventureSetting);
                    levelInfo.GameRecord = adventureGameRecords[tAdventureSetting.ID];
                    adventureLevels[tAdventureSetting.ID] = levelInfo;
                }
                initialized = true;
            }
        }

        /// <summary>
        /// The array has one slot per setting, in settings order. A duplicated ID would yield the
        /// same level object twice.
        /// </summary>
        public AdventureLevel[] AllAdventureLevel()
        {
            int count = adventureSettings.Count;
            AdventureLevel[] levelInfos = new AdventureLevel[count];
            for (int i = 0; i < count; i++)
            {
                levelInfos[i] = adventureLevels[adventureSettings[i].ID];
            }

            return levelInfos;
        }

        public void UpdateLevelRecord(AdventureGameRecord gameRecord)
        {
            if (gameRecord != null)
            {
                // Logs only when a known level goes from not won to won. A repeat win, or a record
                // for an index not yet present, logs nothing.
                if (adventureGameRecords.ContainsKey(gameRecord.LevelIndex) && !adventureGameRecords[gameRecord.LevelIndex].isWin && gameRecord.isWin) {
                    FacebookEventLogger.PassLevel("pass challenge");
                }
                GameRecordManager.Instance.SaveAdventureGameRecord(gameRecord);
                adventureGameRecords[gameRecord.LevelIndex] = gameRecord;
                // The level takes the same record, as Init gives each level its record.
                if (adventureLevels.ContainsKey(gameRecord.LevelIndex)) {
                    adventureLevels[gameRecord.LevelIndex].GameRecord = gameRecord;
                }
            }
        }

        public AdventureLevel CurrentLevel
        {
            get { return currentLevel; }
            set
            {
                currentLevel = value;
            }
        }

        /// <summary>
        /// 通关的关卡总数
        /// </summary>
        public int LevelPassCount
        {
            // Counts using each level's own record. After Init every level has one, and
            // UpdateLevelRecord ignores null records.
            get
            {
                if (adventureLevels == null || adventureLevels.Count == 0)
                {
                    return 0;
                }

                int count = 0;
                foreach (var level in adventureLevels.Values)
                {
                    if (level.GameRecord.isWin)
                    {
                        count += 1;
                    }
                }

                return count;
            }
        }
        
        /// <summary>
        /// 完成的总的关卡数
        /// </summary>
        public int TotalPassNumber
        {
            // Uses a pass flag from CommonDataManager rather than the records' isWin, so it is
            // counted separately from LevelPassCount.
            get
            {
                int count = 0;
                var  levels  = AllAdventureLevel();
                for (int i = 0; i < levels.Length; i++)
                {
                    if (levels[i]       != null && Singleton<CommonDataManager>.Instance.GetPassPlayAdventureLevel(levels[i].AdventureSetting.ID))
                    {
                        count += 1;
                    }
                }

                return count;
            }
        }

        public bool NeedShowFailDialog
        {
            get
            {
                // Without a current level there is nothing to report.
                if (currentLevel == null) return false;
                
                return currentLevel.GameRecord != null && !currentLevel.GameRecord.isWin;
            }
        }

        public void ShowAdventureDialog(AdventureLevel level)
        {
            // Opens the popup by name and hands the level to its AdventureDialog component.
            GameObject dialogGo = WindowUtil.ShowPopUpWindow("AdventureDialog", -1, true);
            AdventureDialog dialog = dialogGo.GetComponent<AdventureDialog>();
            dialog.ShowDialog(level);
            var record = GameRecordManager.Instance.TopAdventureGameRecord(level.AdventureSetting.ID);
        }
    }
}
