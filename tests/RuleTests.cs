/*
 * Pins the rules beneath the scene behaviours: blocked dashes, which bullets hit what, reuse of
 * pooled bullets and enemies, the first key on game over, and the ending's rank and best-time
 * limits. Theory tests repeat the same steps for each boundary value.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths the jobs rest on.</summary>
public class RuleTests : GameTest {

	[Fact]
	public void DashStopsAtAWallWithinReach() {
		var player = Level();
		// A dash along -x stops between -0.5 and 0, and the blur is already off.
		Hold(1 / 60f, KeyCode.Mouse1, KeyCode.A);
		Run(0.3f);
		Assert.Equal(1, Played("Dash"));
		Assert.InRange(player.transform.position.x, -0.5f, 0);
		Assert.False(Find<MotionBlur>().enabled);
	}

	[Fact]
	public void BulletsPassTheirOwnSideAndOtherBulletsAndHurtTheOtherSide() {
		var player = Level();
		var sentry = Wake<StationarySentry>();
		// The long cooldown keeps the woken sentry's own shots out of the count.
		sentry.attackCooldown = 10;
		Shoot(EnemyBullet, new Vector3(0, 1, 14), player.transform.position);
		Shoot(player.bullet, new Vector3(0, 1, -2), sentry.transform.position);
		Run(1.5f);
		Assert.Equal(90, sentry.hp);
		// Each target loses exactly 10, so neither bullet hit its own side or the other bullet.
		Assert.Equal(90, Player.playerHP);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void BulletsEndOnAnyOtherSurfaceWithTheirEffect(bool explosive) {
		var player = Level();
		player.bullet.GetComponent<Bullet>().explosive = explosive;
		var bullet = Shoot(player.bullet, new Vector3(0, 1, 1), new Vector3(-5, 1, 1));
		Run(0.2f);
		Assert.False(bullet.gameObject.activeSelf);
		Assert.Equal(1, Played("Impact"));
		Assert.Equal(explosive, Find<Explosion>() != null);
		Assert.Equal(!explosive, Find<SelfDestructShuriken>() != null);
		// The reused bullet stays active 1.9 s later, so the earlier hit did not shorten the new
		// lifetime.
		Assert.Same(bullet, Shoot(player.bullet, new Vector3(0, 1, 1), new Vector3(0, 1, 10)));
		Run(1.9f);
		Assert.True(bullet.gameObject.activeSelf);
	}

	[Fact]
	public void BulletsDespawnAtTheEndOfTheirLifetime() {
		Level();
		Hold(1 / 60f, KeyCode.Mouse0);
		var bullet = Engine.Live<Bullet>().First();
		Run(1);
		// At about 40 units a second, the bullet despawns between 2 and 2.1 s, but the object
		// still exists, so the next shot reuses it.
		Assert.InRange(bullet.transform.position.z, 35, 45);
		Run(1.1f);
		Assert.False(bullet.gameObject.activeSelf);
		Assert.True(bullet);
		Hold(1 / 60f, KeyCode.Mouse0);
		Assert.True(bullet.gameObject.activeSelf);
		Run(2.1f);
		Assert.False(bullet.gameObject.activeSelf);
	}

	[Fact]
	public void AReusedEnemyComesBackWithFullHp() {
		Level();
		var spawner = Find<EnemySpawner>();
		spawner.SpawnEnemy();
		var enemy = Engine.Live<StationarySentry>().Single();
		Run(0.1f);
		enemy.TakeDamage(new Attack { damage = 150 });
		Assert.False(enemy.gameObject.activeInHierarchy);
		spawner.SpawnEnemy();
		Assert.Same(enemy, Engine.Live<StationarySentry>().Single());
		// The respawned enemy is the same object, with its HP restored from 0 to 100.
		Assert.Equal(100, enemy.hp);
	}

	[Fact]
	public void GameOverActsOnTheFirstKeyOnly() {
		GameOver();
		// Escape goes to the title with one Confirm sound, the Space after it does nothing, and
		// the timer stays stopped.
		Run(1.1f);
		Hold(1 / 60f, KeyCode.Escape);
		Hold(1 / 60f, KeyCode.Space);
		Run(0.6f);
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(1, Played("Confirm"));
		float time = GameManager.gameTime;
		Run(0.5f);
		Assert.Equal(time, GameManager.gameTime);
	}

	/// <summary>
	/// Each rank's upper limit is excluded: under 240 s is S, then 420 A, 540 B, 660 C, 780 D, 900
	/// E, and anything above is F. So 239 gives S and 240 gives A.
	/// </summary>
	[Theory]
	[InlineData(239, "S")]
	[InlineData(240, "A")]
	[InlineData(419, "A")]
	[InlineData(420, "B")]
	[InlineData(539, "B")]
	[InlineData(540, "C")]
	[InlineData(659, "C")]
	[InlineData(660, "D")]
	[InlineData(779, "D")]
	[InlineData(780, "E")]
	[InlineData(899, "E")]
	[InlineData(900, "F")]
	public void RankCutoffs(float runTime, string rank) {
		Assert.Equal(rank, Ending(runTime).rankLabel.text);
	}

	[Theory]
	[InlineData(100, "01:40")]
	[InlineData(300, "03:20")]
	public void TheBestTimeIsKeptOnlyWhenBetter(float savedBest, string shown) {
		// A saved 100 beats the 200 s run and stays, while a saved 300 is replaced by 03:20.
		PlayerPrefs.SetFloat("BestTime", savedBest);
		Assert.Equal(shown, Ending(200).bestTimeLabel.text);
	}

	[Fact]
	public void TheTitleHidesTheBestTimeWhenNoneIsSaved() {
		Boot();
		Assert.Null(Find<BestTimeDisplay>());
	}
}
