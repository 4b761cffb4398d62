/// <summary>Kinds of gun; GunType has the same numbering.</summary>
public enum EnumGunType
{
    Pistol,
    SubmachineGun,
    Rifle,
    MachineGun,
    ShotGun,
    Sniper,
    Launcher
}

public enum GunType
{
    Pistol,
    SubmachineGun,
    Rifle,
    MachineGun,
    ShotGun,
    Sniper,
    Launcher
}
