/*
 * Gives the EnumGunType of each gun name as an int.
 */
using System.Collections.Generic;

/// <summary>The kind of each gun the game names; any other name is a pistol.</summary>
public static class ProfileGunConfigs
{
    static Dictionary<string, EnumGunType> gunTypes = new Dictionary<string, EnumGunType>
    {
        { "AK47", EnumGunType.Rifle }, { "M4", EnumGunType.Rifle }, { "AUG", EnumGunType.Rifle },
        { "Dragon", EnumGunType.Rifle }, { "SELVA", EnumGunType.Rifle },
        { "MP5", EnumGunType.SubmachineGun }, { "Ghost", EnumGunType.SubmachineGun },
        { "M249", EnumGunType.MachineGun }, { "M60", EnumGunType.MachineGun }, { "Cakra", EnumGunType.MachineGun },
        { "UTS15", EnumGunType.ShotGun }, { "Death", EnumGunType.ShotGun },
        { "AWP", EnumGunType.Sniper }, { "M21", EnumGunType.Sniper }, { "Elune", EnumGunType.Sniper },
        { "MGL-140", EnumGunType.Launcher }, { "P99", EnumGunType.Pistol }
    };

    public static int GetGunType(string name)
    {
        EnumGunType type;
        // Names match case-sensitively. When the name is absent, type keeps the enum's default, so
        // "ak47" misses.
        gunTypes.TryGetValue(name, out type);
        return (int)type;
    }
}
