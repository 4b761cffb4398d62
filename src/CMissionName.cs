/// <summary>Kinds of mission: the ordinary one, the activity, the sniper mission.</summary>
public enum CMissionName
{
    NORMAL,
    ACTIVITY,
    Sniper
}
