using UnityEngine;
using System.Collections.Generic;

/// <summary>An object the zombies go for (a window, a barricade); every one is listed in targets.</summary>
public class ZombieTarget : MonoBehaviour
{
    public static List<ZombieTarget> targets = new List<ZombieTarget>();

    void Awake()
    {
        targets.Add(this);
    }
}
