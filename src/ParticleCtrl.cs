/*
 * Starts the attached particle system at 1 particle per second and raises it to 100 per second one
 * second later through Invoke.
 */
using UnityEngine;

public class ParticleCtrl : MonoBehaviour
{
    void Start ()
    {
        int sparseRate = 1;
        var emission = this.gameObject.GetComponent<ParticleSystem>().emission;
        emission.rateOverTime = sparseRate;

        Invoke("Bigger", 1);
    }

    private void Bigger()
    {
        int denseRate = 100;
        var emission = this.gameObject.GetComponent<ParticleSystem>().emission;
        emission.rateOverTime = denseRate;
    }
}
