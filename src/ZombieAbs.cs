using UnityEngine;

/// <summary>
/// A zombie. Hit lowers hp and pushes it; at 0 it dies: lastDieTime, dieDelegate, removed.
/// </summary>
public class ZombieAbs : MonoBehaviour
{
    public float hp = 100;
    public int dangerLevel = 1;
    public bool isLogicKilled;
    public string typeName = "Zombie";
    public System.Action<ZombieAbs> dieDelegate;

    public virtual void Hit(float dmg, Vector2 hitPart, Vector2 force, float power)
    {
        if (hp <= 0) return;
        hp -= dmg;
        // force.x pushes to the zombie's side, force.y backwards.
        transform.Translate(new Vector3(force.x, 0, -force.y), Space.Self);
        if (hp <= 0)
        {
            StgZombieBornDealer.lastDieTime = Time.realtimeSinceStartup;
            if (dieDelegate != null) dieDelegate(this);
            Destroy(gameObject);
        }
    }
}
