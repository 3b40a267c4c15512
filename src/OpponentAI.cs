/*
 * Declares three back-to-back time ranges in seconds as constants: 0.5 to 3, 3 to 6.5, and 6.5 to
 * 9. All its method bodies are empty.
 */
using Controller;
using UnityEngine;
using DorneTra;

public class OpponentAI : MonoBehaviour
{
    private const float minShortRandomTime = 0.5f, maxShortRandomTime = 3;
    private const float minNormalRandomTime = 3, maxNormalRandomTime = 6.5f;
    private const float minLongRandomTime = 6.5f, maxLongRandomTime = 9;
    
    void Awake()
    {
        
    }

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    void Destroy()
    {
    }
}
