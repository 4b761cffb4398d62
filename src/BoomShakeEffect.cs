/*
 * Shakes a transform by moving its local position back and forth between rest and rest plus scale,
 * fading the swing by damp at each turnaround, then removes itself. Begin adds and configures the
 * component.
 */
using UnityEngine;

public class BoomShakeEffect : MonoBehaviour
{
	private Transform trans;

	private Vector3 scale;

	private float interval;

	private float damp;

	private float timer;

	private int dir = 1;

	private float alpha = 1f;

	private Vector3 offset = Vector3.zero;

	public static BoomShakeEffect Begin(GameObject go, Vector3 scale, float interval, float damp)
	{
		BoomShakeEffect boomShakeEffect = go.AddComponent<BoomShakeEffect>();
		boomShakeEffect.trans = go.transform;
		boomShakeEffect.scale = scale;
		boomShakeEffect.interval = interval;
		boomShakeEffect.damp = damp;
		return boomShakeEffect;
	}

	private void Update()
	{
		timer += Time.deltaTime * dir;
		timer = Mathf.Clamp(timer, 0f, interval);
		if (timer >= interval)
		{
			dir = -1;
			alpha -= damp;
		}
		else if (timer <= 0f)
		{
			dir = 1;
			alpha -= damp;
		}
		alpha = Mathf.Max(0f, alpha);
		// Undoing last frame's shift first keeps the motion from piling up; with damp 0.25 the
		// swing ends after four turnarounds.
		trans.localPosition -= offset;
		Vector3 shift = scale * alpha * (timer / interval);
		trans.localPosition += shift;
		offset = shift;
		if (alpha <= 0f)
		{
			trans.localPosition -= offset;
			Object.Destroy(this);
		}
	}
}
