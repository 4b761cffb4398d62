using UnityEngine;

/// <summary>
/// A node that reacts to the hero: OnTriggerEnter when TriggerDistance() comes within
/// triggerRadius, OnTriggerUpdate while inside, OnTriggerExit on leaving.
/// </summary>
public abstract class TriggerNode : LogicNode
{
    public Vector3 triggerPosition;
    public bool isTrigger;
    public float triggerRadius = 10;
    bool isInside;

    public abstract void OnTriggerEnter();
    public abstract void OnTriggerUpdate();
    public abstract void OnTriggerExit();
    public abstract float TriggerDistance();

    public void TriggerUpdate()
    {
        bool inside = TriggerDistance() <= triggerRadius;
        if (inside && !isInside)
            OnTriggerEnter();
        else if (inside)
            OnTriggerUpdate();
        else if (isInside)
            OnTriggerExit();
        isInside = inside;
    }
}
