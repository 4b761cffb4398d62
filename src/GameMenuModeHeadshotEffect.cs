/// <summary>The headshot line of the mission's panel.</summary>
public class GameMenuModeHeadshotEffect : GameMenuEffectAbs
{
    public static GameMenuModeHeadshotEffect INSTANCE;

    void Awake()
    {
        INSTANCE = this;
    }

    public static void Show()
    {
        INSTANCE.Appear("Headshot");
    }
}
