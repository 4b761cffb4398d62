using UnityEngine;

/// <summary>
/// A bullet flying to its target; HitEffect hands the hit to ProcessHitZombie,
/// ProcessHitInteractiveObj or ProcessHitScene by what was hit.
/// </summary>
public abstract class GunBulletBase : MonoBehaviour
{
    [HideInInspector]
    public GameObject target;
    public Vector3 targetNormal;
    public Vector3 originalPos;
    public Vector3 targetPos;
    public float baseDmg = 50;
    public float basePower = 1;
    public float minForceY = 0.3f;

    public abstract void SetTarget(RaycastHit hit);

    public abstract void SetTarget(Vector3 point);

    protected void HitEffect()
    {
        if (target == null)
            ProcessHitScene();
        else if (target.transform.root.GetComponent<ZombieAbs>() != null)
            ProcessHitZombie();
        else if (target.GetComponent<GameItemInteractive>() != null)
            ProcessHitInteractiveObj();
        else
            ProcessHitScene();
    }

    protected abstract void ProcessHitZombie();

    protected abstract void ProcessHitInteractiveObj();

    protected abstract void ProcessHitScene();
}
