using UnityEngine;

/// <summary>
/// The spin button. A click hands its state to clickDelegate: normal (paid), first (free) or gray.
/// </summary>
public class SlotMenuSpinButton : MonoBehaviour
{
    public const int StateNormal = 0;
    public const int StateFirst = 1;
    public const int StateGray = 2;

    public System.Action<int> clickDelegate;

    private int state = StateNormal;

    public void SetState(int state)
    {
        this.state = state;
    }

    public void OnClick()
    {
        if (clickDelegate != null) clickDelegate(state);
    }
}
