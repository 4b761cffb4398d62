/*
 * Spins a sprite without stopping, using unscaled time, and fades it in or out with a reused alpha
 * tweener. Show activates the object, spins fast and fades toward 0.392. Hide slows the spin and
 * fades to zero, and then the tweener calls HideEnd to deactivate the object.
 */
using UnityEngine;

public class MenuUpgradeCircle : MonoBehaviour
{
    private const float fastSpeed = 600f;

    private const float slowSpeed = 150f;

    public UISprite sprite;

    public TweenUIAlpha alphaTweener;

    private float speed = 150f;

    private void Update()
    {
        // Unscaled delta keeps the spin going while Time.timeScale is zero; at 600 degrees per
        // second that is about 1.67 turns per second.
        this.sprite.transform.localEulerAngles += new Vector3(0f, 0f, this.speed * Time.unscaledDeltaTime);
    }

    public void Show()
    {
        base.gameObject.SetActive(true);
        this.speed = 600f;
        // Starting from the current alpha lets a fade that was cut short carry on without a jump.
        this.alphaTweener.from = this.sprite.alpha;
        this.alphaTweener.to = 0.392f;
        this.alphaTweener.ResetFactor();
        this.alphaTweener.ResetStart();
        // Clearing the callback that Hide set means finishing this fade-in won't deactivate the
        // circle.
        this.alphaTweener.callWhenFinished = null;
        this.alphaTweener.Play(true);
    }

    public void Hide()
    {
        this.speed = 150f;
        this.alphaTweener.from = this.sprite.alpha;
        this.alphaTweener.to = 0f;
        this.alphaTweener.ResetFactor();
        this.alphaTweener.ResetStart();
        this.alphaTweener.eventReceiver = base.gameObject;
        // The callback is found by its name on eventReceiver, so renaming HideEnd stops the
        // deactivation.
        this.alphaTweener.callWhenFinished = "HideEnd";
        this.alphaTweener.Play(true);
    }

    public void SetVisible(bool isVisible)
    {
        base.gameObject.SetActive(isVisible);
    }

    public void HideEnd()
    {
        base.gameObject.SetActive(false);
    }
}
