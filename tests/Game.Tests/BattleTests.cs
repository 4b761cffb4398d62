using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests
{
	/// <summary>
	/// Shared by the helpers below; each test reassigns it through Battle, so no state carries
	/// between tests except what Fresh resets.
	/// </summary>
	static BattleScene scene;

	/// <summary>
	/// Clears the built level's nodes so only the nodes a test passes to Run are executed, in the
	/// order they are added.
	/// </summary>
	static void Battle()
	{
		scene = BattleScene.Build();
		scene.level.nodes.Clear();
	}

	static ZombieBornNode Born(params StgZombieWave[] waves)
	{
		ZombieBornNode node = new GameObject("Born").AddComponent<ZombieBornNode>();
		node.waves.AddRange(waves);
		return node;
	}

	/// <summary>
	/// Nodes run in list order; the tests show a later node finishing only after the earlier one
	/// has finished.
	/// </summary>
	static void Run(params LogicNode[] nodes)
	{
		scene.level.nodes.AddRange(nodes);
	}

	static GameMenuEnemyDirectionView[] Arrows()
	{
		return Object.FindObjectsOfType<GameMenuEnemyDirectionView>();
	}

	/// <summary>
	/// Spawns one zombie straight through a pool with count 1. The death callback drops it from the
	/// dealer's list, and the list's last entry is returned as the new zombie.
	/// </summary>
	static ZombieAbs Zombie(float x, float z, float hp = 100, string type = "Zombie", int danger = 1)
	{
		new ZombieBornPoolCopyed(new StgZombieWave { typeName = type, hp = hp, dangerLevel = danger, position = new Vector3(x, 0, z) }, 1)
			.Update(dead => StgZombieBornDealer.zombies.Remove(dead), born => { });
		return StgZombieBornDealer.zombies.Last();
	}

	/// <summary>
	/// The object stays inactive while the trail is added and wired, then the hit effect is hidden.
	/// The trail is aimed at whatever the default-mask raycast finds; a miss leaves hit at its
	/// default with a null collider.
	/// </summary>
	static GunBulletTrail Shoot(Vector3 from, Vector3 dir)
	{
		GameObject go = new GameObject("Bullet");
		go.SetActive(false);
		GunBulletTrail bullet = go.AddComponent<GunBulletTrail>();
		Host.Wire(go);
		bullet.hitEffectObj.SetActive(false);
		go.transform.position = from;
		RaycastHit hit;
		Physics.Raycast(new Ray(from, dir), out hit);
		bullet.SetTarget(hit);
		return bullet;
	}

	[Fact]
	public void UntriggeredWavesSpawnOneAfterAnotherThenNextNodeRuns()
	{
		TestSetup.Fresh();
		Battle();
		// Difficulty scaling turns the given hp into a tenth: 100 becomes 10 and 300 becomes 30.
		// The second wave only starts after both of the first wave's zombies, which come 1 s
		// apart.
		ZombieBornNode born = Born(new StgZombieWave { count = 2, hp = 100, interval = 1 }, new StgZombieWave { typeName = "WereWolf", hp = 300 });
		born.isSetDiff = true;
		born.hpAddValue = new BBFloat { value = 0.05f };
		ZombieTargetRemoveNode remove = new GameObject("Remove").AddComponent<ZombieTargetRemoveNode>();
		Run(born, remove);
		// At 0.5 s only the first zombie exists; by 1.3 s the second (interval 1) and the WereWolf
		// have followed.
		Host.Run(0.5f);
		Assert.Equal(new[] { 10f }, StgZombieBornDealer.zombies.Select(z => z.hp));
		Assert.False(born.isFinished);
		Host.Run(0.8f);
		Assert.Equal(new[] { 10f, 10f, 30f }, StgZombieBornDealer.zombies.Select(z => z.hp));
		Assert.IsType<ZombieWereWolf>(StgZombieBornDealer.zombies[2]);
		Assert.True(born.isFinished);
		// The next node needs one more frame to run after the spawn node finishes.
		Host.Frame();
		Assert.True(remove.isFinished);
	}

	[Fact]
	public void TriggeredNodeSpawnsWhenHeroComesWithinRadius()
	{
		TestSetup.Fresh();
		Battle();
		ZombieBornNode born = Born(new StgZombieWave { position = new Vector3(0, 0, 60) });
		born.isTrigger = true;
		born.triggerPosition = new Vector3(0, 0, 50);
		Run(born);
		// With the hero at the origin, 50 units from the trigger point, nothing spawns; at z 41, 9
		// units away, the wave fires that frame.
		Host.Run(1f);
		Assert.Empty(StgZombieBornDealer.zombies);
		scene.hero.transform.position = new Vector3(0, 0, 41);
		Host.Frame();
		Assert.Single(StgZombieBornDealer.zombies);
		Assert.True(born.isFinished);
		ZombieBornNode again = Born(new StgZombieWave { count = 2, interval = 1, position = new Vector3(0, 0, 60) });
		again.isTrigger = again.KillAllToNext = true;
		again.triggerPosition = born.triggerPosition;
		Run(again);
		// The hero is still in range, so the second node triggers at once. After 0.2 s its first
		// zombie joins the earlier one, making 2.
		Host.Run(0.2f);
		Assert.Equal(2, StgZombieBornDealer.zombies.Count);
		// Stepping out of range and back mid-wave must not stop the second zombie from spawning or
		// the kill-all finish.
		scene.hero.transform.position = Vector3.zero;
		Host.Frame();
		scene.hero.transform.position = new Vector3(0, 0, 41);
		Host.Run(1.2f);
		foreach (ZombieAbs zombie in StgZombieBornDealer.zombies.ToArray()) zombie.Hit(100, Vector2.zero, Vector2.zero, 1);
		Host.Frame();
		Assert.True(again.isFinished);
	}

	[Fact]
	public void KillAllToNextFinishesOnlyWhenAllAreKilled()
	{
		TestSetup.Fresh();
		Battle();
		ZombieBornNode born = Born(new StgZombieWave { count = 2, interval = 0 });
		born.KillAllToNext = true;
		ZombieTargetRemoveNode next = new GameObject("Remove").AddComponent<ZombieTargetRemoveNode>();
		Run(born, next);
		Host.Run(1f);
		ZombieAbs[] all = StgZombieBornDealer.zombies.ToArray();
		Assert.Equal(2, all.Length);
		Assert.False(born.isFinished);
		all[0].Hit(100, Vector2.zero, Vector2.zero, 1);
		Host.Frame();
		Assert.False(born.isFinished);
		all[1].Hit(100, Vector2.zero, Vector2.zero, 1);
		// The last death stamps lastDieTime with the current real time.
		Assert.Equal(Time.realtimeSinceStartup, StgZombieBornDealer.lastDieTime);
		Host.Run(0.2f);
		Assert.Empty(StgZombieBornDealer.zombies);
		Assert.True(next.isFinished);
	}

	[Fact]
	public void TargetRemoveNodeRemovesTargetsWithinRangeInclusive()
	{
		TestSetup.Fresh();
		Battle();
		ZombieTarget edge = MenuScene.Make<ZombieTarget>("Edge", null), far = MenuScene.Make<ZombieTarget>("Far", null);
		edge.transform.position = new Vector3(3, 0, 4);
		// The edge target sits at a distance of exactly 5 (3-4-5) and is removed. The far one, at
		// about 5.008, stays, so the range check is inclusive.
		far.transform.position = new Vector3(3, 0, 4.01f);
		ZombieTargetRemoveNode node = new GameObject("Remove").AddComponent<ZombieTargetRemoveNode>();
		node.range = 5;
		Run(node);
		Host.Frame();
		Assert.True(edge == null);
		Assert.Equal(new[] { far }, ZombieTarget.targets);
		Assert.True(node.isFinished);
	}

	[Fact]
	public void SniperHeadshotKillsOnceCountsAndScoresThenBulletGoes()
	{
		TestSetup.Fresh();
		Battle();
		// Activity mission with a sniper rifle; 1.85 is the aim height used for a headshot on a
		// zombie at the origin.
		GameStgLoader.missionName = CMissionName.ACTIVITY;
		scene.hero.weaponController.nowWeapon = new Weapon("AWP");
		int sniperHeads = Profile.headShotSniperCount.Value;
		ZombieAbs zombie = Zombie(0, 0);
		// Two bullets fire along the same line, yet the counters below expect a single kill.
		GunBulletTrail a = Shoot(new Vector3(0, 1.85f, -100), Vector3.forward), b = Shoot(new Vector3(0, 1.85f, -100), Vector3.forward);
		Host.Frame();
		Assert.Equal(100, zombie.hp);
		// After one frame the bullet is about halfway, 50 of 100 units, and has not hit yet.
		Assert.Equal(-50f, a.transform.position.z, 1);
		Host.Frame();
		Assert.True(zombie == null);
		Assert.Equal(sniperHeads + 1, Profile.headShotSniperCount.Value);
		Assert.Equal(1, StgZombieBornDealer.normalHeadshotCount.Value);
		Assert.Equal(1, StgZombieBornDealer.normalKillCount.Value);
		Assert.Equal(50, StgZombieBornDealer.actScore.Value);
		Assert.Equal("+50", GameMenuGetScoreEffect.INSTANCE.label.text);
		Assert.True(GameMenuHeadshotEffect.INSTANCE.label.gameObject.activeSelf && a.hitEffectObj.activeSelf);
		// The headshot label is gone after 1.1 s, but the bullets still exist after 2.4 s in total
		// and vanish one frame later.
		Host.Run(1.1f);
		Assert.False(GameMenuHeadshotEffect.INSTANCE.label.gameObject.activeSelf);
		Host.Run(1.3f);
		Assert.True(a != null);
		Host.Frame();
		Assert.True(a == null && b == null);
	}

	[Fact]
	public void ThreeQuickKillsShowStreakAndCountSpecialBodyKills()
	{
		TestSetup.Fresh();
		Battle();
		GameStgLoader.missionName = CMissionName.ACTIVITY;
		scene.hero.weaponController.nowWeapon = new Weapon("P99");
		int pistolHeads = Profile.pistolHeadshotCount.Value;
		for (int i = 0; i < 3; i++)
		{
			// Each zombie has 40 hp and danger level 7 and is shot at body height 1 from 10 units
			// back, one kill per frame.
			Zombie(i * 3, 0, 40, "Zombie", 7);
			Shoot(new Vector3(i * 3, 1, -10), Vector3.forward);
			Host.Frame();
		}
		Assert.Equal("Kill x3", GameMenuContinuousKillEffect.INSTANCE.label.text);
		Assert.Equal(3, StgZombieBornDealer.specialKillCount.Value);
		Assert.Equal(0, StgZombieBornDealer.specialHeadshotCount.Value);
		Assert.Equal(pistolHeads, Profile.pistolHeadshotCount.Value);
		// Three body kills give 21 points in total and no headshots, so the pistol headshot count
		// is unchanged.
		Assert.Equal(21, StgZombieBornDealer.actScore.Value);
	}

	[Fact]
	public void BulletHitsInteractiveObject()
	{
		TestSetup.Fresh();
		Battle();
		GameItemInteractive barrel = MenuScene.Make<GameItemInteractive>("Barrel", null);
		// The default box size is 1, so the ray from the origin along +z meets its front face at z
		// 9.5.
		barrel.gameObject.AddComponent<BoxCollider>();
		barrel.transform.position = new Vector3(0, 0, 10);
		Shoot(Vector3.zero, Vector3.forward);
		Host.Frame();
		Assert.Equal(50, barrel.hp);
	}

	[Fact]
	public void GrenadeSlowsOnContactAndExplodesOnBoxBelowAfterFuse()
	{
		TestSetup.Fresh();
		GameObject ground = new GameObject("Ground");
		// A ground box 1 thick centred at y -0.5, so its top is at y 0.
		ground.AddComponent<BoxCollider>().size = new Vector3(200, 1, 200);
		ground.transform.position = new Vector3(0, -0.5f, 0);
		GunGrenade grenade = new GameObject("Grenade", typeof(Rigidbody), typeof(BoxCollider)).AddComponent<GunGrenade>();
		grenade.GetComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 0.3f);
		grenade.Throw(new Vector3(0, 1, 0), Vector3.forward);
		// Throwing from height 1 gives an upward speed of 6.5 and a forward speed of 13.
		Assert.Equal(new Vector3(0, 6.5f, 13), grenade.rigidbody.velocity);
		Host.Run(2f, 0.02f);
		// By 2 s the grenade has landed and its forward speed has been divided once by 1.2, to
		// about 10.833.
		Assert.Equal(13 / 1.2f, grenade.rigidbody.velocity.z, 3);
		Host.Run(0.6f, 0.02f);
		Assert.True(grenade == null);
		GameObject boom = GameObject.Find("GrenadeBoom2(Clone)");
		// The explosion spawns on the ground's top surface at y 0.
		Assert.Equal(0, boom.transform.position.y, 3);
	}

	[Fact]
	public void SceneWaveGetsAnArrowPerZombieAndTurnButtonTurnsCameraOncePerSecond()
	{
		TestSetup.Fresh();
		BattleScene battle = BattleScene.Build();
		// The default scene's first wave puts 4 zombies out within 3.5 s, each with its own
		// direction arrow.
		Host.Run(3.5f);
		Assert.Equal(4, StgZombieBornDealer.zombies.Count);
		Assert.True(battle.level.nodes[0].isFinished);
		Assert.Equal(4, Arrows().Length);
		Assert.True(battle.direction.turnButtonObj.activeSelf);
		Transform cam = battle.camera.mainCameraTrans;
		battle.direction.TurnClick();
		Host.Run(0.6f);
		float yaw = cam.localEulerAngles.y;
		Assert.NotEqual(0, yaw);
		// A second click 0.6 s after the first leaves the yaw unchanged, so turns are limited to
		// one per second.
		battle.direction.TurnClick();
		Host.Run(0.6f);
		Assert.Equal(yaw, cam.localEulerAngles.y);
		foreach (ZombieAbs zombie in StgZombieBornDealer.zombies.ToArray()) zombie.Hit(100, Vector2.zero, Vector2.zero, 1);
		Host.Frame();
		Assert.Empty(Arrows());
		Assert.False(battle.direction.turnButtonObj.activeSelf);
	}

	[Fact]
	public void ArrowsHideBehindSceneFarOrAheadButNotWolfAndNearerDrawOnTop()
	{
		TestSetup.Fresh();
		Battle();
		GameObject wall = new GameObject("Wall");
		wall.AddComponent<BoxCollider>().size = new Vector3(1, 5, 1);
		wall.layer = LayerMask.NameToLayer("Scene");
		// The wall stands at the midpoint of the line from the origin to (20,0,-20) on the Scene
		// layer, so that zombie's arrow is hidden; the one at (20,0,10) is not.
		wall.transform.position = new Vector3(10, 0, -10);
		ZombieAbs side = Zombie(20, 10);
		Zombie(20, -20);
		Host.Frame();
		Assert.Equal(new[] { side }, Arrows().Select(v => v.currentZombie));
		Assert.False(scene.direction.turnButtonObj.activeSelf);
		ZombieAbs left = Zombie(-10, 0), back = Zombie(-2, -20), wolf = Zombie(60, 0, 100, "WereWolf");
		// The zombie at (50,0,0) counts as far and the one at (5,0,20) as ahead; neither gets an
		// arrow. The WereWolf at 60 still gets one.
		Zombie(50, 0);
		Zombie(5, 20);
		Host.Frame();
		// Depth order follows distance from the origin, nearest on top: 10, about 20.1, about 22.4
		// and 60.
		Assert.Equal(new[] { left, back, side, wolf }, Arrows().OrderByDescending(v => v.sprite.depth).Select(v => v.currentZombie));
		Assert.Equal("wolf_dir", Arrows().Single(v => v.currentZombie == wolf).sprite.spriteName);
		Assert.True(scene.direction.turnButtonObj.activeSelf);
	}

	/// <summary>
	/// Adds a child with a label for the tweener to write into.
	/// </summary>
	static TweenLabelNumber Number(GameObject parent)
	{
		GameObject go = new GameObject("Number");
		go.transform.parent = parent.transform;
		go.AddComponent<UILabel>();
		return go.AddComponent<TweenLabelNumber>();
	}

	[Fact]
	public void SniperSuccessScreenRevealsOnItsTimeline()
	{
		TestSetup.Fresh();
		MenuScene.Make<AudioManager>("AudioManager", null);
		GameObject go = new GameObject("Succeed");
		go.SetActive(false);
		GameMenuEndSniperSucceed screen = go.AddComponent<GameMenuEndSniperSucceed>();
		screen.missionCountTweener = Number(go);
		screen.killCountTweener = Number(go);
		screen.headshotCountTweener = Number(go);
		screen.totalCountTweener = Number(go);
		Host.Wire(go);
		foreach (GameObject o in new[] { screen.bloodBgObj, screen.countObj, screen.titleObj, screen.particleObj, screen.continueObj }) o.SetActive(false);
		go.SetActive(true);
		screen.missionName = CMissionName.Sniper;
		// Reveal order: blood background after one frame, title by 1.2 s, particles and shake by
		// 1.5 s, continue button by 3 s.
		screen.SetReward(100, 20, 5);
		Host.Frame();
		Assert.True(screen.bloodBgObj.activeSelf);
		Assert.False(screen.countObj.activeSelf);
		Host.Run(0.2f);
		Assert.Equal("100v25c", screen.totalCountTweener.cachedLabel.text);
		Assert.False(screen.titleObj.activeSelf);
		Host.Run(1f);
		Assert.True(screen.titleObj.activeSelf && !screen.particleObj.activeSelf);
		Host.Run(0.3f);
		Assert.True(screen.particleObj.activeSelf);
		Assert.NotNull(screen.shakeEffect.GetComponent<BoomShakeEffect>());
		Assert.Equal("100v", screen.missionCountTweener.cachedLabel.text);
		Assert.Equal("20", screen.killCountTweener.cachedLabel.text);
		Host.Run(1.5f);
		Assert.True(screen.continueObj.activeSelf);
	}

	[Fact]
	public void CameraFallShakesCameraBackToRest()
	{
		TestSetup.Fresh();
		Battle();
		Transform cam = GameCameraController.INSTANCE.cameraShake.transform;
		// Any non-zero rest position works here; the shake must return the camera to exactly this
		// position once its effect component is gone.
		cam.localPosition = new Vector3(1, 2, 3);
		MenuScene.Make<CameraFall>("Fall", null);
		Host.Run(0.5f);
		Assert.NotEqual(new Vector3(1, 2, 3), cam.localPosition);
		Host.Run(5f);
		Assert.Null(cam.GetComponent<BoomShakeEffect>());
		Assert.True(new Vector3(1, 2, 3) == cam.localPosition);
	}

	[Fact]
	public void DestroySelfAndRotateBall()
	{
		TestSetup.Fresh();
		DestroySelf gone = MenuScene.Make<DestroySelf>("Gone", null);
		RotateBall ball = MenuScene.Make<RotateBall>("Ball", null);
		ball.axis = 1;
		ball.addAmount = 90;
		// After 1 s of run time the self-destroying object is gone and the ball's y angle has
		// reached 90, the set addAmount.
		Host.Run(1f);
		Assert.True(gone == null);
		Assert.Equal(90, ball.transform.localEulerAngles.y, 2);
	}
}
