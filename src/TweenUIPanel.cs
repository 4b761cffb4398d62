using UnityEngine;

/// <summary>
/// Fades the alpha of the UIPanel on this object from `from` to `to`.
/// </summary>
public class TweenUIPanel : UITweener
{
    public float from = 1f;
    public float to = 1f;

    UIPanel mPanel;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        if (mPanel == null) mPanel = GetComponent<UIPanel>();
        mPanel.alpha = Mathf.Lerp(from, to, factor);
    }
}
