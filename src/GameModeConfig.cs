/*
 * Asset that pairs one BSKGameModel with one GoalSetting for a game mode.
 */
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "Config/Mode Config")]
public class GameModeConfig : ScriptableObject
{
    public BSKGameModel gameModel;
    public GoalSetting goalSetting;
}
