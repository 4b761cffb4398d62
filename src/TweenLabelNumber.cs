using UnityEngine;

/// <summary>
/// Counts the label on this object from `from` to `to`, written as a whole number followed by suffix.
/// </summary>
public class TweenLabelNumber : UITweener
{
    public float from = 0f;
    public float to = 0f;
    public string suffix = string.Empty;

    UILabel mLabel;
    public UILabel cachedLabel
    {
        get
        {
            if (mLabel == null) mLabel = GetComponent<UILabel>();
            return mLabel;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        cachedLabel.text = Mathf.RoundToInt(Mathf.Lerp(from, to, factor)) + suffix;
    }
}
