/*
 * Records of one finished game: a base with mode, score and time, plus one subclass per mode whose
 * constructor sets GameMode. Each subclass derives its outcome from stored values on every read.
 * For adventure that is a win or quick loss from point and target; for challenge and PvP it is a
 * gap or result from the player and AI scores.
 */
using System;


namespace RenveVel
{
    public class GameRecord
    {
        public GameRecord()
        { }

        public BSKGameModel GameMode { get; set; }
        public int PlayScore { get; set; }
        public DateTime PlayTime { get; set; }

    }

    public class AdventureGameRecord : GameRecord
    {
        /// <summary>
        /// Only the value 2 changes the rules below; every other value uses the goal rule.
        /// </summary>
        public int Type;
        public AdventureGameRecord()
        {
            GameMode = BSKGameModel.Adventure;
        }
        public int LevelIndex { get; set; }
        public double AdventurePoint { get; set; }
        public double TargetePoint { get; set; }
        public bool isWin
        {
            get
            {
                //countdown 0star 
                if (Type == 2)
                {
                    // With target 3, point 3 wins, while point 4 is a QuickLose here but would be
                    // a win under the goal rule.
                    return AdventurePoint > 0 && (AdventurePoint - TargetePoint) == 0;
                }
                //goal star
                else
                {
                    return AdventurePoint > 0 && (AdventurePoint - TargetePoint) >= 0;
                }

            }
        }

        //0star 
        public bool QuickLose
        {
            // A positive point is required here too, so a point of 0 is never a win or a quick
            // loss.
            get { return Type == 2 && AdventurePoint > 0 && (AdventurePoint - TargetePoint) > 0; }
        }
    }

    public class ChallengeGameRecord : GameRecord
    {
        public ChallengeGameRecord()
        {
            GameMode = BSKGameModel.Challenge;
        }
        public int LevelIndex { get; set; }
        public int AIScore { get; set; }
        /// <summary>
        /// For example, 12 against an AI's 9 gives 3; the gap is negative when the AI is ahead.
        /// </summary>
        public int GapPoint { get { return PlayScore - AIScore; } }
    }

    public class ClassicGameRecord : GameRecord
    {
        public ClassicGameRecord()
        {
            GameMode = BSKGameModel.Classic;
        }
    }

    public class PvPGameRecord : GameRecord
    {
        public PvPGameRecord()
        {
            GameMode = BSKGameModel.PvP;
        }
        public int AILevel { get; set; }
        public int AIScore { get; set; }
        /// <summary>
        /// Judged from the player's side: player 12 against AI 9 gives Win, and equal scores give
        /// Draw.
        /// </summary>
        public GameResult Result
        {
            get
            {
                if (AIScore == PlayScore)
                {
                    return GameResult.Draw;
                }
                else if (AIScore > PlayScore)
                {
                    return GameResult.Lost;
                }
                else
                {
                    return GameResult.Win;
                }
            }
        }
    }
}
