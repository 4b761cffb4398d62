using UnityEngine;

/// <summary>
/// The battle scene, built in code: the hero with his gun, the camera, the kill and score banners, the enemy arrows with their
/// turn button and a level whose node spawns a wave around the hero.
/// </summary>
public class BattleScene
{
	public HeroController hero;
	public GameCameraController camera;
	public GameMenuEnemyDirection direction;
	public LogicNodeRunner level;

	public static BattleScene Build()
	{
		BattleScene scene = new BattleScene();
		scene.hero = MenuScene.Make<HeroController>("Hero", null);
		scene.hero.weaponController.nowWeapon = new Weapon("AK47");
		GameObject cam = new GameObject("Camera");
		cam.SetActive(false);
		scene.camera = cam.AddComponent<GameCameraController>();
		cam.AddComponent<CameraShakeEffect>();
		Host.Wire(cam).SetActive(true);
		scene.camera.mainCameraTrans.position = new Vector3(0, 1.7f, 0);
		MenuScene.Make<AudioManager>("AudioManager", null);
		MenuScene.Make<GameMenuContinuousKillEffect>("Streak", null);
		MenuScene.Make<GameMenuModeKillEffect>("ModeKill", null);
		MenuScene.Make<GameMenuModeHeadshotEffect>("ModeHead", null);
		MenuScene.Make<GameMenuHeadshotEffect>("Head", null);
		MenuScene.Make<GameMenuGetScoreEffect>("Score", null);

		GameObject ui = new GameObject("direction");
		ui.SetActive(false);
		scene.direction = ui.AddComponent<GameMenuEnemyDirection>();
		GameMenuEnemyDirectionView view = MenuScene.Make<GameMenuEnemyDirectionView>("arrow", ui);
		view.gameObject.SetActive(false);
		scene.direction.sampleView = view.transform;
		Host.Wire(ui);
		scene.direction.turnButtonObj.AddComponent<UILabel>().text = "Turn";
		ui.SetActive(true);

		GameObject levelObj = new GameObject("level");
		levelObj.SetActive(false);
		scene.level = levelObj.AddComponent<LogicNodeRunner>();
		ZombieBornNode node = levelObj.AddComponent<ZombieBornNode>();
		node.waves.Add(new StgZombieWave { count = 4, interval = 1, position = new Vector3(0, 0, -12), radius = 10 });
		scene.level.nodes.Add(node);
		levelObj.SetActive(true);
		return scene;
	}
}
