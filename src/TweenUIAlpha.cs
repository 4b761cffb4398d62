using UnityEngine;

/// <summary>
/// Fades the alpha of the widget on this object from `from` to `to`.
/// </summary>
public class TweenUIAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    UIWidget mWidget;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        if (mWidget == null) mWidget = GetComponent<UIWidget>();
        mWidget.alpha = Mathf.Lerp(from, to, factor);
    }
}
