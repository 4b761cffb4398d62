using UnityEngine;

/// <summary>
/// Removes its GameObject once destroyTime seconds have passed since its first Update.
/// </summary>
public class DestroySelf : MonoBehaviour {
	
	float timer = 0.0f;
	/// <summary>
	/// A value of zero or less destroys the object on its first Update.
	/// </summary>
	public float destroyTime = 0.2f;
	// Update is called once per frame
	void Update ()
	{
        timer += Time.deltaTime;
        if (timer >= destroyTime)
        {
            Destroy(gameObject);
        }
	}
}
