using UnityEngine;

/// <summary>A scene object that bullets can break (a barrel, a crate); gone when its hp is spent.</summary>
public class GameItemInteractive : MonoBehaviour
{
    public float hp = 100;

    public void Hit(float dmg, float power, Vector3 dir, Vector3 point, bool b)
    {
        hp -= dmg;
        Debug.Log(name + " hit: " + hp);
        if (hp <= 0)
            Destroy(gameObject);
    }
}
