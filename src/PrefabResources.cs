using UnityEngine;

/// <summary>Loads a prefab from Resources/Prefabs by name.</summary>
public static class PrefabResources
{
    public static Transform Get(string name)
    {
        return ((GameObject)Resources.Load("Prefabs/" + name, typeof(GameObject))).transform;
    }
}
