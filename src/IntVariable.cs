/*
 * Holds one integer in an asset; editor Reset sets it to 0.
 */
using UnityEngine;

/// <summary>
/// 交代ScriptableObject用法的容器
/// </summary>
[CreateAssetMenu(menuName = "Variable/Int")]
public class IntVariable : ScriptableObject {

    public int Value;

    void Reset()
    {
        Value = 0;
    }
}
