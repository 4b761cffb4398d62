/// <summary>The hero's guns; nowWeapon is the one in use.</summary>
public class WeaponController
{
    public Weapon nowWeapon;
}
