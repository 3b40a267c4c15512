/*
 * Singleton that loads challenge settings and AI levels from CSV data once, keeps the best saved
 * record for each level index, and builds one ChallengeLevel per setting. Init must run before
 * AllChallengeLevel, ChallengeLevelAtLevelIndex or the CurrentLevel setter, because they read the
 * dictionaries and the aiMode it fills. UpdateChallengeLevel saves a new record, refreshes the
 * cached best one and raises LastUnlockLevel on a win. The unlock state itself lives in
 * CommonDataManager.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
namespace RenveVel{

public class ChallengeManager : PRIROLIOCore.Singleton<ChallengeManager> {
	bool initialized=false;
	List<TChallengeSetting> challengeSettings;
	Dictionary<int, ChallengeGameRecord> challengeGameRecords;
	Dictionary<int, ChallengeLevel> challengeLevels;
	List < TAILevelModel > aiChallengeLevel;

	public void Init() {
		// Later calls keep the data loaded by the first call.
		if (initialized) {
			return;
		}
		this.challengeSettings = PRIROLIOCore.Singleton<CSVModelManager>.Instance.GetTChallengeSetting();
		this.aiChallengeLevel = PRIROLIOCore.Singleton<CSVModelManager>.Instance.GetAILevel();

		int count=challengeSettings.Count;
		challengeGameRecords=new Dictionary<int,ChallengeGameRecord>(count);

		for(int i=0;i<count;i++){
			TChallengeSetting setting=challengeSettings[i];
			List<ChallengeGameRecord> gameRecords= PRIROLIOCore.Singleton<GameRecordManager>.Instance.LoadChallengeGameRecord(setting.index);
			if(gameRecords!=null&&gameRecords.Count>0){
				// The comparator b-a sorts by GapPoint in descending order, so element 0 is the
				// record with the largest gap.
				gameRecords.Sort( (ChallengeGameRecord a,ChallengeGameRecord b) =>{
					return b.GapPoint-a.GapPoint;
				});
				challengeGameRecords[setting.index]=gameRecords[0];

			}else{
				// Levels without records get an explicit null, so that indexer lookups elsewhere
				// find the key instead of throwing.
				challengeGameRecords[setting.index]=null;
			}
		}

		aiMode = Resources.Load("Configs/AISetting") as AIMode;
		challengeLevels = new Dictionary<int, ChallengeLevel>(count);
		// Settings and AI models are paired by list position, so the AI list needs at least as
		// many entries as the settings list.
		for(int i=0;i<count;i++){
			TAILevelModel aiModel=aiChallengeLevel[i];
			TChallengeSetting setting=challengeSettings[i];
			ChallengeLevel challengeLevel=new ChallengeLevel(setting,aiModel);
			challengeLevel.GameRecord=challengeGameRecords[setting.index];
			challengeLevels[setting.index]=challengeLevel;
		}
		initialized=true;
	}


	public void UpdateChallengeLevel(ChallengeGameRecord challengeGameRecord){
		if(challengeGameRecord==null){return;}
		// Saving before reloading lets the new record compete for the best.
		PRIROLIOCore.Singleton<GameRecordManager>.Instance.SaveChallengeGameRecord(challengeGameRecord);
		List<ChallengeGameRecord> gameRecords= PRIROLIOCore.Singleton<GameRecordManager>.Instance.LoadChallengeGameRecord(challengeGameRecord.LevelIndex);
		gameRecords.Sort( (ChallengeGameRecord a,ChallengeGameRecord b) =>{
			return b.GapPoint-a.GapPoint;
		});
		// Only the cache changes here. Each ChallengeLevel's GameRecord is refreshed from it in
		// AllChallengeLevel.
		challengeGameRecords[challengeGameRecord.LevelIndex]=gameRecords[0];

		if(challengeGameRecord.GapPoint>0){
			// A win unlocks the next level without lowering progress. For example, winning level 3
			// keeps a LastUnlockLevel of 5 at 5, but raises 2 to 4.
			PRIROLIOCore.Singleton<CommonDataManager>.Instance.LastUnlockLevel=Math.Max(PRIROLIOCore.Singleton<CommonDataManager>.Instance.LastUnlockLevel,challengeGameRecord.LevelIndex+1);
		}

	}

	public ChallengeLevel[] AllChallengeLevel() {
		int count=challengeSettings.Count;
		ChallengeLevel[] result=new ChallengeLevel[count];
		for(int i=0;i<count;i++){
			result[i]=challengeLevels[challengeSettings[i].index];
			// Each call reassigns the cached best record, overwriting any GameRecord set
			// elsewhere, such as by ChallengeScoreView.
			result[i].GameRecord=challengeGameRecords[challengeSettings[i].index];
		}
		return result;
	}

	public ChallengeLevel ChallengeLevelAtLevelIndex (int LevelIndex){
		// An index with no setting throws KeyNotFoundException.
		return challengeLevels[LevelIndex];
	}

	public bool LevelUnlocked(int LevelIndex){
		return PRIROLIOCore.Singleton<CommonDataManager>.Instance.LastUnlockLevel>=LevelIndex;
	}

	public void UnLockLevel(int LevelIndex){
		// Assigns the value directly, so it can also lower progress.
		PRIROLIOCore.Singleton<CommonDataManager>.Instance.LastUnlockLevel = LevelIndex;
	}

	ChallengeLevel currentLevel;
	AIMode aiMode;
	public ChallengeLevel CurrentLevel {
		get {
			return currentLevel;
		}
		set {
			currentLevel = value;
			// Needs Init to have loaded aiMode and needs a non-null value. It copies the level's
			// AI level into the AISetting asset before passing the level itself to that asset.
			aiMode.AIChallengeLevel=value.AILevelModel.aiLevel;
			aiMode.setAIChallengeLevel(value);
		}
	}

}


}
