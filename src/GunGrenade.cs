/*
 * Throws a physics grenade and explodes it once its fuse has run and it is touching something.
 * Throw places the grenade and sets its Rigidbody velocity. Update advances the fuse timer.
 * Collision callbacks slow it down and call Boom, which spawns the explosion prefab on the ground
 * below and destroys the grenade.
 */
using UnityEngine;

public class GunGrenade : MonoBehaviour {

    /// <summary>生成时间</summary>
    private float timer;
    /// <summary>是否已经爆炸</summary>
    private bool isBoomed;

    private string boomPrefabName = "GrenadeBoom2";
    /// <summary>爆炸等待时间</summary>
    private float maxTime = 2.5f;

    public void Throw(Vector3 worldPosition, Vector3 worldForward)
    {
        Throw(worldPosition, worldForward, 13);
    }

    public void Throw(Vector3 worldPosition, Vector3 worldForward, float power)
    {

        transform.position = worldPosition;
        transform.forward = worldForward;

        // After facing the throw direction, the spawn point is shifted in local space: 0.5 right,
        // 0.3 down and 0.5 back.
        transform.Translate(new Vector3(0.5f, -0.3f, -0.5f), Space.Self);

        // The upward 0.5 adds an arc. With the default power of 13, a level forward throw starts
        // at 13 units per second forward and 6.5 units per second upward.
        rigidbody.velocity = (worldForward + new Vector3(0, 0.5f, 0)) * power;
    }
	
	// Update is called once per frame
	void Update () {

        timer += Time.deltaTime;

	}

    public void Boom()
    {

        // Casts straight down so the explosion sits on the surface below. If nothing is hit, it
        // falls back to the grenade's own position.
        Ray ray = new Ray(transform.position, new Vector3(0, -1f, 0));
        RaycastHit hit;

        Vector3 pos;

        if (Physics.Raycast(ray, out hit))
        {
            pos = hit.point;
        }
        else
        {
            pos = transform.position;
        }

        Transform p = Instantiate(PrefabResources.Get(boomPrefabName)) as Transform;
        p.position = pos;


		// Guards against a second call from another collision callback before Destroy takes
		// effect.
		isBoomed = true;

        Destroy(gameObject);
    }

    void OnCollisionEnter(Collision collision)
    {

        Slow();

        // A grenade still in the air after 2.5 seconds waits until its next contact.
        // OnCollisionStay covers one already at rest.
        if (timer >= maxTime && !isBoomed)
        {
            Boom();
        }
    }

    void OnCollisionStay(Collision collision)
    {

        if (timer >= maxTime && !isBoomed)
        {
            Boom();
        }
    }

    private void Slow()
    {
        // Each new contact divides the speed by 1.2, so bounces lose momentum.
        rigidbody.velocity = rigidbody.velocity / 1.2f;
    }
}
