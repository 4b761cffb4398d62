using UnityEngine;

/// <summary>Shakes its object with a BoomShakeEffect.</summary>
public class CameraShakeEffect : MonoBehaviour
{
    /// <summary>Shakes by (x, y, z) for about time seconds, a turn every 0.05 s.</summary>
    public void StartShake(float x, float y, float z, float time)
    {
        StartShake(x, y, z, 0.05f, time / 0.05f, 1);
    }

    /// <summary>Shakes by (x, y, z) × power, a turn every interval, fading out over turns turns.</summary>
    public void StartShake(float x, float y, float z, float interval, float turns, float power)
    {
        BoomShakeEffect.Begin(gameObject, new Vector3(x, y, z) * power, interval, 1 / turns);
    }
}
