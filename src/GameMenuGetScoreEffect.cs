/// <summary>The activity score just won.</summary>
public class GameMenuGetScoreEffect : GameMenuEffectAbs
{
    public static GameMenuGetScoreEffect INSTANCE;

    void Awake()
    {
        INSTANCE = this;
    }

    /// <summary>
    /// Show(25) displays "+25" for ShowDu, one second of unscaled time, through the base's Appear.
    /// </summary>
    public static void Show(int score)
    {
        INSTANCE.Appear("+" + score);
    }
}
