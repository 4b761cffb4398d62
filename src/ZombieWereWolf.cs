/// <summary>The werewolf; the enemy arrows always show it.</summary>
public class ZombieWereWolf : ZombieAbs
{
}
