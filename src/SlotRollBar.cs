using UnityEngine;

/// <summary>
/// The lever: SetRoll pulls it down pullAngle degrees and lets it back up within pullTime.
/// </summary>
public class SlotRollBar : MonoBehaviour
{
    private const float pullTime = 0.6f;
    private const float pullAngle = 60f;

    private float timer = pullTime;

    public void SetRoll()
    {
        timer = 0;
    }

    private void Update()
    {
        if (timer >= pullTime) return;
        timer = Mathf.Min(timer + Time.deltaTime, pullTime);
        transform.localEulerAngles = new Vector3(pullAngle * (1 - Mathf.Abs(2 * timer / pullTime - 1)), 0, 0);
    }
}
