using UnityEngine;

/// <summary>
/// Automatically stops simulating a ParticleSystem after a set amount of time.
/// </summary>
[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoStopLoopedEffect : MonoBehaviour
{
    public float effectDuration = 2.5f; // effect duration in seconds.

    private float _cachedDuration;

    void OnEnable()
    {
        // The countdown is reset on every enable, so a reused object times out again. A duration
        // of zero or less never stops the effect.
        _cachedDuration = effectDuration;
    }

    void Update()
    {
        if (_cachedDuration > 0)
        {
            _cachedDuration -= Time.deltaTime;
            if (_cachedDuration <= 0)
            {
                // Passing true also stops child systems. The translate script is disabled so the
                // effect stops moving.
                GetComponent<ParticleSystem>().Stop(true);
                CFX_Demo_Translate script = gameObject.GetComponent<CFX_Demo_Translate>();
                if (script != null)
                {
                    script.enabled = false;
                }
            }
        }
    }
}
