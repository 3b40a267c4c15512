/*
 * Pairs one challenge setting with its AI level model and a game record. It derives the display
 * text and goal stars by comparing the record's GapPoint with the setting's three goal thresholds.
 */
using UnityEngine;
namespace RenveVel{
public class ChallengeLevel {
		TAILevelModel aiLevel;
		TChallengeSetting setting;
		public ChallengeLevel(TChallengeSetting setting,TAILevelModel aiLevel) 
		{
			this.setting=setting;
			this.aiLevel=aiLevel;
		}

		public TAILevelModel AILevelModel {
			get{
				return aiLevel;
			}
		}

		public TChallengeSetting ChallengeSetting {
			get{
				return setting;
			}
		}

		public ChallengeGameRecord GameRecord { get; set; }

		public bool Unlocked {
			get{
				// Read live from CommonDataManager on each access rather than stored here.
				return PRIROLIOCore.Singleton<ChallengeManager>.Instance.LevelUnlocked (setting.index);
			}
		}

		public int Goal1Complete {
			get{
				// A goal is met when the gap is at least its threshold. For example, a gap of 12
				// meets a goal1 of 10 but not a goal2 of 15. With no record, every goal is 0.
				if(this.GameRecord!=null&&this.GameRecord.GapPoint>=setting.goal1){
	                return 1;
				}
				return 0;
			}
		}

		public int Goal2Complete {
			get{ 
			    if(this.GameRecord!=null&&this.GameRecord.GapPoint>=setting.goal2){
	                return 1;
				}
			    return 0; 
			}
		}

		public int Goal3Complete {
			get{ 
			    if(this.GameRecord!=null&&this.GameRecord.GapPoint>=setting.goal3){
	                return 1;
				}
			    return 0;
			}
		}

		public int GoalCompleteNumber {
			get{ 

				// The result ranges from 0 to 3.
				return Goal1Complete+Goal2Complete+Goal3Complete;
			}
		}

		public string LevelName {
			get{
				// The setting's name is used as a format string, filled with the level index.
				return string.Format(setting.name,setting.index);

			}
		}

		public string LevelDesc{
			get{
				// The description is a format string filled with the third goal's threshold.
				return string.Format(setting.desc, setting.goal3);
			}
		}

		public string BestScore{
			get{
				// No record and a zero gap both show 0. Positive gaps get a plus, for example +7,
				// and negative gaps keep their minus, for example -4.
				if(this.GameRecord==null||this.GameRecord.GapPoint==0){
					return string.Empty+0;
				}
				if(this.GameRecord.GapPoint>0){
					return "+"+this.GameRecord.GapPoint;
				}
				return this.GameRecord.GapPoint+"";
			}
		}

}
}
