using UnityEngine;

/// <summary>
/// Empty base view; the Unity message methods here do nothing.
/// </summary>
public class BSKBaseView : MonoBehaviour
{
    // Use this for initialization
    void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    void FixUpdate()
    {

    }

    void Destroy()
    {

    }
}
