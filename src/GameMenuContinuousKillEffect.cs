/// <summary>The kill-streak banner (3, 5, 10 kills).</summary>
public class GameMenuContinuousKillEffect : GameMenuEffectAbs
{
    /// <summary>
    /// Show needs this object awake first, since the static Show reads INSTANCE set here.
    /// </summary>
    public static GameMenuContinuousKillEffect INSTANCE;

    void Awake()
    {
        INSTANCE = this;
    }

    /// <summary>
    /// Show(3) puts "Kill x3" on the label, which the base class hides after ShowDu seconds.
    /// </summary>
    public static void Show(int count)
    {
        INSTANCE.Appear("Kill x" + count);
    }
}
