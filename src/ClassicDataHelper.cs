using RenveVel;
using UnityEngine;

public class ClassicDataHelper {


    public void CheckBestScore()
    {
        // Only a strictly higher score is saved; a tie does not mark the score for syncing.
        if (Singleton<ScoreController>.Instance.CurrentScore > Singleton<CommonDataManager>.Instance.BestScore)
        {
            Singleton<CommonDataManager>.Instance.BestScore = Singleton<ScoreController>.Instance.CurrentScore;
            Singleton<CommonDataManager>.Instance.NeedSyncLocalScore = true;
        }
    }

    public void CheckScoreUnlockBall()
    {
       
    }

    public void CheckComboUnlockBall(int combo)
    {
       
    }

    public void CheckGoalUnlockBall()
    {

    }
}
