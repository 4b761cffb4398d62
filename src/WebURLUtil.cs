/// <summary>
/// Addresses of the game's server. MAIN_SERVER is a setting that points at this machine.
/// </summary>
public class WebURLUtil
{
    public static string MAIN_SERVER = System.Environment.GetEnvironmentVariable("GAME_SERVER") ?? "http://127.0.0.1:18080/";
}
