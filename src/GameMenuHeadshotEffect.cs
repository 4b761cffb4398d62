/// <summary>The big headshot banner.</summary>
public class GameMenuHeadshotEffect : GameMenuEffectAbs
{
    public static GameMenuHeadshotEffect INSTANCE;

    void Awake()
    {
        INSTANCE = this;
    }

    /// <summary>
    /// Each call restarts the one-second timer, so repeated headshots keep the banner up.
    /// </summary>
    public static void Show()
    {
        INSTANCE.Appear("HEADSHOT!");
    }
}
