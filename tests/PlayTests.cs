/*
 * Plays the Infinite level as a player would and asserts what the player sees: movement and time
 * scaling, shooting, spawning, each enemy's pattern, eating and death, inspector overrides,
 * scrolling scenery, effects and bananas. Each test starts from Game.Infinite, with the spawners
 * off unless a test switches them on, and places enemies or bullets itself with Game.Spawn. Time
 * moves forward through Engine.Frame or Game.Run, so every result depends on frame counts and
 * Time.deltaTime. Time() reads the TimeScaling component on DynamicSettings, which holds game time
 * and the time and music scales.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests
{
	static TimeScaling Time() => Game.Get<TimeScaling>("DynamicSettings");

	/// <summary>
	/// Gives the angle from upright in degrees, from 0 to 180. For example, IEEERemainder turns 350
	/// into -10, and Abs then gives 10.
	/// </summary>
	static float FromUpright(Transform t) => (float)Math.Abs(Math.IEEERemainder(t.eulerAngles.z, 360));

	[Fact]
	public void CharacterFollowsTheMouseInItsBoxMovingSpeedsTimeAndScoreGrowsWithGameTime()
	{
		PlayerMovement player = Game.Infinite();
		Game.Run(1);
		// With the mouse still, the time scale sits at 0.15 after one second.
		Assert.Equal(0.15f, Time().GetTimeScale());

		// World (20, 9) lies outside the character's box, so the character is clamped to (8.5, 5).
		// Moving raises the time scale to 1 and swings a leg more than 10 degrees.
		Game.MouseAt(20, 9);
		Engine.Frame();
		Assert.Equal(8.5f, player.transform.position.x);
		Assert.Equal(5.0f, player.transform.position.y);
		Assert.Equal(1.0f, Time().GetTimeScale());
		Transform leg = player.transform.FindChild("leg1");
		float swing = FromUpright(leg);
		Assert.True(swing > 10);

		// Two still seconds bring the time scale back to 0.15 and the leg more than halfway back
		// to upright.
		Game.Run(2);
		Assert.Equal(0.15f, Time().GetTimeScale());
		Assert.True(FromUpright(leg) < swing / 2);
		float score = player.m_score, time = Time().GetGameTime();
		Game.Run(1);
		// The score grows by 100 per unit of game time. The shown high score is at most 2 below
		// the current score.
		Assert.Equal((Time().GetGameTime() - time) * 100, player.m_score - score, 0.01f);
		Assert.Equal(((int)player.m_score).ToString(), Game.Get<TextMesh>("ScoreText").text);
		Assert.InRange(int.Parse(Game.Get<TextMesh>("HighScoreText").text), (int)player.m_score - 2, (int)player.m_score);
	}

	[Fact]
	public void BulletsLeaveTheGunWithTrailsAHitTakesHealthAndTheLastKillsForPoints()
	{
		PlayerMovement player = Game.Infinite();
		// At (-8, 0) the character is left of the pizza at (0, -0.3), and the first bullet appears
		// at x = -7.
		Game.MouseAt(-8, 0);
		Engine.Frame();
		Enemy pizza = Game.Spawn<Enemy>(Game.EnemyPrefab(Enemy.EnemyType.EnemyPizza), 0, -0.3f);
		// A top-level object in the bullet's way, here an enemy bullet, is passed through without an error.
		Game.Spawn<EnemyBullet>(pizza.m_ammo, -4, -0.3f);
		// Standard error is captured so the test can check that nothing naming PlayerBullet is
		// logged while the bullet passes the enemy bullet.
		System.IO.TextWriter stderr = Console.Error;
		var log = new System.IO.StringWriter();
		Console.SetError(log);
		Input.SetButton(true);
		Engine.Frame();
		GameObject bullet = GameObject.Find("Bullet(Clone)");
		Assert.Equal(-7.0f, bullet.transform.position.x, 0.01f);
		Engine.Frame();
		Engine.Frame();
		// Holding the button for three frames still leaves only one bullet.
		Assert.Single(GameObject.FindGameObjectsWithTag("Untagged"), g => g.name == "Bullet(Clone)");
		Input.SetButton(false);
		Assert.True(bullet.transform.position.x > -7.0f);
		Assert.Equal(-0.3f, bullet.transform.position.y, 0.01f);
		Assert.Contains(Game.Get<BulletTrailPool>("DynamicSettings").m_trailObjects, t => t.particleSystem.isPlaying);

		// Allows up to 100 frames for the bullet to hit and be destroyed. A destroyed object tests
		// false.
		for (int frame = 0; frame < 100 && bullet; frame++)
			Engine.Frame();
		Assert.False(bullet);
		Console.SetError(stderr);
		Assert.DoesNotContain("PlayerBullet", log.ToString());
		// The hit leaves the pizza with 2 health and creates a hit explosion.
		Assert.Equal(2, pizza.m_health);
		Assert.NotNull(GameObject.Find("HitExplosion(Clone)"));

		// With the character at y 3, the hotdog at 2.7 sits at the same 0.3 offset the first
		// bullet flew at. One click kills it for 100 to 150 points and creates its explosion and
		// effect.
		Game.MouseAt(-8, 3);
		Game.Run(3);
		Enemy hotdog = Game.Spawn<Enemy>(Game.EnemyPrefab(Enemy.EnemyType.EnemyHotdog), 0, 2.7f);
		float before = player.m_score;
		Game.Click();
		for (int frame = 0; frame < 100 && hotdog; frame++)
			Engine.Frame();
		Assert.False(hotdog);
		Assert.InRange(player.m_score - before, 100, 150);
		Assert.NotNull(GameObject.Find("HotdogExplosion(Clone)"));
		Assert.NotNull(GameObject.Find("HotDogEffect(Clone)"));
	}

	[Fact]
	public void EnemiesSpawnWithAChanceGrowingWithGameTimeHotDogsInRowsOfFive()
	{
		// A fixed seed makes the spawns repeatable. Early on, hotdogs appear only in multiples of
		// five, and no hamburger appears.
		UnityEngine.Random.seed = 3;
		Game.Infinite(spawning: true);
		Game.Run(0.5f);
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
		Assert.NotEmpty(enemies);
		Assert.Equal(0, enemies.Count(e => e.name == "Hotdog(Clone)") % 5);
		Assert.DoesNotContain(enemies, e => e.name == "Hamburger(Clone)");

		// Game time 1000 drives the extra chance to between 1.0 and 1.01, and a hamburger then
		// appears.
		Time().m_gameTime = 1000;
		Game.Run(2);
		Assert.InRange(Game.Get<EnemySpawning>("DynamicSettings").m_additionalChance, 1.0f, 1.01f);
		Assert.Contains(GameObject.FindGameObjectsWithTag("Enemy"), e => e.name == "Hamburger(Clone)");
	}

	[Fact]
	public void EachEnemyMovesAndShootsInItsOwnPattern()
	{
		Game.Infinite();
		Enemy hotdog = Game.Spawn<Enemy>(Game.EnemyPrefab(Enemy.EnemyType.EnemyHotdog), 8, 4);
		Enemy burger = Game.Spawn<Enemy>(Game.EnemyPrefab(Enemy.EnemyType.EnemyHamburger), 8, -4);
		Engine.Frame();
		Engine.Frame();
		// After two frames, both enemies' shots point along the line from their spawn point to the
		// origin. From (8, -4) that vector is (-8, 4), with normalized x -8/√80; from (8, 4) it is
		// (-8, -4), with normalized y -4/√80.
		EnemyBullet[] shots = GameObject.FindGameObjectsWithTag("EnemyAmmo").Select(g => g.GetComponent<EnemyBullet>()).ToArray();
		EnemyBullet[] burgerShots = shots.Where(s => s.m_ownerType == Enemy.EnemyType.EnemyHamburger).ToArray();
		Assert.Equal(4, burgerShots.Length);
		Assert.All(burgerShots, s => Assert.Equal(-8 / MathF.Sqrt(80), s.m_movementDirection.x, 0.001f));
		EnemyBullet hotdogShot = shots.Single(s => s.m_ownerType == Enemy.EnemyType.EnemyHotdog);
		Assert.Equal(-4 / MathF.Sqrt(80), hotdogShot.m_movementDirection.y, 0.001f);
		// The hotdog moves left and tilts, while the hamburger leaves its starting height.
		Assert.True(hotdog.transform.position.x < 8 && FromUpright(hotdog.transform) > 0);
		Assert.True(burger.transform.position.y != -4);

		// Over seven seconds the pizza drifts left. The first eight pizza shots found step by 45
		// degrees, compared modulo 360.
		Enemy pizza = Game.Spawn<Enemy>(Game.EnemyPrefab(Enemy.EnemyType.EnemyPizza), 8, 0);
		Game.Run(7);
		Assert.True(pizza.transform.position.x < 8);
		float[] angles = GameObject.FindGameObjectsWithTag("EnemyAmmo").Select(g => g.GetComponent<EnemyBullet>())
			.Where(s => s.m_ownerType == Enemy.EnemyType.EnemyPizza).Take(8)
			.Select(s => MathF.Atan2(s.m_movementDirection.y, s.m_movementDirection.x) * 180 / MathF.PI).ToArray();
		Assert.Equal(8, angles.Length);
		for (int i = 1; i < 8; i++)
			Assert.Equal(0, Math.IEEERemainder(angles[i] - angles[0] - 45 * i, 360), 0.01);
	}

	[Fact]
	public void EatingWithTheMouthOpenFattensUntilDeathOpensTheNameDialog()
	{
		PlayerMovement player = Game.Infinite();
		// A pizza bullet spawned at the origin is eaten: fatness becomes 0.2, eat1 plays, the
		// mouth closes, the legs widen and the fat bar's x scale equals fatness.
		GameObject ammo = Game.EnemyPrefab(Enemy.EnemyType.EnemyPizza).GetComponent<Enemy>().m_ammo;
		Game.Spawn<EnemyBullet>(ammo, 0, 0);
		Engine.Frame();
		Assert.Equal(0.2f, player.m_fatness, 0.001f);
		Assert.Contains("eat1", Engine.sounds);
		Assert.False(player.transform.FindChild("mouth_open").GetComponent<SpriteRenderer>().enabled);
		Assert.True(player.transform.FindChild("leg1").localScale.x > 1);
		Assert.Equal(player.m_fatness, Game.Get<SpriteRenderer>("fat_bar").transform.localScale.x);

		// A second bullet right after the first survives. By then fatness has already dropped
		// below 0.2.
		EnemyBullet refused = Game.Spawn<EnemyBullet>(ammo, 0, 0);
		Engine.Frame();
		Assert.True(refused);
		Assert.True(player.m_fatness < 0.2f);

		// Touching a hamburger half a second later sets fatness to 1 and kills the character. The
		// death effect appears, the legs are gone, and the Submit dialog appears between 0.9 and
		// 1.1 seconds later.
		Game.Run(0.5f);
		Game.Spawn<Enemy>(Game.EnemyPrefab(Enemy.EnemyType.EnemyHamburger), 0, 0);
		Engine.Frame();
		Assert.Equal(1.0f, player.m_fatness);
		Assert.NotNull(GameObject.Find("CharacterDies(Clone)"));
		Assert.Null(GameObject.Find("leg1"));
		Game.Run(0.9f);
		Assert.DoesNotContain(Engine.controls, c => c.StartsWith("Button \"Submit\""));
		Game.Run(0.2f);
		Assert.Contains(Engine.controls, c => c.StartsWith("Button \"Submit\""));
	}

	[Fact]
	public void InspectorOverridesForceFatnessAndSicknessAtOneReloadsTheLevel()
	{
		PlayerMovement player = Game.Infinite();
		// With the override at 0.5, the gun's x scale is 2√0.5 + 1 − √0.5 = 1 + √0.5, about 1.707.
		player.m_fatness_override = 0.5f;
		Engine.Frame();
		Assert.Equal(2 * MathF.Sqrt(0.5f) + 1 - MathF.Sqrt(0.5f), player.transform.FindChild("gun").localScale.x, 0.001f);
		// Eating at fatness 0.5 plays eat3, and the override holds fatness at 0.5.
		Game.Spawn<EnemyBullet>(Game.EnemyPrefab(Enemy.EnemyType.EnemyPizza).GetComponent<Enemy>().m_ammo, 0, 0);
		Engine.Frame();
		Assert.Contains("eat3", Engine.sounds);
		Assert.Equal(0.5f, player.m_fatness);

		// A sickness override of 1 reloads Infinite within two frames: the old character is
		// destroyed and a new Character exists.
		player.m_sickness_override = 1.0f;
		Engine.Frame();
		Engine.Frame();
		Assert.False(player);
		Assert.Equal("Infinite", Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("Character"));
	}

	[Fact]
	public void BuildingsAndFogScrollWithGameTimeFillingInOnTheRightAndGoingOnTheLeft()
	{
		Game.Infinite();
		Transform city = GameObject.Find("City").transform;
		Transform fog = GameObject.Find("Fog").transform;
		// A building's end is its x plus its sprite's width.
		float End(Transform t) => t.position.x + t.GetComponent<SpriteRenderer>().sprite.bounds.size.x;
		Transform first = city.GetChild(0);
		float x = first.position.x, time = Time().GetGameTime();

		Game.Run(1);
		// Buildings move left 2 units per unit of game time, and at both checks the last building
		// ends at x 15 or beyond.
		Assert.Equal(x - 2 * (Time().GetGameTime() - time), first.position.x, 0.1f);
		Assert.True(End(city.GetChild(city.childCount - 1)) >= 15);
		// After 30 seconds the first building is gone and the new first starts right of -23. The
		// fog stays as two pieces, the second starting where the first ends.
		Game.Run(30);
		Assert.False(first);
		Assert.True(city.GetChild(0).position.x > -15 - 8 && End(city.GetChild(city.childCount - 1)) >= 15);
		Assert.Equal(2, fog.childCount);
		Assert.Equal(End(fog.GetChild(0)), fog.GetChild(1).position.x, 0.1f);
	}

	[Fact]
	public void EffectsDieAfterTheirTimeFollowTheMusicPitchAndHotDogsAreSilent()
	{
		Game.Infinite();
		// Killing two enemies plays two explosion sounds. The hotdog's explosion has volume 0 and
		// the pizza's has volume 1, and the hotdog's pitch follows the music time scale.
		Game.Spawn<Enemy>(Game.EnemyPrefab(Enemy.EnemyType.EnemyHotdog), 5, 3).Die();
		Game.Spawn<Enemy>(Game.EnemyPrefab(Enemy.EnemyType.EnemyPizza), 5, -3).Die();
		Engine.Frame();
		Engine.Frame();
		DieAfterTime hotdogExplosion = Game.Get<DieAfterTime>("HotdogExplosion(Clone)");
		Assert.Equal(0.0f, hotdogExplosion.audio.volume);
		Assert.Equal(1.0f, Game.Get<AudioSource>("PizzaExplosion(Clone)").volume);
		Assert.Equal(Time().GetMusicTimeScale(), hotdogExplosion.audio.pitch);
		Assert.Equal(2, Engine.sounds.Count(s => s.StartsWith("explosion")));

		// After a second the hotdog explosion is destroyed. With the mouse still, the music scale
		// is 0.45 and the music volume is 0.05 × 1.06 = 0.053.
		Game.Run(1);
		Assert.False(hotdogExplosion);
		Assert.Equal(0.45f, Time().GetMusicTimeScale(), 0.001f);
		Assert.Equal(0.05f * 1.06f, Game.Get<AudioSource>("Music").volume, 0.001f);
	}

	[Fact]
	public void BananasAndTheMonkeyComeAndACaughtBananaSlimsShakesTheCameraAndSendsTheRing()
	{
		PlayerMovement player = Game.Infinite();
		BananaSpawner spawner = Game.Get<BananaSpawner>("BananaSpawner");
		spawner.enabled = true;
		// Zero cooldowns make a banana and the monkey spawn at once, after which the cooldowns
		// reset to 10 and 25.
		spawner.m_cooldown = spawner.m_bossCooldown = 0.0f;
		Engine.Frame();
		Engine.Frame();
		Assert.Equal(10.0f, spawner.m_cooldown, 0.1f);
		Assert.Equal(25.0f, spawner.m_bossCooldown, 0.1f);
		Monkey monkey = Game.Get<Monkey>("Monkey(Clone)");
		Assert.Equal(Time().GetMusicTimeScale(), Game.Get<AudioSource>("Banana(Clone)").pitch);
		Assert.Equal(Time().GetMusicTimeScale(), monkey.audio.pitch);
		// Placed at (11, -2), the monkey has let go of its banana within ten seconds, leaving two
		// top-level bananas.
		monkey.transform.position = new Vector3(11, -2, 0);
		Game.Run(10);
		Assert.Null(monkey.transform.FindChild("hand").FindChild("banana"));
		Assert.Equal(2, Engine.roots.Count(g => g.name == "Banana(Clone)"));

		// Catching a banana at fatness 0.5 lowers it to 0.3 and turns the camera. Within 2.5
		// seconds the near hotdog and its shot are gone, but not the hamburger at x 14, and eight
		// seconds later the camera is straight again.
		player.m_fatness = 0.5f;
		Enemy near = Game.Spawn<Enemy>(Game.EnemyPrefab(Enemy.EnemyType.EnemyHotdog), 3, 3);
		Enemy far = Game.Spawn<Enemy>(Game.EnemyPrefab(Enemy.EnemyType.EnemyHamburger), 14, 0);
		EnemyBullet shot = Game.Spawn<EnemyBullet>(near.m_ammo, -3, 3);
		Game.Spawn<Banana>(spawner.m_banana, 0, 0);
		Engine.Frame();
		Engine.Frame();
		Assert.Equal(0.3f, player.m_fatness, 0.01f);
		Transform camera = GameObject.Find("Main Camera").transform;
		Assert.True(camera.eulerAngles.y > 0);
		Game.Run(2.5f);
		Assert.False(near);
		Assert.False(shot);
		Assert.True(far);
		Game.Run(8);
		Assert.Equal(0.0f, camera.eulerAngles.y);
	}
}
