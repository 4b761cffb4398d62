using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays a level's nodes in order; the next node starts once the current one has finished.
/// </summary>
public class LogicNodeRunner : MonoBehaviour
{
    public List<LogicNode> nodes = new List<LogicNode>();
    int index = -1;
    float time;

    void Update()
    {
        if (index >= 0 && index < nodes.Count && !nodes[index].isFinished)
        {
            time += Time.deltaTime;
            nodes[index].OnUpdate(time, Time.deltaTime);
            return;
        }
        while (index + 1 < nodes.Count)
        {
            index++;
            time = 0;
            nodes[index].OnCreated();
            nodes[index].OnUpdateStart();
            if (!nodes[index].isFinished) return;
        }
    }
}
