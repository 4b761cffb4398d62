/*
 * Static lookups that search a GameObject and its descendants, inactive ones included, by object
 * name or by component type, and return the first match in the order Unity's arrays list them.
 */
using UnityEngine;

public class Helper
{
    /// <summary>
    /// Returns the first Transform whose name equals name, with root included in the search, or
    /// null when nothing matches; when names repeat, the earlier entry in the array wins.
    /// </summary>
    public static GameObject GetGameObject(GameObject root, string name)
    {
		//获取自己以及其底下的所有子对象，这种方法比较低效
        Component[] comps = root.GetComponentsInChildren(typeof (Transform), true);
		
        for (int i = 0, length = comps.Length; i < length; i++)
        {
            if (((Transform)comps[i]).name == name)
            {
                return ((Transform)comps[i]).gameObject;
            }
        }

        return null;
    }

	/// <summary>
	/// Root's own components of the given type are tried first, so a match on root wins before the
	/// wider search; if both passes miss, an error is logged and null is returned.
	/// </summary>
	public static Component GetComponent (GameObject root, string name, System.Type type)
	{
		//如果是在自己身上找
		Component[] comps = root.GetComponents (type);
		int compCount = comps.Length;
		
		for (int i=0; i<compCount; i++)
		{
			if (comps[i].transform.name == name)
				return comps[i];
		}
		
		//在自己和子对象上查找
		comps = root.GetComponentsInChildren (type, true);
		compCount = comps.Length;
		
		for (int i=0; i<compCount; i++)
		{
			if (comps[i].transform.name == name)
				return comps[i];
		}

		//查找失败
		Debug.LogError("no component under " + root.name + " with name:" + name);
		return null;
	}

    public static Component[] GetComponents(GameObject root,System.Type type)
    {
        Component[] firstComps = root.GetComponents(type);
        Component[] otherComps = root.GetComponentsInChildren(type, true);

        int length = firstComps.Length + otherComps.Length;
        Component[] results = new Component[length];
        for (int i = 0; i < firstComps.Length; i++)
        {
            results[i] = firstComps[i];
        }
        for (int i = 0; i < otherComps.Length; i++)
        {
            results[i+firstComps.Length] = otherComps[i];
        }

        return otherComps;
    }
}
