/*
 * Saves and reads back game records as JSON through LitJson and DataSaveHelper, using one folder
 * per mode and, for challenge and adventure, one file per level index. Each Save method reads the
 * stored list, sorts it by the mode's score field, keeps one earlier record when two or more are
 * stored, appends the new record and rewrites the whole file. Each Load method returns the parsed
 * list in stored order, or null when the read text is null or empty. Each Top method calls its
 * Load method, sorts the freshly parsed list best first and returns its first element.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameRecordManager : Singleton<GameRecordManager> {
    const string JSON_SUFFIX = ".json";


    /// <summary>
    /// Folder names passed to DataSaveHelper, one per mode.
    /// </summary>
    const string FOLDER_CLASSIC="classic";
    const string FOLDER_PVP="pvp";
    const string FOLDER_CHALLENGE="challenge";
    const string FOLDER_ADVENTURE="adventure";

    const string FILE_CLASSIC="classic_record";
    const string FILE_PVP="pvp_record";
    /// <summary>
    /// Challenge and adventure file names end in an underscore because the level index is appended,
    /// e.g. LevelIndex 3 gives "challenge_record_3".
    /// </summary>
    const string FILE_CHALLENGE="challenge_record_";
    const string FILE_ADVENTURE="adventure_record_";

    /// <summary>
    /// With the value 2, every save writes at most two records: one kept earlier record plus the
    /// new one. Count is compared against it, but the number of kept records is fixed at one.
    /// </summary>
    public const int MAX_SIZE = 2;

    /// <summary>
    /// 保存經典記錄
    /// </summary>
    public void SaveClassicGameRecord(RenveVel.ClassicGameRecord gameRecord) {
        if (gameRecord == null)
            return;

        //讀取文件
        string jsonString = DataSaveHelper.ReadDataFromFile(FOLDER_CLASSIC, FILE_CLASSIC);
        // Capacity only; the list holds at most the one kept record plus the new one.
        List<RenveVel.ClassicGameRecord> tempList = new List<RenveVel.ClassicGameRecord>(MAX_SIZE);

        // Null or empty text means no earlier records, so the new record is written alone.
        if (!string.IsNullOrEmpty(jsonString)) {
            List<RenveVel.ClassicGameRecord> allList = JsonMapper.ToObject<List<RenveVel.ClassicGameRecord>>(jsonString);

            if (allList.Count >= MAX_SIZE) {
                // Sorts by PlayScore in descending order, since the comparator subtracts a from b.
                allList.Sort((RenveVel.ClassicGameRecord a, RenveVel.ClassicGameRecord b) => b.PlayScore - a.PlayScore);
                // Keeps one record at index max(0, Count - 3) of the sorted list: with 2 or 3
                // stored records that is the highest score, and with 4 it is the second highest.
                tempList.AddRange(allList.GetRange(Math.Max(0, allList.Count - MAX_SIZE - 1), Math.Max(0, 1)));
            } else {
                // Zero or one earlier record is kept unchanged.
                tempList.AddRange(allList);
            }
        }

        //添加記錄
        tempList.Add(gameRecord);

        //保存文件
        jsonString = JsonMapper.ToJson(tempList);
        // Overwrites the file with the whole new list.
        DataSaveHelper.WriteDataToFile(FOLDER_CLASSIC, FILE_CLASSIC, jsonString);
    }

    /// <summary>
    /// 加載經典記錄
    /// </summary>
    public List<RenveVel.ClassicGameRecord> LoadClassicGameRecord() {
        //讀取文件
        string jsonString = DataSaveHelper.ReadDataFromFile(FOLDER_CLASSIC, FILE_CLASSIC);

        if (!string.IsNullOrEmpty(jsonString)) {
            List<RenveVel.ClassicGameRecord> allList = JsonMapper.ToObject<List<RenveVel.ClassicGameRecord>>(jsonString);
            // Returned in file order, not sorted; use TopClassicGameRecord for the best score.
            return allList;
        }


        // Returns null rather than an empty list, so callers must check for null.
        return null;
    }


    /// <summary>
    /// 最高歷史分數的記錄
    /// </summary>
    public RenveVel.ClassicGameRecord TopClassicGameRecord() {
        List<RenveVel.ClassicGameRecord> allList = LoadClassicGameRecord();

        if (allList != null && allList.Count > 0) {
            // Sorting only reorders this freshly parsed list; the file is not rewritten.
            allList.Sort((RenveVel.ClassicGameRecord a, RenveVel.ClassicGameRecord b) => b.PlayScore - a.PlayScore);
            return allList[0];
        }

        return null;
    }


    /// <summary>
    /// 保存PvP記錄
    /// </summary>
    public void SavePvPGameRecord(RenveVel.PvPGameRecord gameRecord) {
        if (gameRecord == null)
            return;

        //讀取文件
        string jsonString = DataSaveHelper.ReadDataFromFile(FOLDER_PVP, FILE_PVP);
        List<RenveVel.PvPGameRecord> tempList = new List<RenveVel.PvPGameRecord>(MAX_SIZE);

        if (!string.IsNullOrEmpty(jsonString)) {
            List<RenveVel.PvPGameRecord> allList = JsonMapper.ToObject<List<RenveVel.PvPGameRecord>>(jsonString);

            if (allList.Count >= MAX_SIZE) {
                allList.Sort((RenveVel.PvPGameRecord a, RenveVel.PvPGameRecord b) => b.PlayScore - a.PlayScore);
                // Same index rule as the classic save: with 2 or 3 stored records the highest
                // PlayScore is kept.
                tempList.AddRange(allList.GetRange(Math.Max(0, allList.Count - MAX_SIZE - 1), Math.Max(0, 1)));
            } else {
                tempList.AddRange(allList);
            }
        }

        //添加記錄
        tempList.Add(gameRecord);

        //保存文件
        jsonString = JsonMapper.ToJson(tempList);
        DataSaveHelper.WriteDataToFile(FOLDER_PVP, FILE_PVP, jsonString);
    }

    /// <summary>
    /// 加載PvP記錄
    /// </summary>
    public List<RenveVel.PvPGameRecord> LoadPvPGameRecord() {
        //讀取文件
        string jsonString = DataSaveHelper.ReadDataFromFile(FOLDER_PVP, FILE_PVP);

        if (!string.IsNullOrEmpty(jsonString)) {
            List<RenveVel.PvPGameRecord> allList = JsonMapper.ToObject<List<RenveVel.PvPGameRecord>>(jsonString);
            return allList;
        }


        // Null when nothing was read, as in the classic load.
        return null;
    }


    /// <summary>
    /// 最高歷史分數的記錄
    /// </summary>
    public RenveVel.PvPGameRecord TopPvPGameRecord() {
        List<RenveVel.PvPGameRecord> allList = LoadPvPGameRecord();

        if (allList != null && allList.Count > 0) {
            allList.Sort((RenveVel.PvPGameRecord a, RenveVel.PvPGameRecord b) => b.PlayScore - a.PlayScore);
            return allList[0];
        }

        return null;
    }




    /// <summary>
    /// 保存挑戰記錄
    /// </summary>
    public void SaveChallengeGameRecord(RenveVel.ChallengeGameRecord gameRecord) {
        if (gameRecord == null)
            return;

        //讀取文件
        string jsonString = DataSaveHelper.ReadDataFromFile(FOLDER_CHALLENGE, FILE_CHALLENGE + gameRecord.LevelIndex);
        List<RenveVel.ChallengeGameRecord> tempList = new List<RenveVel.ChallengeGameRecord>(MAX_SIZE);

        if (!string.IsNullOrEmpty(jsonString)) {
            List<RenveVel.ChallengeGameRecord> allList = JsonMapper.ToObject<List<RenveVel.ChallengeGameRecord>>(jsonString);
            // Sorted before the count check, highest GapPoint first.
            allList.Sort((RenveVel.ChallengeGameRecord a, RenveVel.ChallengeGameRecord b) => b.GapPoint - a.GapPoint);

            if (allList.Count >= MAX_SIZE) {
                // Keeps only index 0, the highest GapPoint, once two or more are stored.
                tempList.AddRange(allList.GetRange(0, Math.Max(0, 1)));
            } else {
                tempList.AddRange(allList);
            }
        }

        //添加記錄
        tempList.Add(gameRecord);

        //保存文件
        jsonString = JsonMapper.ToJson(tempList);
        DataSaveHelper.WriteDataToFile(FOLDER_CHALLENGE, FILE_CHALLENGE + gameRecord.LevelIndex, jsonString);
    }

    /// <summary>
    /// 加載挑戰記錄
    /// </summary>
    public List<RenveVel.ChallengeGameRecord> LoadChallengeGameRecord(int challengeIndex) {
        //讀取文件
        string jsonString = DataSaveHelper.ReadDataFromFile(FOLDER_CHALLENGE, FILE_CHALLENGE + challengeIndex);

        // challengeIndex must equal the LevelIndex used when saving, or a different file is read.
        if (!string.IsNullOrEmpty(jsonString)) {
            List<RenveVel.ChallengeGameRecord> allList = JsonMapper.ToObject<List<RenveVel.ChallengeGameRecord>>(jsonString);
            return allList;
        }

        return null;
    }


    /// <summary>
    /// 加載挑戰記錄
    /// </summary>
    public RenveVel.ChallengeGameRecord TopChallengeGameRecord(int challengeIndex) {
        // Returns null when the level has no stored records.
        List<RenveVel.ChallengeGameRecord> allList = LoadChallengeGameRecord(challengeIndex);

        if (allList != null && allList.Count > 0) {
            allList.Sort((RenveVel.ChallengeGameRecord a, RenveVel.ChallengeGameRecord b) => b.GapPoint - a.GapPoint);
            return allList[0];
        }

        return null;
    }




    /// <summary>
    /// 保存冒险记录
    /// </summary>
    public void SaveAdventureGameRecord(RenveVel.AdventureGameRecord gameRecord) {
        if (gameRecord == null)
            return;

        string jsonString = DataSaveHelper.ReadDataFromFile(FOLDER_ADVENTURE, FILE_ADVENTURE + gameRecord.LevelIndex);
        List<RenveVel.AdventureGameRecord> tempList = new List<RenveVel.AdventureGameRecord>(MAX_SIZE);

        if (!string.IsNullOrEmpty(jsonString)) {
            List<RenveVel.AdventureGameRecord> allList = JsonMapper.ToObject<List<RenveVel.AdventureGameRecord>>(jsonString);
            // Scores within 0.001 of each other compare equal; otherwise the higher AdventurePoint
            // sorts first. For example, 5.0005 and 5.0 tie, while 5.01 comes before 5.0.
            allList.Sort((RenveVel.AdventureGameRecord a, RenveVel.AdventureGameRecord b) => {
                double aPoint = a.AdventurePoint;
                double bPoint = b.AdventurePoint;
                // The difference is cast to float before Mathf.Abs, so the tolerance test runs in
                // float precision.
                return Mathf.Abs((float)(aPoint - bPoint)) < 0.001 ? 0 : (bPoint > aPoint ? 1 : -1);
            });

            if (allList.Count >= MAX_SIZE) {
                // Keeps the record with the highest AdventurePoint.
                tempList.AddRange(allList.GetRange(0, Math.Max(0, 1)));
            } else {
                tempList.AddRange(allList);
            }
        }

        tempList.Add(gameRecord);

        jsonString = JsonMapper.ToJson(tempList);
        DataSaveHelper.WriteDataToFile(FOLDER_ADVENTURE, FILE_ADVENTURE + gameRecord.LevelIndex, jsonString);
    }

    /// <summary>
    /// 读取冒险记录
    /// </summary>
    /// <param name="levelIndex"></param>
    public List<RenveVel.AdventureGameRecord> LoadAdventureGameRecord(int levelIndex) {
        // The file name is built the same way as in SaveAdventureGameRecord, so levelIndex selects
        // that level's file.
        string jsonString = DataSaveHelper.ReadDataFromFile(FOLDER_ADVENTURE, FILE_ADVENTURE + levelIndex);

        if (!string.IsNullOrEmpty(jsonString)) {
            List<RenveVel.AdventureGameRecord> allList = JsonMapper.ToObject<List<RenveVel.AdventureGameRecord>>(jsonString);
            return allList;
        }

        return null;
    }

    /// <summary>
    /// 冒险最高分
    /// </summary>
    /// <param name="levelIndex"></param>
    public RenveVel.AdventureGameRecord TopAdventureGameRecord(int levelIndex) {
        List<RenveVel.AdventureGameRecord> allList = LoadAdventureGameRecord(levelIndex);

        if (allList != null && allList.Count > 0) {
            // Same tolerance comparator as the save; List.Sort is unstable, so among tied scores
            // the returned record is not fixed.
            allList.Sort((RenveVel.AdventureGameRecord a, RenveVel.AdventureGameRecord b) => {
                double aPoint = a.AdventurePoint;
                double bPoint = b.AdventurePoint;
                return Mathf.Abs((float)(aPoint - bPoint)) < 0.001 ? 0 : (bPoint > aPoint ? 1 : -1);
            });
            return allList[0];
        }

        return null;
    }

}
