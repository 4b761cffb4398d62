/*
 * Spawns zombie waves. On entry it builds one ZombieBornPoolCopyed per StgZombieWave, scaled by
 * hardValue, and each update advances them, with births and deaths reported through BornSuccess
 * and HandleZombieDie. With KillAllToNext off it finishes once every copy has born its full count;
 * with it on, once killCount reaches totalCount, both accumulating across re-entries.
 */
using UnityEngine;
using System.Collections.Generic;

[CategoryAttribute("Zombie")]
public class ZombieBornNode : TriggerNode
{
    public bool KillAllToNext;
    public bool isSetDiff;
    public BBFloat hpAddValue;
    public List<StgZombieWave> waves = new List<StgZombieWave>();

    private int WaveCount;
    private bool isTriggerEnter;
    private List<ZombieBornPoolCopyed> copyedPool = new List<ZombieBornPoolCopyed>();
    public int nowCount { get; set; }
    public float hardValue {get{
            if(isSetDiff && hpAddValue != null){
                // A set value is clamped to at least 0.1, so a value of 0 gives 0.1.
                return Mathf.Max(0.1f, hpAddValue.value);
            }
            return 1;
        }}

    public int killCount{get;set;}
    public int totalCount{get;set;}
    
    public override void OnTriggerEnter()
    {
        // The wave count is fixed at entry, and OnUpdate loops over the copies with it.
        WaveCount = waves.Count;
        // Copies dropped on a re-entry take their unborn zombies off the kill target.
        foreach (ZombieBornPoolCopyed old in copyedPool) totalCount -= old.count - old.nowCount;
        copyedPool.Clear();
        for (int i = 0; i < WaveCount; i++) {
            ZombieBornPoolCopyed copy = new ZombieBornPoolCopyed(waves[i], hardValue);
            // Each copy adds its count to the kill target, so waves of 5 and 3 require 8 kills.
            totalCount += copy.count;
            copyedPool.Add(copy);
        }
        nowCount = 0;
        isTriggerEnter = true;
    }

    public override void OnTriggerUpdate()
    {
    }

    public override void OnTriggerExit()
    {
    }

    public override float TriggerDistance()
    {
        return Vector3.Distance(triggerPosition, HeroController.INSTANCE.transform.position);
    }

    public override void OnUpdateStart()
    {
        // Nodes without a trigger set up their waves at once instead of waiting for the hero.
        if (!isTrigger) {
            OnTriggerEnter();
        }
    }

    public override void OnUpdate(float ftime, float fdeltaTime)
    {       
        if (isTrigger)
            this.TriggerUpdate();

        // Trigger nodes only spawn after OnTriggerEnter has built the copies.
        if (!isTrigger || (isTrigger && isTriggerEnter)) {
            bool allFinish = true;
            for (int i = 0; i < WaveCount; i++) {
                ZombieBornPoolCopyed copy = copyedPool[i];
                copy.Update(HandleZombieDie, BornSuccess);
                // The break stops later copies from being updated this frame, so in this mode
                // waves advance one after another.
                if (!KillAllToNext && copy.nowCount < copy.count) {
                    allFinish = false;
                    break;
                }
            }

            // With KillAllToNext on, finishing is left to HandleZombieDie.
            if (!KillAllToNext && allFinish) {
                DoFinish();
            }
        }
    }

    void BornSuccess (ZombieAbs abs) {
        nowCount++;
    }

    public void HandleZombieDie (ZombieAbs abs) {
        // The dead zombie leaves the shared static list.
        StgZombieBornDealer.zombies.Remove(abs);
        if (KillAllToNext) {
            killCount += 1;
            if (killCount >= totalCount) {
                DoFinish();
            }
        }
    }
}
