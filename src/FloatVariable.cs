using UnityEngine;

/// <summary>
/// 这个仿照UnityEvent实现的
/// Variable用于建立参数索引
/// 这样一来看上去有点直白了
/// </summary>
[CreateAssetMenu(menuName = "Variable/Float")]
public class FloatVariable : ScriptableObject
{
    /// <summary> 变量值 </summary>
    public float Value;
}
