// Part of the replacement for the NGUI library, written from the game's calls: the tweeners on real time.
using UnityEngine;

public class IgnoreTimeScale : MonoBehaviour
{
    protected float UpdateRealTimeDelta()
    {
        return Time.unscaledDeltaTime;
    }
}

public abstract class UITweener : IgnoreTimeScale
{
    public enum Method { Linear, EaseIn, EaseOut, EaseInOut }

    public Method method = Method.Linear;
    public float duration = 1f;
    public GameObject eventReceiver;
    public string callWhenFinished;

    float factor;
    float direction = 1f;
    // Only a Play starts the tween, as tweeners placed in a scene are left disabled until played.
    bool playing;

    public void Play(bool forward)
    {
        direction = forward ? 1f : -1f;
        playing = enabled = true;
    }

    // Puts the target at the tween's start.
    public void ResetStart()
    {
        OnUpdate(Ease(0f), false);
    }

    public void ResetFactor()
    {
        factor = direction > 0 ? 0f : 1f;
    }

    protected void Update()
    {
        if (!playing) return;
        factor += (duration > 0f ? UpdateRealTimeDelta() / duration : 1f) * direction;
        bool finished = direction > 0 ? factor >= 1f : factor <= 0f;
        if (finished) factor = direction > 0 ? 1f : 0f;
        OnUpdate(Ease(factor), finished);
        if (!finished) return;
        playing = enabled = false;
        if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished)) eventReceiver.SendMessage(callWhenFinished);
    }

    float Ease(float f)
    {
        const float pi = System.MathF.PI;
        switch (method)
        {
            case Method.EaseIn: return 1f - System.MathF.Cos(f * pi / 2f);
            case Method.EaseOut: return System.MathF.Sin(f * pi / 2f);
            case Method.EaseInOut: return f - System.MathF.Sin(f * 2f * pi) / (2f * pi);
            default: return f;
        }
    }

    protected abstract void OnUpdate(float factor, bool isFinished);
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localPosition = from + (to - from) * factor;
    }
}

// Euler angles are blended directly, so a turn takes the way from `from` to `to` as written.
public class TweenRotation : UITweener
{
    public Vector3 from, to;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localEulerAngles = from + (to - from) * factor;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.zero;
    public Vector3 to = Vector3.one;
    // Swings past `to` and settles: the number of half swings over the tween (0: none).
    public float dampShakTimes;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        if (dampShakTimes > 0f) factor = 1f - (1f - factor) * System.MathF.Cos(System.MathF.PI * dampShakTimes * factor);
        transform.localScale = from + (to - from) * factor;
    }
}
