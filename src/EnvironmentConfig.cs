using UnityEngine;
using RenveVel;

/// <summary>
/// Colors and sprites for normal and special scoring states, plus bonus scores and float-text
/// labels.
/// </summary>
[CreateAssetMenuAttribute(menuName = "Config/EnvironmentConfig")]
public class EnvironmentConfig : ScriptableObject
{
    [Header("场景材质设置相关")]

    ///<summary> 背景图片 </summary>
    [Header("背景图片")]

    ///<summary> 普通进球背景图片 </summary>
    public Color BgNormalColor;
    ///<summary> 特殊奖励背景图片 </summary>
    public Color BgSpeacialColor;

    ///<summary> 篮网材质 </summary>
    [Header("篮网材质")]

    /// <summary> 普通进球后篮网颜色 </summary>
    public Color netNormalColor;

    /// <summary> 连击后篮网颜色 </summary>
    public Color netSpeacialColor;

    /// <summary> 篮板材质 </summary>
    [Header("篮板材质")]

    /// <summary> 普通进球后篮板材质 </summary>
    public Sprite boardNormalSprite;

    /// <summary> 连击进球后篮板材质 </summary>
    public Sprite boardSpeacialSprite;

    /// <summary> 篮框颜色 </summary>
    [Header("篮框颜色")]

    /// <summary> 普通进球后篮框材质 </summary>
    public Color ringNormalColor;

    /// <summary> 连击进球后篮框材质 </summary>
    public Color ringSpeacialColor;

    /// <summary> 常规进球奖励分数 </summary>
    [Header("普通进球奖励相关")]
    [SerializeField]
    public int NormalScore = 1;

    /// <summary> 常规进球奖励飘字后缀 </summary>
    [SerializeField]
    public string NormalString = "GOOD";

    /// <summary> 空心奖励分数 </summary>
    [Header("空心奖励相关")]
    [SerializeField]
    public int ClearScore = 1;

    /// <summary> 空心奖励飘字后缀 </summary>
    [SerializeField]
    public string ClearString = "CLEAN";

    /// <summary> 碰撞N次视为弹板进入玩家 </summary>
    [SerializeField]
    public int MaxCollideCount = 2;

    /// <summary> 远射奖励分数 </summary>
    [Header("远射奖励相关")]
    [SerializeField]
    public int LongScore = 2;

    /// <summary> 远射奖励飘字后缀 </summary>
    [SerializeField]
    public string LongString = "FROM DOWNTOWN";

    /// <summary> 远射奖励高度门槛 </summary>
    [SerializeField]
    public float HeightLimit = 2.4f;

    /// <summary> 连击奖励分数 </summary>
    [Header("连击奖励相关")]
    [SerializeField]
    public int ComboScore = 2;

    /// <summary> 连击奖励飘字后缀 </summary>
    [SerializeField]
    public string ComboString = "COMBO";

    /// <summary> 连击门槛进球次数 </summary>
    [SerializeField]
    public int ComboLimit = 3;

    /// <summary> 压哨奖励分数 </summary>
    [Header("压哨奖励相关")]
    [SerializeField]
    public int BuzzerScore = 5;

    /// <summary> 压哨奖励飘字后缀 </summary>
    [SerializeField]
    public string BuzzerString = "BUZZER";

    /// <summary> 压哨额外特效奖励分数 </summary>
    [Header("压哨奖励相关")]
    [SerializeField]
    public int EffectScore = 4;

    /// <summary> 支架颜色 </summary>
    [Header("支架材质")]

    ///<summary> 普通进球背景图片 </summary>
    public Color PoleNormalColor = Color.white;

    ///<summary> 特殊奖励背景图片 </summary>
    public Color PoleSpeacialColor = Color.black;
}
