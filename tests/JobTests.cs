/*
 * Plays the example's scenes frame by frame and checks what each behaviour leaves behind. Each
 * test loads a scene through the GameTest helpers, drives keys with Hold or Press, and advances
 * time with Run or RunUntil at 60 frames a second. Shared counters such as MasterAudio.played,
 * CameraShake.shakes and Player.playerHP show the effects. Many timings bracket a rule with one
 * check just before the expected moment and one just after it. Level starts every enemy switched
 * off, so a test about one enemy wakes only that one.
 */
using System.Linq;
using PathologicalGames;
using Thinksquirrel.Utilities;
using UnityEngine;
using Xunit;

/// <summary>One test a job of jobs.md, in the scene the job lives in.</summary>
public class JobTests : GameTest {

	[Fact]
	public void Boot_KeepsTheGameManagerAndOpensTheTitleAfterATenthOfASecond() {
		// The test loads the scene by hand rather than through Boot, so scene 0 can be checked
		// before its frames run. The manager is taken now so the last assertion concerns this same
		// object.
		Engine.LoadLevel(0);
		var manager = GameManager.Instance;
		// After 5 frames (0.083 s) scene 0 is still loaded, and after 3 more (0.133 s) the title
		// is loaded, which pins the switch between those two times.
		Run(5 / 60f);
		Assert.Equal(0, Application.loadedLevel);
		Run(3 / 60f);
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(60, Application.targetFrameRate);
		// A destroyed Unity object converts to false, so this passes only if the manager survived
		// the load.
		Assert.True(manager);
	}

	[Fact]
	public void RunTimer_CountsFrameTimeOnlyWhileRunning() {
		Boot();
		var manager = GameManager.Instance;
		// The timer is set to 50 before StartTime, and one second later it reads 1, which shows
		// that starting resets it.
		GameManager.gameTime = 50;
		manager.StartTime();
		Run(1);
		Assert.Equal(1, GameManager.gameTime, 2);
		// The paused second adds nothing and the resumed half second adds 0.5. After StopTime, a
		// further second leaves the total at 1.5.
		manager.PauseTime();
		Run(1);
		manager.ResumeTime();
		Run(0.5f);
		Assert.Equal(1.5, GameManager.gameTime, 2);
		manager.StopTime();
		Run(1);
		Assert.Equal(1.5, GameManager.gameTime, 2);
	}

	[Fact]
	public void LoadingScreen_PlaysItsClipsAndLoadsTheTargetScene() {
		Engine.LoadLevel(1);
		var screen = LoadingScreenManager.Instance;
		// Each clip is checked before any frame runs, so Show and Hide start it at once.
		screen.HideLoadingScreen();
		Assert.True(screen.animation.IsPlaying("HideLoadingScreen"));
		// The target is set before ShowLoadingScreen, so the load that follows within 0.6 s lands
		// on scene 4.
		LoadingScreenManager.targetScene = 4;
		screen.ShowLoadingScreen();
		Assert.True(screen.animation.IsPlaying("ShowLoadingScreen"));
		Run(0.6f);
		Assert.Equal(4, Application.loadedLevel);
	}

	[Fact]
	public void Firing_SpawnsABulletPerSpawnPointThenWaitsTheFiringRate() {
		Level();
		var gun = Find<PlayerGun>();
		int shakes = CameraShake.shakes;
		// Two frames of fire give two bullets but one sound and one shake, so the second frame
		// falls inside the wait between shots.
		Hold(2 / 60f, KeyCode.Mouse0);
		Assert.Equal(2, Engine.Live<Bullet>().Count());
		Assert.Equal(1, Played("PlayerShot1"));
		Assert.Equal(shakes + 1, CameraShake.shakes);
		Assert.True(gun.muzzleFlashTransformL.right != Vector3.right);
		// At 0.183 s from the first press there is exactly one more shot, and the first two
		// bullets are still alive.
		Hold(0.15f, KeyCode.Mouse0);
		Assert.Equal(4, Engine.Live<Bullet>().Count());
		Assert.Equal(2, Played("PlayerShot1"));
	}

	[Fact]
	public void Dash_MovesEightUnitsWithMotionBlurThenWaitsItsCooldown() {
		var player = Level();
		var blur = Find<MotionBlur>();
		Hold(1 / 60f, KeyCode.Mouse1, KeyCode.W);
		Assert.True(blur.enabled);
		// By 0.3 s the dash has ended 8 to 9 units along +z, and the blur is off again.
		Run(0.3f);
		Assert.InRange(player.transform.position.z, 8, 9);
		Assert.False(blur.enabled);
		// A dash asked for at about 0.32 s plays no sound, because the cooldown is still running.
		// The one at about 0.63 s goes through and brings the player back near z = 0.
		Hold(1 / 60f, KeyCode.Mouse1, KeyCode.S);
		Assert.Equal(1, Played("Dash"));
		Run(0.3f);
		Hold(1 / 60f, KeyCode.Mouse1, KeyCode.S);
		Run(0.3f);
		Assert.Equal(2, Played("Dash"));
		Assert.InRange(player.transform.position.z, -0.5f, 0.5f);
	}

	[Fact]
	public void PlayerDamage_LowersHpShowsItAndEndsTheGameAtZero() {
		var player = Level();
		var hud = PlayerHUD.Instance;
		EnemyBullet.GetComponent<Bullet>().trackingDuration = 0;
		int shakes = CameraShake.shakes;
		Shoot(EnemyBullet, new Vector3(0, 1, 3), player.transform.position);
		Run(0.3f);
		// The prefab's hit takes 10 of 100 HP, and the label shows what is left as a percentage.
		Assert.Equal(90, Player.playerHP);
		Assert.Equal("90%", hud.playerHealthLabel.text);
		Assert.Equal(shakes + 1, CameraShake.shakes);
		Assert.True(hud.chromaticAbberation.enabled);
		Run(0.35f);
		Assert.False(hud.chromaticAbberation.enabled);
		// 150 damage against the 90 HP left still stops at 0. The hit then starts the game-over
		// clip and switches off both controllers.
		EnemyBullet.GetComponent<Bullet>().damage = 150;
		Shoot(EnemyBullet, new Vector3(0, 1, 3), player.transform.position);
		Run(0.3f);
		Assert.Equal(0, Player.playerHP);
		Assert.True(GameOverManager.Instance.animation.IsPlaying("GameOver"));
		Assert.False(player.GetComponent<PlayerController>().enabled);
		Assert.False(player.GetComponent<vp_FPSController>().enabled);
		// A hit after death leaves the damage sound at two plays.
		Shoot(EnemyBullet, new Vector3(0, 1, 3), player.transform.position);
		Run(0.3f);
		Assert.Equal(2, Played("PlayerDamage"));
	}

	[Fact]
	public void Bullets_EnemyBulletsTurnTowardThePlayerAfterTheirDelayUntilAimed() {
		Level();
		// The bullet starts along +z, away from the player, so any turn shows up in its forward
		// vector.
		var bullet = Shoot(EnemyBullet, new Vector3(6, 1, 6), new Vector3(6, 1, 12));
		Run(0.25f);
		Assert.True(bullet.transform.forward == Vector3.forward);
		Assert.True(RunUntil(() => Played("Warning") == 1, 1));
		// Once the warning has played, the forward vector holds still for 0.2 s, and the bullet
		// still lands for 10 within 2 s.
		var aim = bullet.transform.forward;
		Run(0.2f);
		Assert.True(bullet.transform.forward == aim);
		Assert.True(RunUntil(() => Player.playerHP == 90, 2));
	}

	[Fact]
	public void EnemyDamage_KillsGoBackToThePoolWithAnExplosion() {
		Level();
		var sentry = Wake<StationarySentry>();
		// One frame of fire takes the sentry from 100 to 80.
		Hold(1 / 60f, KeyCode.Mouse0);
		Run(0.4f);
		Assert.Equal(80, sentry.hp);
		// Press is never released here, so firing goes on every frame until the sentry dies.
		Engine.Press(KeyCode.Mouse0);
		Assert.True(RunUntil(() => sentry.hp == 0, 2));
		Assert.Equal(1, GameManager.kills);
		Assert.Equal(1, Played("Explosion"));
		Assert.NotNull(Find<Explosion>());
		Assert.False(sentry.transform.parent.gameObject.activeSelf);
	}

	[Fact]
	public void PatrolSentry_WalksBetweenPointsAndLooksAndFiresWhileHolding() {
		var player = Level();
		var sentry = Wake<PatrolSentry>();
		var points = sentry.GetComponent<PatrolBehaviour>().patrolPoints;
		bool walked = false;
		// The walked flag latches once the walk clip has been seen, so the wait ends only on an
		// idle that comes after walking, not on an idle at the start.
		Assert.True(RunUntil(() => (walked |= sentry.animation.IsPlaying("SentryWalk")) && sentry.animation.IsPlaying("SentryIdle"), 30));
		Assert.Contains(points, point => point.position == sentry.transform.position);
		int shots = Played("EnemyShot");
		// During 2.5 s of holding, the sentry fires one to three times and ends facing the player
		// to within 0.1.
		Run(2.5f);
		Assert.InRange(Played("EnemyShot") - shots, 1, 3);
		Assert.True((sentry.transform.forward - (player.transform.position - sentry.transform.position).normalized).magnitude < 0.1f);
		Assert.True(RunUntil(() => sentry.animation.IsPlaying("SentryWalk"), 1));
	}

	[Fact]
	public void StationarySentry_TurnsToThePlayerAndFiresOncePerFireRate() {
		var player = Level();
		var sentry = Wake<StationarySentry>();
		Assert.True(RunUntil(() => Played("EnemyShot2") == 1, 3));
		Assert.True((sentry.transform.forward - (player.transform.position - sentry.transform.position).normalized).magnitude < 0.1f);
		// There is no second shot in the next 0.9 s, but there is one by 1.1 s, which puts the
		// rate at about one a second.
		Run(0.9f);
		Assert.Equal(1, Played("EnemyShot2"));
		Run(0.2f);
		Assert.Equal(2, Played("EnemyShot2"));
	}

	[Fact]
	public void LaserDrone_MovesInBurstsTowardThePlayerWithItsLaserOn() {
		var player = Level();
		var drone = Wake<LaserDrone>();
		var laser = drone.GetComponent<StalkBehaviour>().laser;
		var start = drone.transform.position;
		// For 0.4 s the drone waits with its laser off and does not move.
		Run(0.4f);
		Assert.False(laser.activeSelf);
		Assert.True(drone.transform.position == start);
		Assert.True(RunUntil(() => laser.activeSelf, 2));
		Run(0.5f);
		Assert.True((drone.transform.position - player.transform.position).magnitude < (start - player.transform.position).magnitude - 1);
		Assert.Equal(start.y, drone.transform.position.y);
		// RunUntil stops on the first frame with lost HP, so a single hit takes 30.
		Assert.True(RunUntil(() => Player.playerHP < 100, 15));
		Assert.Equal(70, Player.playerHP);
	}

	[Fact]
	public void MegaLaserDrone_MovesAlongItsDirectionInItsOwnSpace() {
		Level();
		var drone = Find<MegaLaserDrone>();
		var start = drone.transform.position;
		Run(1);
		// It is not woken through Wake, and one second moves it 2 units along world -x, to within
		// 0.01.
		Assert.True((drone.transform.position - (start + new Vector3(-2, 0, 0))).magnitude < 0.01f);
	}

	[Fact]
	public void Explosion_PlaysShakesAndHurtsThePlayerOncePerSpawn() {
		var player = Level();
		var prefab = enemies[0].deathExplosion;
		int shakes = CameraShake.shakes;
		var blast = PoolManager.Pools["EffectsPool"].Spawn(prefab, player.transform.position, Quaternion.identity);
		Assert.True(blast.animation.IsPlaying("Explode"));
		Assert.Equal(shakes + 1, CameraShake.shakes);
		// Half a second after the spawn the blast has taken 20 HP, and by 1.1 s it has despawned.
		Run(0.5f);
		Assert.Equal(80, Player.playerHP);
		Run(0.6f);
		Assert.False(blast.gameObject.activeSelf);
		// The pool hands back the same instance, and it hurts again, taking HP from 80 to 60.
		Assert.Same(blast, PoolManager.Pools["EffectsPool"].Spawn(prefab, player.transform.position, Quaternion.identity));
		Run(0.5f);
		Assert.Equal(60, Player.playerHP);
	}

	[Fact]
	public void Teleport_PlaysOnEachSpawnAndDespawns() {
		Level();
		var prefab = Find<EnemySpawner>().teleportEffect;
		var teleport = PoolManager.Pools["EffectsPool"].Spawn(prefab, Vector3.zero, Quaternion.identity);
		Assert.True(teleport.animation.IsPlaying("Teleport"));
		// After 0.6 s the effect is inactive, and the respawn reuses it with its clip restarted.
		Run(0.6f);
		Assert.False(teleport.gameObject.activeSelf);
		Assert.Same(teleport, PoolManager.Pools["EffectsPool"].Spawn(prefab, Vector3.zero, Quaternion.identity));
		Assert.True(teleport.animation.IsPlaying("Teleport"));
	}

	[Fact]
	public void GateTrigger_OpensOnThePlayersFirstEntryOnly() {
		Level();
		var gate = Find<GateTrigger>();
		// An enemy bullet crossing the trigger does not open the gate.
		Shoot(EnemyBullet, new Vector3(0, 1, -6), new Vector3(0, 1, -12));
		Run(0.5f);
		Assert.Equal(0, Played("GateOpen"));
		Hold(1 / 60f, KeyCode.Mouse1, KeyCode.S);
		Run(0.3f);
		Assert.Equal(1, Played("GateOpen"));
		Assert.True(gate.anim.IsPlaying("AutoGateOpen"));
		// Walking out and back in leaves the open sound at one play.
		Hold(0.5f, KeyCode.W);
		Hold(0.5f, KeyCode.S);
		Assert.Equal(1, Played("GateOpen"));
	}

	[Fact]
	public void SpawnTrigger_SpawnsOneEnemyWithItsTeleportOnce() {
		Level();
		var spawner = Find<EnemySpawner>();
		Hold(1 / 60f, KeyCode.Mouse1, KeyCode.D);
		Run(0.3f);
		// Level switched off every sentry, so the only live one is the spawned one, which stands
		// with its teleport on the spawner.
		var spawned = Engine.Live<StationarySentry>().Single();
		Assert.True(spawned.transform.position == spawner.transform.position);
		Assert.True(Find<Teleport>().transform.position == spawner.transform.position);
		Hold(0.6f, KeyCode.A);
		Hold(0.6f, KeyCode.D);
		Assert.Single(Engine.Live<StationarySentry>());
	}

	[Fact]
	public void GameOver_SpaceRestartsTheLevelWithTimeResumed() {
		var player = GameOver();
		Assert.Equal(1, Played("Shutdown"));
		float time = GameManager.gameTime;
		// The timer holds through 1.1 s of game over, and by then the sprite is visible.
		Run(1.1f);
		Assert.Equal(time, GameManager.gameTime);
		Assert.True(Find<UI2DSprite>().color.a > 0);
		// Space reloads scene 2 within 0.6 s: the old player is destroyed, HP is back to 100 and
		// the timer runs again.
		Hold(1 / 60f, KeyCode.Space);
		Run(0.6f);
		Assert.False(player);
		Assert.Equal(2, Application.loadedLevel);
		Assert.Equal(100, Player.playerHP);
		Assert.True(GameManager.gameTime > time);
	}

	[Fact]
	public void Ending_TypesTheTextThenShowsTimesAndRank() {
		Boot();
		GameManager.Instance.StartTime();
		// The time is set after StartTime, which resets the timer, so the run counts as 200 s.
		GameManager.gameTime = 200;
		Engine.LoadLevel(3);
		var ending = Find<EndGameManager>();
		Run(2.55f);
		Assert.InRange(ending.endingLabel.text.Length, 5, 7);
		Run(10);
		Assert.Equal(".. PRIZONER ZERO HAS ESCAPED.", ending.endingLabel.text);
		// 200 s reads 03:20. With no saved best this run becomes the best, and it falls under 240
		// s, so the rank is S.
		Assert.Equal("03:20", ending.timeLabel.text);
		Assert.Equal("03:20", ending.bestTimeLabel.text);
		Assert.Equal("S", ending.rankLabel.text);
		Assert.True(ending.instructions.activeSelf);
		Assert.InRange(GameManager.gameTime, 200, 200.1f);
		Hold(1 / 60f, KeyCode.Space);
		Run(0.6f);
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void BestTimeDisplay_ShowsTheSavedBestTime() {
		// 125.7 s is 2 min 5.7 s, and the label shows 02:05, so seconds are cut rather than
		// rounded.
		PlayerPrefs.SetFloat("BestTime", 125.7f);
		Boot();
		Assert.Equal("BEST TIME | 02:05", Find<BestTimeDisplay>().bestTimeLabel.text);
	}

	[Fact]
	public void BlurControl_UpAndDownChangeTheBlurOneASecondWithin0And20() {
		Engine.LoadLevel(4);
		var material = Find<BlurControl>().renderer.material;
		// Two seconds held give 2, at one unit a second from 0, and the on-screen line shows the
		// same number.
		Hold(2, KeyCode.UpArrow);
		Assert.Equal(2, material.GetFloat("_blurSizeXY"), 1);
		Assert.EndsWith("Current value: " + material.GetFloat("_blurSizeXY"), GUI.shown.Single());
		Hold(0.5f, KeyCode.DownArrow);
		Assert.Equal(1.5, material.GetFloat("_blurSizeXY"), 1);
		// 25 s each way would pass the limits, so the value stops at 20 and then at 0.
		Hold(25, KeyCode.UpArrow);
		Assert.Equal(20, material.GetFloat("_blurSizeXY"));
		Hold(25, KeyCode.DownArrow);
		Assert.Equal(0, material.GetFloat("_blurSizeXY"));
	}

	[Fact]
	public void WhiteFlash_FlashesAndFadesBackOrFadesUpFromTheStart() {
		Level();
		var alpha = WhiteFlashManager.Instance.tweenAlpha;
		// FlashWhite jumps to 1 and is halfway back after 0.25 s. FadeToWhite starts from 0 and is
		// halfway up after the same time.
		WhiteFlashManager.Instance.FlashWhite();
		Assert.Equal(1, alpha.value);
		Run(0.25f);
		Assert.Equal(0.5, alpha.value, 1);
		WhiteFlashManager.Instance.FadeToWhite();
		Assert.Equal(0, alpha.value);
		Run(0.25f);
		Assert.Equal(0.5, alpha.value, 1);
	}

	[Fact]
	public void SelfDestructShuriken_GoesWhenItsParticlesEndOrAfterItsManualTime() {
		Level();
		var prefab = EnemyBullet.GetComponent<Bullet>().shotSparkEffect;
		var spark = PoolManager.Pools["EffectsPool"].Spawn(prefab, Vector3.zero, Quaternion.identity);
		Run(0.2f);
		Assert.True(spark);
		Run(0.2f);
		Assert.False(spark);
		// The manual time is set on the prefab, so the next spawn takes it and is gone within 0.15
		// s.
		prefab.GetComponent<SelfDestructShuriken>().manualSelfDestruct = 0.1f;
		spark = PoolManager.Pools["EffectsPool"].Spawn(prefab, Vector3.zero, Quaternion.identity);
		Run(0.15f);
		Assert.False(spark);
	}
}
