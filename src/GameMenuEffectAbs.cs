using UnityEngine;

/// <summary>Base of the battle's kill and score banners: shows its label for a second, then hides it.</summary>
public class GameMenuEffectAbs : MonoBehaviour
{
    public const float ShowDu = 1;
    public UILabel label;
    float timer;

    protected void Appear(string text)
    {
        Debug.Log(text);
        label.text = text;
        label.gameObject.SetActive(true);
        timer = ShowDu;
    }

    protected void Update()
    {
        if (timer > 0)
        {
            timer -= Time.unscaledDeltaTime;
            if (timer <= 0)
                label.gameObject.SetActive(false);
        }
    }
}
