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

    /// <summary>
    /// A best the server does not have yet is sent with the game's goal times; once it is taken,
    /// the world best is read again.
    /// </summary>
    public void SyncBestScore()
    {
        CommonDataManager data = Singleton<CommonDataManager>.Instance;
        if (!data.NeedSyncLocalScore) return;
        NetworkManager.Instance.PostClassicScore(data.UserId, data.BestScore, MonoSingleton<GameController>.Instance.playerGoalSetting.GoalTimeSequence, response =>
        {
            data.NeedSyncLocalScore = false;
            FetchWorldHighestScore();
        });
    }

    /// <summary> The highest classic score on the server, which the score bar runs to after the own best. </summary>
    public void FetchWorldHighestScore()
    {
        NetworkManager.Instance.ClassicLeaderboard(Singleton<CommonDataManager>.Instance.UserId, response =>
        {
            int score = NetworkParser.ParseClassicLeaderboard(response);
            if (score > 0) Singleton<CommonDataManager>.Instance.WorldHighestScore = score;
        });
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
