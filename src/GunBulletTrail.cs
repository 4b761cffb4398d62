/*
 * Moves a visible bullet from its spawn point to an aimed point at a fixed speed, fades its trail,
 * and resolves what it struck. A SetTarget overload must run first: it records the start and end
 * points, derives the flight time and activates the object. Update then interpolates the position
 * each frame and, on arrival, calls HitEffect once and schedules the object's destruction. The
 * ProcessHit overrides show the hit effect and apply damage. For zombies, a knockback vector is
 * built relative to the zombie's facing and scaled by body part, and shared kill, streak, headshot
 * and score counters are updated on a killing shot.
 */
using UnityEngine;
/// <summary>子弹弹道</summary>
public class GunBulletTrail : GunBulletBase {

    /// <summary>
    /// Units per second; a 100-unit shot gives maxTime = 100 / 500 = 0.2 seconds.
    /// </summary>
    public const float bulletSpeed = 500;
    /// <summary>弹道</summary>
    public TrailRenderer trail;
    /// <summary>弹道尾部的命中特效</summary>
    public GameObject hitEffectObj;

	/// <summary>体感时间</summary>
	private float timer;
	/// <summary>完成时间</summary>
	private float maxTime;
	
	/// <summary>
	/// Set once the bullet reaches targetPos, so movement stops and HitEffect runs only once.
	/// </summary>
	private bool isArrived;

    /// <summary>子弹飞行距离</summary>
    private float distance;
	
	/// <summary>
	/// Uses the hit's collider object and normal as the struck target, so hit handling can read the
	/// object's tag and components.
	/// </summary>
	public override void SetTarget (RaycastHit hit) {

        target = hit.collider.gameObject;
        targetNormal = hit.normal;

		originalPos = transform.position;

		targetPos = hit.point;

		distance = Vector3.Distance(originalPos, targetPos);
		maxTime = distance / bulletSpeed;

        transform.LookAt(targetPos);
		gameObject.SetActive(true);

	}

    /// <summary>
    /// Sets only the path; target and targetNormal keep whatever values they already had.
    /// </summary>
    public override void SetTarget(Vector3 point)
    {
        
        originalPos = transform.position;

        targetPos = point;

        distance = Vector3.Distance(originalPos, targetPos);
        maxTime = distance / bulletSpeed;

        transform.LookAt(targetPos);
        gameObject.SetActive(true);
    }

	private void Update () {

		timer += Time.deltaTime;

        // Fades the trail from timer 0.5 to 1.2. At 0.5 the ratio (1.2 - 0.5) / 0.7 is 1, giving
        // full tint; at 0.85 it is 0.5; from 1.2 on it is 0. The fade also runs after arrival.
        if (timer > 0.5f)
        {
            float v = 0.7058824f * (Mathf.Max(0, 1.2f - timer) / 0.7f);
            trail.material.SetColor("_TintColor", new Color(v,v,v,v));
        }

		if (isArrived) return;

		// Before arrival, timer is held at maxTime so the progress p cannot exceed 1.
		timer = Mathf.Min(timer, maxTime);

        float p = timer / maxTime;
		p = Mathf.Min(1, p);

        Vector3 pos = Vector3.Lerp(originalPos, targetPos, p);

		transform.position = pos;

		if (p >= 1) {
			isArrived = true;
            HitEffect();
            // The 2.5 second delay lets the trail finish fading, which ends at timer 1.2, before
            // the object is removed.
            Destroy(gameObject, 2.5f);
		}
	}

    protected override void ProcessHitScene()
    {
        hitEffectObj.SetActive(true);
    }

    protected override void ProcessHitZombie()
    {

        string part = target.tag.ToLower();
        Transform root = target.transform.root;
        ZombieAbs zombie = root.GetComponent<ZombieAbs>();
        

        if (zombie == null) return;
        
        hitEffectObj.SetActive(true);

        // Flattens both vectors to the ground plane. force.x is the shot's component across the
        // zombie's facing, and force.y is its component along the zombie's backward direction. For
        // a zombie facing +z hit by a shot travelling -z: mf = (0,-1), forward = (1,0), r =
        // (0,-1), so force = (0,1).
        Vector3 monsterForward = -zombie.transform.forward;
        Vector3 dir = targetPos - originalPos;

        Vector2 mf = new Vector2(monsterForward.x, monsterForward.z).normalized;
        Vector2 forward = new Vector2(-mf.y, mf.x);
        Vector2 r = new Vector2(dir.x, dir.z).normalized;
        Vector2 force = new Vector2(Vector2.Dot(forward, r), Vector2.Dot(mf, r));


        Vector2 hitPart = Vector2.zero;

        float dmg = baseDmg;

        // Tags are compared by lowercase suffix. A head hit doubles damage, a body hit weakens the
        // push, and limb or special hits halve the force. Arm hits also shift it sideways by 0.15
        // first. An unmatched tag keeps hitPart at zero and full force.
        if (part.EndsWith("head"))
        {
            hitPart = new Vector2(0, 1);

            dmg *= 2;
        }
        else if (part.EndsWith("body"))
        {
            hitPart = new Vector2(0, 0);

            force.y *= 0.7f;
        }
        else if (part.EndsWith("leftarm"))
        {
            hitPart = new Vector2(-1, 1);

            force.x -= 0.15f;
            force = force / 2;
        }
        else if (part.EndsWith("rightarm"))
        {
            hitPart = new Vector2(1, 1);

            force.x += 0.15f;
            force = force / 2;
        }
        else if (part.EndsWith("leftleg"))
        {
            hitPart = new Vector2(-1, -1);

            force = force / 2;
        }
        else if (part.EndsWith("rightleg"))
        {
            hitPart = new Vector2(1, -1);

            force = force / 2;
        }
        else if (part.EndsWith("special"))
        {
            hitPart = new Vector2(2, 0);

            force = force / 2;
        }

        // isLogicKilled makes the kill bookkeeping run only once per zombie, even if several
        // bullets land before it dies. Zombies with dangerLevel 1000 or more never count.
        if (zombie.hp <= dmg && zombie.hp > 0 && zombie.dangerLevel < 1000 && !zombie.isLogicKilled)
        {

            zombie.isLogicKilled = true;

            // A kill within 5 seconds of lastDieTime extends the streak. Otherwise the streak
            // restarts at 1. Effects fire at 3, 5 and 10, and the count resets to 0 after 10.
            if (Time.realtimeSinceStartup - StgZombieBornDealer.lastDieTime <= 5f)
            {
                StgZombieBornDealer.continuousKillCount.Value += 1;
                if (StgZombieBornDealer.continuousKillCount.Value == 3)
                {
                    GameMenuContinuousKillEffect.Show(3);
                }
                else if (StgZombieBornDealer.continuousKillCount.Value == 5)
                {
                    GameMenuContinuousKillEffect.Show(5);
                }
                else if (StgZombieBornDealer.continuousKillCount.Value == 10)
                {
                    GameMenuContinuousKillEffect.Show(10);
                    StgZombieBornDealer.continuousKillCount.Value = 0;
                }
            }
            else
            {
                StgZombieBornDealer.continuousKillCount.Value = 1;
            }


            GameMenuModeKillEffect.Show(zombie.typeName);

            // Only the head branch sets hitPart to (0,1), so this block counts headshot kills.
            if (hitPart.x == 0 && hitPart.y >= 1)
            {
                StgZombieBornDealer.ShootHead();
                GameMenuModeHeadshotEffect.Show();
                GameMenuHeadshotEffect.Show();

                var weapon = HeroController.INSTANCE.weaponController.nowWeapon;
                if (weapon != null)
                {
                    if(weapon.gunType == (int)EnumGunType.Pistol || weapon.gunType == (int)EnumGunType.MachineGun)
                    {
                        Profile.pistolHeadshotCount.Value++;

                    }else if(weapon.gunType == (int)EnumGunType.Sniper)
                    {
                        Profile.headShotSniperCount.Value++;

                    }
                }

                if (zombie.dangerLevel <= 5)
                {

                    StgZombieBornDealer.normalHeadshotCount.Value++;
                }
                else
                {

                    StgZombieBornDealer.specialHeadshotCount.Value++;
                }
            }

			if (zombie.dangerLevel <= 5) {

				StgZombieBornDealer.normalKillCount.Value += 1;
			} else {

				StgZombieBornDealer.specialKillCount.Value += 1;
			}

            if (GameStgLoader.missionName == CMissionName.ACTIVITY)
            {
                int score = 1;

                GunType gunType = (GunType)ProfileGunConfigs.GetGunType(HeroController.INSTANCE.weaponController.nowWeapon.weaponName);

                // In the activity mission, a sniper kill scores 50 for a head and 20 otherwise.
                // Any other gun scores the zombie's dangerLevel.
                if (gunType == GunType.Sniper)
                {
                    if (part.EndsWith("head"))
                    {
                        score = 50;
                    }
                    else
                    {
                        score = 20;
                    }
                }
                else
                {

                    score = zombie.dangerLevel;
                }
                StgZombieBornDealer.actScore.Value += score;

                GameMenuGetScoreEffect.Show(score);

            }
        }

        
        force.y *= basePower;

        // A vertical force between -0.3 and minForceY is pushed out to -0.3 if negative, or to
        // minForceY otherwise, so a hit always gives at least that push.
        if (force.y < minForceY && force.y > -0.3f)
        {
            force.y = force.y < 0 ? -0.3f : minForceY;
        }

        zombie.Hit(dmg, hitPart, force, basePower);
        
    }

    protected override void ProcessHitInteractiveObj()
    {
        hitEffectObj.SetActive(true);
        GameItemInteractive gii = target.GetComponent<GameItemInteractive>();
        if (gii != null)
        {
            // Passes the unit direction from start to end and the impact point.
            gii.Hit(baseDmg, basePower, (targetPos - originalPos).normalized, targetPos, true);
        }
    }
}
