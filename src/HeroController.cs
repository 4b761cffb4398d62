using UnityEngine;

/// <summary>The player in battle: where he stands and the gun in his hands.</summary>
public class HeroController : MonoBehaviour
{
    public static HeroController INSTANCE;
    public WeaponController weaponController = new WeaponController();

    void Awake()
    {
        INSTANCE = this;
    }
}
