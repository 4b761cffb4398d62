using UnityEngine;

[CategoryAttribute("Prefab")]
public class ZombieTargetRemoveNode : LogicNode
{
    public Vector3 triggerPosition;
    Vector3 rot;
    public float range;
    int breakedGlass;
    public override void OnUpdateStart()
    {
        // Removes every ZombieTarget within range of triggerPosition, inclusive, taking it out of
        // the static targets list before destroying it, then finishes at once; updates do nothing.
        Object[] objs = GameObject.FindObjectsOfType(typeof(ZombieTarget));

        breakedGlass = 0;
        foreach (Object obj in objs)
        {
            ZombieTarget glass = obj as ZombieTarget;
            if (Vector3.Distance(glass.transform.position, triggerPosition) <= range)
            {
                ZombieTarget.targets.Remove(glass);
                // DestroyImmediate removes the object now rather than at frame end.
                GameObject.DestroyImmediate(glass.gameObject);
            }
        }
        DoFinish();
    }

    public override void OnUpdate(float ftime, float fdeltaTime)
    {
    }

    public override void OnCreated()
    {

    }
}
