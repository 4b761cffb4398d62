/// <summary>A gun the hero holds: its name and its EnumGunType as an int.</summary>
public class Weapon
{
    public string weaponName;
    public int gunType;

    public Weapon(string weaponName)
    {
        this.weaponName = weaponName;
        gunType = ProfileGunConfigs.GetGunType(weaponName);
    }
}
