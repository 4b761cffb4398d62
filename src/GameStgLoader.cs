/// <summary>The mission being played.</summary>
public static class GameStgLoader
{
    public static CMissionName missionName;
}
