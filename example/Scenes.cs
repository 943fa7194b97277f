// The scenes 0 to 4, as the game's scene files hold them: objects, components, inspector values, clips
// with their events, and the pools' prefabs (kept inactive). Scene data only: the game logic is in src/.
using UnityEngine;

public static class Scenes {

	public const int BulletLayer = 8, WallLayer = 9, PlayerLayer = 10, EnemyLayer = 11;

	public static void Register() {
		Engine.scenes[0] = () => Make("GameManager").AddComponent<GameManager>();
		Engine.scenes[1] = Title;
		Engine.scenes[2] = Level;
		Engine.scenes[3] = Ending;
		Engine.scenes[4] = () => {
			var plane = Make("BlurPlane");
			plane.AddComponent<Renderer>();
			plane.AddComponent<BlurControl>();
		};
	}

	static void Title() {
		LoadingScreen();
		var best = Make("BestTime").AddComponent<BestTimeDisplay>();
		best.bestTimeLabel = best.gameObject.AddComponent<UILabel>();
	}

	static void Level() {
		var camera = Make("Main Camera", tag: "MainCamera");
		camera.AddComponent<Camera>();
		camera.AddComponent<MotionBlur>().enabled = false;
		var rgbSplit = camera.AddComponent<CC_RGBSplit>();
		rgbSplit.enabled = false;

		var spark = Particles("ShotSpark", 0.3f);
		var botDamage = Particles("BotDamage", 0.5f);
		var explosion = Prefab("Explosion");
		var blast = explosion.gameObject.AddComponent<Explosion>();
		blast.anim = Clips(explosion.gameObject, new AnimationClip("Explode", 1, (0.2f, "DisableCollider"), (1f, "Despawn")));
		blast._transform = explosion;
		blast._collider = Box(explosion.gameObject, 4, 4, 4, true);
		var teleport = Prefab("Teleport");
		var teleportScript = teleport.gameObject.AddComponent<Teleport>();
		teleportScript.anim = Clips(teleport.gameObject, new AnimationClip("Teleport", 0.5f, (0.5f, "Despawn")));
		teleportScript._transform = teleport;
		var playerBullet = BulletPrefab("PlayerBullet", Faction.Player, 40, 2, spark, botDamage, explosion);
		var enemyBullet = BulletPrefab("EnemyBullet", Faction.Enemy, 10, 5, spark, botDamage, explosion);
		enemyBullet.trackingDelayDuration = 0.3f;
		enemyBullet.trackingDuration = 2;
		enemyBullet.trackingRayDistance = 30;
		enemyBullet.trackingRayLayerMask = 1 << PlayerLayer;

		var playerObject = Make("Player", 0, 1, 0, tag: "Player", layer: PlayerLayer);
		Box(playerObject, 1, 2, 1, false);
		var player = playerObject.AddComponent<Player>();
		playerObject.AddComponent<PlayerController>().player = player;
		playerObject.AddComponent<vp_FPSController>();
		playerObject.AddComponent<vp_FPSPlayer>();
		player.fpsCamera = playerObject.AddComponent<vp_FPSCamera>();
		var gunObject = Make("Gun", 0, 1, 0.5f, playerObject.transform);
		var gun = gunObject.AddComponent<PlayerGun>();
		gun.muzzleFlashTransformL = Make("MuzzleFlashL", -0.3f, 1, 1, gunObject.transform).transform;
		gun.muzzleFlashTransformR = Make("MuzzleFlashR", 0.3f, 1, 1, gunObject.transform).transform;
		player.gunAnimation = Clips(gunObject, new AnimationClip("Fire", 0.1f, (0f, "RotateMuzzleFlashRandomly")));
		player.bullet = playerBullet.transform;
		player.bulletSpawnPoint = new[] { gun.muzzleFlashTransformL, gun.muzzleFlashTransformR };
		player.firingRate = 0.1f;
		player.dashCheckLayerMask = 1 << WallLayer;

		var hud = Make("HUD").AddComponent<PlayerHUD>();
		hud.playerHealthLabel = hud.gameObject.AddComponent<UILabel>();
		hud.playerHealthLabel.text = "100%";
		hud.chromaticAbberation = rgbSplit;
		hud.cAbberationSpeed = 180;

		var gameOver = Make("GameOverPanel").AddComponent<GameOverManager>();
		gameOver.backgroundColor = new[] { Color.red, Color.blue };
		gameOver.colorSlide = gameOver.gameObject.AddComponent<UI2DSprite>();
		Clips(gameOver.gameObject, new AnimationClip("GameOver", 1, (0.5f, "AssignRandomColor"), (1f, "StartListeningForInputs")));

		LoadingScreen();
		var whiteFlash = Make("WhiteFlash").AddComponent<WhiteFlashManager>();
		whiteFlash.tweenAlpha = whiteFlash.gameObject.AddComponent<TweenAlpha>();
		whiteFlash.tweenAlpha.duration = 0.5f;
		Box(Make("Wall", -2.8f, 1, 0, layer: WallLayer), 1, 4, 4, false);

		var patrolSentry = Sentry<PatrolSentry>("PatrolSentry", 6, 10, enemyBullet, explosion);
		var patrol = patrolSentry.gameObject.AddComponent<PatrolBehaviour>();
		patrol.patrolPoints = new[] { Make("PatrolPointA", 6, 1, 10).transform, Make("PatrolPointB", -6, 1, 10).transform };
		patrol.patrolSpeed = 3;
		patrol.minHoldTime = patrol.maxHoldTime = 3;
		patrol.rotationSpeed = 3;
		patrol.notifyOnMove = patrol.notifyOnReach = patrolSentry;
		patrol.onMoveMessage = "OnPatrolMove";
		patrol.onReachMessage = "OnPatrolReach";
		patrolSentry.aiBehaviour = new MonoBehaviour[] { patrol, patrolSentry.aiBehaviour[0] };
		Clips(patrolSentry.gameObject, new AnimationClip("SentryIdle", 1), new AnimationClip("SentryWalk", 1));
		Sentry<StationarySentry>("StationarySentry", 0, 12, enemyBullet, explosion).sfx = "EnemyShot2";

		var droneObject = EnemyObject("LaserDrone", 8, 1.5f, -8);
		var stalk = droneObject.AddComponent<StalkBehaviour>();
		var drone = droneObject.AddComponent<LaserDrone>();
		drone.deathExplosion = explosion;
		stalk.laser = Make("Laser", 8, 0.5f, -8, drone.transform);
		Box(stalk.laser, 0.5f, 3, 0.5f, true);
		stalk.laser.AddComponent<Laser>();
		stalk.laserGroundPoint = Make("LaserGroundPoint", 8, 0.2f, -8, drone.transform).transform;
		stalk.rayLayerMask = (1 << WallLayer) | (1 << PlayerLayer);
		stalk.moveDelayDurationMin = 1;
		stalk.moveDelayDurationMax = 3;
		stalk.moveDuration = 1;
		stalk.moveSpeed = 4;
		drone.aiBehaviour = new MonoBehaviour[] { stalk };

		var megaDrone = Make("MegaLaserDrone", 20, 6, 20).AddComponent<MegaLaserDrone>();
		megaDrone.transform.rotation = Quaternion.LookRotation(new Vector3(-1, 0, 0));
		megaDrone.direction = Vector3.forward;
		megaDrone.speed = 2;

		var spawner = Make("EnemySpawner", 8, 1, 12).AddComponent<EnemySpawner>();
		var spawnedSentry = Sentry<StationarySentry>("SpawnedSentry", 0, 0, enemyBullet, explosion);
		spawnedSentry.sfx = "EnemyShot2";
		spawner.enemy = spawnedSentry.transform.parent;
		spawner.enemy.gameObject.SetActive(false);
		spawner.teleportEffect = teleport;
		var spawnTrigger = Make("SpawnTrigger", 8, 1, 0);
		Box(spawnTrigger, 2, 4, 2, true);
		spawnTrigger.AddComponent<SpawnTrigger>().enemySpawner = spawner;

		var gate = Make("Gate", 0, 1, -9);
		var gateTrigger = Make("GateTrigger", 0, 1, -8, gate.transform);
		Box(gateTrigger, 4, 4, 1, true);
		gateTrigger.AddComponent<GateTrigger>().anim = Clips(gate, new AnimationClip("AutoGateOpen", 1), new AnimationClip("AutoGateClose", 1));
	}

	static void Ending() {
		LoadingScreen();
		var ending = Make("Ending").AddComponent<EndGameManager>();
		ending.endingLabel = ending.gameObject.AddComponent<UILabel>();
		ending.timeLabel = Display("Time", out ending.timeDisplay);
		ending.bestTimeLabel = Display("BestTime", out ending.bestTimeDisplay);
		ending.rankLabel = Display("Rank", out ending.rankDisplay);
		Display("Instructions", out ending.instructions).text = "PRESS SPACE";
	}

	static void LoadingScreen() {
		var screen = Make("LoadingScreen");
		screen.AddComponent<LoadingScreenManager>();
		Clips(screen, new AnimationClip("ShowLoadingScreen", 0.5f, (0.5f, "LoadScene")), new AnimationClip("HideLoadingScreen", 0.5f));
	}

	static GameObject Make(string name, float x = 0, float y = 0, float z = 0, Transform parent = null, string tag = "Untagged", int layer = 0) {
		var g = new GameObject(name, parent) { tag = tag, layer = layer };
		g.transform.position = new Vector3(x, y, z);
		return g;
	}

	static Collider Box(GameObject g, float x, float y, float z, bool trigger) {
		var box = g.AddComponent<Collider>();
		box.size = new Vector3(x, y, z);
		box.isTrigger = trigger;
		return box;
	}

	static Animation Clips(GameObject g, params AnimationClip[] clips) {
		var anim = g.AddComponent<Animation>();
		anim.clips.AddRange(clips);
		return anim;
	}

	static UILabel Display(string name, out GameObject display) {
		display = Make(name);
		display.SetActive(false);
		return display.AddComponent<UILabel>();
	}

	static Transform Prefab(string name, string tag = "Untagged", int layer = 0) {
		var g = Make(name, tag: tag, layer: layer);
		g.SetActive(false);
		return g.transform;
	}

	static ParticleSystem Particles(string name, float duration) {
		var particles = Prefab(name).gameObject.AddComponent<ParticleSystem>();
		particles.duration = duration;
		particles.gameObject.AddComponent<SelfDestructShuriken>();
		return particles;
	}

	static Bullet BulletPrefab(string name, Faction faction, float speed, float lifeTime, ParticleSystem spark, ParticleSystem botDamage, Transform explosion) {
		var prefab = Prefab(name, "Bullet", BulletLayer).gameObject;
		Box(prefab, 0.2f, 0.2f, 0.2f, true);
		var bullet = prefab.AddComponent<Bullet>();
		bullet.faction = faction;
		bullet.damage = 10;
		bullet.speed = speed;
		bullet.lifeTime = lifeTime;
		bullet.impactSfx = "Impact";
		bullet.shotSparkEffect = spark;
		bullet.botDamageEffect = botDamage;
		bullet.explosionEffect = explosion;
		return bullet;
	}

	/// <summary>An enemy's object, under its spawn root, as the pool despawns the root.</summary>
	static GameObject EnemyObject(string name, float x, float y, float z) {
		var enemyObject = Make(name, x, y, z, Make(name + "Root", x, y, z).transform, "Enemy", EnemyLayer);
		Box(enemyObject, 1, 1, 1, false);
		return enemyObject;
	}

	/// <summary>A sentry that looks at the player and fires a bullet a second from its muzzle.</summary>
	static T Sentry<T>(string name, float x, float z, Bullet bullet, Transform deathExplosion) where T : Enemy, new() {
		var sentry = EnemyObject(name, x, 1, z).AddComponent<T>();
		sentry.deathExplosion = deathExplosion;
		var look = sentry.gameObject.AddComponent<LookAtBehaviour>();
		look._transform = sentry.transform;
		look.speed = 3;
		look.rayDistance = 30;
		look.rayLayerMask = 1 << PlayerLayer;
		look.notifyOnTargetFocused = sentry;
		look.onTargetFocusedMessage = "OnTargetFocused";
		sentry.aiBehaviour = new MonoBehaviour[] { look };
		sentry.bullets = new[] { bullet.transform };
		sentry.bulletSpawnPoints = new[] { Make("Muzzle", x, 1, z + 1, sentry.transform).transform };
		sentry.fireRate = new[] { 1f };
		return sentry;
	}
}
