using UnityEngine;
using RenveVel;

/// <summary>
/// Sprites and effect prefabs for the ball in its normal, bonus and final-buzzer states.
/// </summary>
[CreateAssetMenu(menuName = "Config/BallConfig")]
public class BallConfig : ScriptableObject
{
    [Header("篮球材质")]
    public Sprite ballNormalSprite;
    public Sprite ballEffectSprite;
    public Sprite ballFigureSprite;

    /// <summary> 篮球发射特效节点 </summary>
    [Header("篮球粒子特效")]

    /// <summary> 篮球发射特效节点 </summary>
    public GameObject StartBallEffectPrefab;

    /// <summary> 普通篮球进球后特效节点 </summary>
    public GameObject BonusBallEffectPrefab;

    /// <summary> 进球BUZZER后最后一球后特效节点 </summary>
    public GameObject UltimateBallEffectPrefab;
}
