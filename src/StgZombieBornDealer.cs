/*
 * Static state shared by a battle: SafeInt kill, headshot and score counters, and the list each
 * spawned zombie joins.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>The battle's living zombies and its kill counters.</summary>
public static class StgZombieBornDealer
{
    public static SafeInt continuousKillCount = new SafeInt(0);
    public static SafeInt normalKillCount = new SafeInt(0);
    public static SafeInt specialKillCount = new SafeInt(0);
    public static SafeInt normalHeadshotCount = new SafeInt(0);
    public static SafeInt specialHeadshotCount = new SafeInt(0);
    public static SafeInt actScore = new SafeInt(0);
    /// <summary>
    /// ZombieAbs.Hit sets this from Time.realtimeSinceStartup when a zombie's hp reaches 0.
    /// </summary>
    public static float lastDieTime;
    public static List<ZombieAbs> zombies = new List<ZombieAbs>();

    public static void ShootHead()
    {
        Debug.Log("ShootHead");
    }
}
