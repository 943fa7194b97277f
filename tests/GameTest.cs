using System;
using System.Collections.Generic;
using System.Linq;
using DarkTonic.MasterAudio;
using PathologicalGames;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a clean engine with the example's scenes, and plays at 60 frames a second.</summary>
public abstract class GameTest {

	protected GameTest() {
		Engine.Reset();
		Scenes.Register();
		MasterAudio.played.Clear();
		GameManager.kills = 0;
		GameManager.gameTime = 0;
	}

	protected static void Run(float seconds) { for (int i = 0; i < Math.Round(seconds * 60); i++) Engine.Frame(1 / 60f); }

	protected static void Hold(float seconds, params KeyCode[] keys) {
		Engine.Press(keys);
		Run(seconds);
		Engine.Release(keys);
	}

	protected static bool RunUntil(Func<bool> done, float seconds = 10) {
		for (int i = 0; i < seconds * 60 && !done(); i++) Engine.Frame(1 / 60f);
		return done();
	}

	protected static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

	protected static int Played(string sound) { return MasterAudio.played.Count(s => s == sound); }

	/// <summary>Scene 0, then the title: the GameManager is kept from here on.</summary>
	protected static void Boot() {
		Engine.LoadLevel(0);
		Run(0.2f);
	}

	/// <summary>The level's enemies, taken out when it opens; a test wakes the one it is about.</summary>
	protected List<Enemy> enemies;

	protected Player Level() {
		Engine.LoadLevel(2);
		enemies = Engine.Live<Enemy>().ToList();
		foreach (var enemy in enemies) enemy.transform.parent.gameObject.SetActive(false);
		return Find<Player>();
	}

	protected T Wake<T>() where T : Enemy {
		var enemy = enemies.OfType<T>().First();
		enemy.transform.parent.gameObject.SetActive(true);
		return enemy;
	}

	/// <summary>The sentries' bullet prefab.</summary>
	protected Transform EnemyBullet { get { return enemies.OfType<StationarySentry>().First().bullets[0]; } }

	/// <summary>Fires a bullet prefab from the bullets pool, as the sentries do, from one point toward another.</summary>
	protected static Bullet Shoot(Transform prefab, Vector3 from, Vector3 to) {
		return PoolManager.Pools["BulletsPool"].Spawn(prefab, from, Quaternion.LookRotation(to - from)).GetComponent<Bullet>();
	}

	/// <summary>From boot into a timed run of the level, where an enemy bullet takes all the player's HP.</summary>
	protected Player GameOver() {
		Boot();
		var player = Level();
		GameManager.Instance.StartTime();
		EnemyBullet.GetComponent<Bullet>().damage = 100;
		Shoot(EnemyBullet, new Vector3(0, 1, 3), player.transform.position);
		Run(0.3f);
		return player;
	}

	/// <summary>The ending of a run that took runTime seconds, once it has shown everything.</summary>
	protected static EndGameManager Ending(float runTime) {
		GameManager.gameTime = runTime;
		Engine.LoadLevel(3);
		Run(10.5f);
		return Find<EndGameManager>();
	}
}
