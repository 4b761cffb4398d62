using UnityEngine;

/// <summary>
/// One step of a level. LogicNodeRunner plays it: OnCreated, OnUpdateStart once, then OnUpdate
/// each frame until DoFinish.
/// </summary>
public abstract class LogicNode : MonoBehaviour
{
    [HideInInspector]
    public bool isFinished;

    public virtual void OnCreated()
    {
    }

    public virtual void OnUpdateStart()
    {
    }

    public abstract void OnUpdate(float ftime, float fdeltaTime);

    public void DoFinish()
    {
        isFinished = true;
    }
}
