/// <summary>Names the zombie just killed.</summary>
public class GameMenuModeKillEffect : GameMenuEffectAbs
{
    public static GameMenuModeKillEffect INSTANCE;

    void Awake()
    {
        INSTANCE = this;
    }

    /// <summary>
    /// typeName goes in as given: Show("runner") displays "Killed runner" until the base timer
    /// ends.
    /// </summary>
    public static void Show(string typeName)
    {
        INSTANCE.Appear("Killed " + typeName);
    }
}
