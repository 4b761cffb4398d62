/*
 * Shows a popup with an icon, a "name:" title and content text, tweening it in and hiding it after
 * 5 seconds measured by IgnoreTimeScale's real-time delta. ShowSentence returns the popup's height
 * for the caller's layout. Calling it again while shown restarts the 5-second timer.
 */
using UnityEngine;

public class GameMenuInfoView : IgnoreTimeScale
{
    const float heightPerLine = 30;
    const float heightBase = 28;
    const float widthBase = 28;
    const float infoShowTime = 5f;
    public UISprite iconSprite;
    public UILabel titleLabel;
    public UILabel contentLabel;
    public TweenPosition posTweener;
    public TweenUIPanel panelTweener;
    float timer;
    bool isShown = false;
    public float ShowSentence(string name, string content)
    {
        isShown = true;
        timer = 0;
        posTweener.Play(true);
        panelTweener.Play(true);
        iconSprite.spriteName = name;
        iconSprite.MakePixelPerfect();
        titleLabel.text = name + ":";
        contentLabel.text = content;
        SetSentenceLayout();
        // For example, a title two lines tall gives (2-1)*30+28 = 58, and a single line gives 28.
        float height = (titleLabel.relativeSize.y - 1) * heightPerLine + heightBase;
        return height;
    }
    void SetSentenceLayout()
    {
        iconSprite.transform.localPosition = new Vector3(-100, 0, 0);
        titleLabel.transform.localPosition = new Vector3(-75, 0, 0);
        // The content starts after the title's relative width scaled by 28, plus a 5-unit gap.
        contentLabel.transform.localPosition = new Vector3(-75 + titleLabel.relativeSize.x * widthBase + 5, 0, 0);
    }
    void Hide()
    {
        isShown = false;
        timer = 0;
        // Play(false) runs both tweens in reverse to slide and fade the popup out.
        posTweener.Play(false);
        panelTweener.Play(false);
    }
    void Update()
    {
        float deltaTime = UpdateRealTimeDelta();
        if (isShown)
        {
            timer += deltaTime;
            if (timer >= infoShowTime)
            {
                Hide();
            }
        }
    }
}
