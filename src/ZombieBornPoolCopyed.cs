using UnityEngine;

/// <summary>
/// A running copy of a wave: spawns its zombies one per interval with hp × hardValue.
/// </summary>
public class ZombieBornPoolCopyed
{
    public int count;
    public int nowCount;
    StgZombieWave wave;
    float hardValue;
    float timer;

    public ZombieBornPoolCopyed(StgZombieWave wave, float hardValue)
    {
        this.wave = wave;
        this.hardValue = hardValue;
        count = wave.count;
        timer = wave.interval;
    }

    public void Update(System.Action<ZombieAbs> onDie, System.Action<ZombieAbs> onBorn)
    {
        timer += Time.deltaTime;
        if (nowCount >= count || timer < wave.interval) return;
        timer = 0;
        nowCount++;
        GameObject go = ((Transform)Object.Instantiate(PrefabResources.Get(wave.typeName))).gameObject;
        go.transform.position = wave.position + new Vector3(Random.Range(-wave.radius, wave.radius), 0, Random.Range(-wave.radius, wave.radius));
        // The placeholder prefab is blank: the parts a bullet can hit, tagged as the bullet reads them.
        AddPart(go, "Body", 1f, 1.2f);
        AddPart(go, "Head", 1.85f, 0.5f);
        ZombieAbs zombie = wave.typeName == "WereWolf" ? go.AddComponent<ZombieWereWolf>() : go.AddComponent<ZombieAbs>();
        zombie.typeName = wave.typeName;
        zombie.hp = wave.hp * hardValue;
        zombie.dangerLevel = wave.dangerLevel;
        zombie.dieDelegate = onDie;
        StgZombieBornDealer.zombies.Add(zombie);
        onBorn(zombie);
    }

    static void AddPart(GameObject zombie, string tag, float height, float size)
    {
        GameObject part = new GameObject(tag);
        part.tag = tag;
        part.transform.parent = zombie.transform;
        part.transform.localPosition = new Vector3(0, height, 0);
        part.AddComponent<BoxCollider>().size = new Vector3(size, size, size);
    }
}
