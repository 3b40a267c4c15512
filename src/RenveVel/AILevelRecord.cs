/*
 * Keeps per-level win and loss counts against the AI in PlayerPrefs, as one JSON list under
 * ai_record. Init seeds ten empty records, for levels 1 to 10, only when the key is absent.
 * UpdateAILevelRecord reads the whole list, changes one entry and writes the whole list back, so
 * it needs Init to have run first.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

namespace RenveVel
{
    public class AILevelRecord : Singleton<AILevelRecord>
    {
	    private const string KEY_AI_RECORD = "ai_record";
		private const int AI_WIN = 1;
		private const int AI_FAIL = 0;
		 
		public int aiLevel {set;get;}
		public int winCount {set;get;}
		public int failCount {set;get;}
		public double winRate {set;get;}
		public void Init()
		{
			if (!PlayerPrefs.HasKey(KEY_AI_RECORD))
			{
				List<AILevelRecord> aiLevelList = new List<AILevelRecord>();
				for(int i=0;i<10;i++){
					AILevelRecord model = new AILevelRecord();
					model.aiLevel = i+1;
					aiLevelList.Add(model);
				}
				string json = JsonMapper.ToJson (aiLevelList);
				PlayerPrefs.SetString(KEY_AI_RECORD,json);
			}
		}
 
		public void UpdateAILevelRecord(int aiLevel,int result)
		{
			List<AILevelRecord> recordList = new List<AILevelRecord>();
			string json = PlayerPrefs.GetString(KEY_AI_RECORD);
			recordList = JsonMapper.ToObject<List<AILevelRecord>> (json);
			// Levels map to list positions, so aiLevel must be 1 to 10, and any result other than
			// AI_WIN counts as a loss. With 3 wins and 1 loss, winRate = 3 / 4 = 0.75.
			int index = aiLevel - 1;
			if(result == AI_WIN)
			{
				recordList[index].winCount++;
			}else
			{
				recordList[index].failCount++;
			}
			recordList[index].winRate = (double)(recordList[index].winCount)/(double)(recordList[index].winCount + recordList[index].failCount);
			string jsonNew = JsonMapper.ToJson (recordList);
			PlayerPrefs.SetString(KEY_AI_RECORD,jsonNew);
		}
    }
}
