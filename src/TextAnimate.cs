/*
 * Animates a floating label on each enable: it is placed at its pivot's screen position or its
 * first position, optionally eases back upright from -179 degrees, rises, then fades and disables
 * itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextAnimate : MonoBehaviour
{
    public Transform pivot;
    public bool rotate;
    public float speed = 0;
    public float fadeSpeed = 0;
    Color color;
    Vector3 startPos;
    /// <summary>
    /// Seconds after enabling before fading starts.
    /// </summary>
    float fadeDelay = 0.4f;
    float timer;

    void Awake()
    {
        startPos = transform.position;
    }

    void OnEnable()
    {
        color = GetComponent<Text>().color;

        if (pivot != null)
            transform.position = Camera.main.WorldToScreenPoint(pivot.position);
        else
            transform.position = startPos;

        if (rotate)
            transform.eulerAngles = new Vector3(0, 0, -179);
    }

    void OnDisable()
    {
        // Restores full opacity and the timer so the next enable starts fresh.
        color.a = 1;
        GetComponent<Text>().color = color;
        timer = 0;
    }

    void Update()
    {
        timer += Time.deltaTime;
        if (timer > fadeDelay)
        {
            if (color.a > 0.01f)
            {
                // Alpha drops per frame: with fadeSpeed 2 it loses 0.02 a frame, so it takes about
                // 50 frames from fully opaque.
                color.a -= 0.01f * fadeSpeed;
                GetComponent<Text>().color = color;
            }
            else
                gameObject.SetActive(false);
        }

        // Rises at 100 × speed units per second.
        transform.position += new Vector3(0, Time.deltaTime * 100 * speed, 0);
        if (rotate)
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(0, 0, 0), Time.deltaTime * 10);

    }
}
