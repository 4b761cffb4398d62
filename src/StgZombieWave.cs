using UnityEngine;

/// <summary>One wave of a ZombieBornNode: which zombies, how many, how strong, how often, where.</summary>
[System.Serializable]
public class StgZombieWave
{
    /// <summary>"Zombie", or "WereWolf" for a ZombieWereWolf; also the prefab's name.</summary>
    public string typeName = "Zombie";
    public int count = 1;
    public float hp = 100;
    public int dangerLevel = 1;
    /// <summary>Seconds between two spawns; the first comes at once.</summary>
    public float interval = 1;
    public Vector3 position;
    public float radius;
}
