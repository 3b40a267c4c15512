using UnityEngine;

/// <summary>
/// Emits sparsely for the first second, then switches to a dense rate.
/// </summary>
public class ParticleCtrl : MonoBehaviour
{
    void Start ()
    {
        int _minRepeat = 1;
        // The emission module is a struct view onto the system, so assigning through the local
        // copy still changes the particle system.
        var emission = this.gameObject.GetComponent<ParticleSystem>().emission;
        emission.rateOverTime = _minRepeat;

        // One second after Start the rate jumps from 1 to 100 per second.
        Invoke("Bigger", 1);
    }

    private void Bigger()
    {
        int _maxRepeat = 100;
        var emission = this.gameObject.GetComponent<ParticleSystem>().emission;
        emission.rateOverTime = _maxRepeat;
    }
}
