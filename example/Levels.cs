// The host's part: builds the game's two levels in code, as Unity would load their scenes, with the
// objects, names, tags, children, prefabs and inspector values that the scripts look up. Sprites are blank
// placeholders with a name and a size.
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds the two levels as object trees whenever Engine asks. Start gives Engine the level names
/// and a builder that calls Title or Infinite, and Engine calls that builder on each load once it
/// has removed the roots that are not kept. Make places an object at a local offset under an
/// optional parent. Sprited adds a sprite of a given size and sizes any collider to match. Prefab
/// and SpritedPrefab take the new object out of the scene roots, so it exists only as a template
/// for Instantiate to clone. Title reads the static server address while it builds, so that address
/// must be set before Start.
/// </summary>
public static class Levels
{
	// The score server's address, to which GameManager's URLs are pointed: scheme, host and port replaced.
	public static string server = "http://localhost:8765";

	public static void Start()
	{
		// Order matters: Engine sets Application.loadedLevel to a name's index in this array, so
		// Title is level 0 and Infinite is level 1, and LoadLevel(int) looks names up here.
		Engine.levels = new[] { "Title", "Infinite" };
		// Any name other than Title builds Infinite.
		Engine.build = level => { if (level == "Title") Title(); else Infinite(); };
		// Engine.Start clears the scene and input and then calls build, so both fields above must
		// be set first.
		Engine.Start("Title");
	}

	static GameObject Make(string name, float x, float y, GameObject parent, params Type[] components)
	{
		GameObject g = new GameObject(name, components);
		// A new object starts as a scene root, and setting a parent moves it into that parent's
		// children. A null parent is false through Object's bool conversion, so the object stays a
		// root.
		if (parent)
			g.transform.parent = parent.transform;
		// This is set after parenting, so x and y are relative to the parent. The tongue at 0,
		// -0.1 under the mouth at 0.4, 0.2 on a character at the origin sits at 0.4, 0.1 in the
		// world.
		g.transform.localPosition = new Vector3(x, y, 0.0f);
		return g;
	}

	static GameObject Prefab(string name, params Type[] components)
	{
		GameObject g = Make(name, 0.0f, 0.0f, null, components);
		// Outside Engine.roots, the object and its children are not among the scene's active
		// objects. Their behaviours get no Start or Update and their colliders get no contacts;
		// only Instantiate's clones join the scene.
		Engine.Prefab(g);
		return g;
	}

	// A sprite of the object's name, with a SpriteRenderer, and a collider of the same size where asked.
	static GameObject Sprited(string name, float x, float y, GameObject parent, float width, float height, params Type[] components)
	{
		GameObject g = Make(name, x, y, parent, components.Append(typeof(SpriteRenderer)).ToArray());
		g.GetComponent<SpriteRenderer>().sprite = new Sprite(name, width, height);
		// A collider starts at 1 by 1. Matching it to the sprite makes overlaps and mouse hits
		// follow the sprite's size, which is 3 by 1 for the Play button.
		if (g.GetComponent<Collider2D>())
			g.GetComponent<Collider2D>().size = new Vector2(width, height);
		return g;
	}

	static GameObject SpritedPrefab(string name, float width, float height, params Type[] components)
	{
		GameObject g = Sprited(name, 0.0f, 0.0f, null, width, height, components);
		Engine.Prefab(g);
		return g;
	}

	static AudioClip[] Clips(params string[] names) => names.Select(n => new AudioClip { name = n }).ToArray();

	static TextMesh Text(string name, float x, float y, GameObject parent, string text)
	{
		TextMesh mesh = Make(name, x, y, parent, typeof(TextMesh)).GetComponent<TextMesh>();
		mesh.text = text;
		return mesh;
	}

	/// <summary>
	/// Keeps the part of the url from the first '/' after the scheme's "//", which is its path and
	/// query. It then puts the server address in front, with that address's trailing slashes
	/// trimmed.
	/// </summary>
	static string OnServer(string url) => server.TrimEnd('/') + url.Substring(url.IndexOf('/', url.IndexOf("//") + 2));

	static void Title()
	{
		GameObject highScore = Make("HighScore", 0.0f, 0.0f, null, typeof(HighScore), typeof(GameManager), typeof(AudioSource));
		highScore.audio.clip = Clips("HighScore")[0];
		GameManager manager = highScore.GetComponent<GameManager>();
		manager.getScoreUrl = OnServer(manager.getScoreUrl);
		manager.sendScoreUrl = OnServer(manager.sendScoreUrl);
		// Engine's mouse handling only runs when a Camera is found under the MainCamera tag.
		// Without this camera, no button would get hover or click messages.
		Make("Main Camera", 0.0f, 0.0f, null, typeof(Camera)).tag = "MainCamera";

		foreach ((string name, float y, ButtonHover.ButtonType type) in new[] { ("Play", 1.0f, ButtonHover.ButtonType.PlayButton), ("Quit", -1.0f, ButtonHover.ButtonType.QuitButton) })
		{
			// The camera at the origin maps 72 pixels to one world unit on the 720-pixel-high
			// screen. So Play's centre at -5, 1 is at mouse pixel 280, 432, and Quit's is at 280,
			// 288.
			ButtonHover button = Sprited(name, -5.0f, y, null, 3.0f, 1.0f, typeof(ButtonHover), typeof(Collider2D)).GetComponent<ButtonHover>();
			button.m_buttonType = type;
			// The normal state is the same sprite the renderer starts with; the hover state is a
			// new sprite named after the button.
			button.m_normalState = button.GetComponent<SpriteRenderer>().sprite;
			button.m_hoverState = new Sprite(name + "_hover", 3.0f, 1.0f);
		}

		GameObject table = Make("real_high_scores", 0.0f, 4.0f, null, typeof(OnlineHighScores));
		Text("Header", 0.0f, 0.0f, table, "High scores");
		Make("Ranks", 0.0f, 0.0f, table);
		Make("Names", 1.0f, 0.0f, table);
		Make("Scores", 4.0f, 0.0f, table);
		OnlineHighScores scores = table.GetComponent<OnlineHighScores>();
		GameObject row = Prefab("Row", typeof(TextMesh));
		// All three columns share one Row prefab that holds only a TextMesh.
		scores.m_RankText = scores.m_NameText = scores.m_ScoreText = row;
		Text("LoadingText", 1.0f, -1.0f, null, "Loading...");

		foreach ((string name, float y, HiScoreArrowButton.ScoreButtonType type) in new[] { ("ArrowUp", 3.5f, HiScoreArrowButton.ScoreButtonType.UpButton), ("ArrowDown", -3.5f, HiScoreArrowButton.ScoreButtonType.DownButton) })
		{
			HiScoreArrowButton arrow = Sprited(name, 7.0f, y, null, 1.0f, 1.0f, typeof(HiScoreArrowButton), typeof(Collider2D)).GetComponent<HiScoreArrowButton>();
			arrow.m_buttonType = type;
			arrow.m_normalState = arrow.GetComponent<SpriteRenderer>().sprite;
			arrow.m_hoverState = new Sprite(name + "_hover", 1.0f, 1.0f);
			arrow.m_downState = new Sprite(name + "_down", 1.0f, 1.0f);
		}
	}

	static void Infinite()
	{
		GameObject settings = Make("DynamicSettings", 0.0f, 0.0f, null, typeof(TimeScaling), typeof(EnemySpawning), typeof(BulletTrailPool));
		settings.GetComponent<EnemySpawning>().m_enemies = new[] {
			EnemyPrefab("Pizza", Enemy.EnemyType.EnemyPizza, 3, "pizza", "eyes", "arm1", "arm2"),
			EnemyPrefab("Hamburger", Enemy.EnemyType.EnemyHamburger, 5, "hamburger", "propeller"),
			EnemyPrefab("Hotdog", Enemy.EnemyType.EnemyHotdog, 1, "hotdog") };
		GameObject trail = Effect("Trail", 0.0f);
		// It has a lifetime of zero and is marked to go back to the pool instead of being
		// destroyed.
		trail.GetComponent<DieAfterTime>().m_returnToPoolInsteadOfDeath = true;
		settings.GetComponent<BulletTrailPool>().m_trailEffect = trail;

		GameObject character = Make("Character", 0.0f, 0.0f, null, typeof(PlayerMovement), typeof(AudioSource), typeof(Collider2D));
		// This size is set by hand because Make adds no sprite, so nothing else sizes this
		// collider.
		character.GetComponent<Collider2D>().size = new Vector2(1.2f, 1.2f);
		GameObject mouth = BodyPart("mouth_open", 0.4f, 0.2f, character);
		Sprited("tongue", 0.0f, -0.1f, mouth, 0.3f, 0.2f);
		BodyPart("gun", 1.0f, -0.3f, character);
		BodyPart("leg1", -0.3f, -0.7f, character);
		BodyPart("leg2", 0.3f, -0.7f, character);
		PlayerMovement player = character.GetComponent<PlayerMovement>();
		player.m_damageTakenSounds = Clips("eat1", "eat2", "eat3", "eat4", "eat5");
		player.m_ammo = Bullet();
		player.m_eatEffect = Effect("EatEffect", 1.0f);
		player.m_eatBananaEffect = Effect("BananaEatExplosion", 2.0f, typeof(BananaEatExplosion));
		// The ring is made under the prefab, so every clone of the banana effect carries it.
		Sprited("ring", 0.0f, 0.0f, player.m_eatBananaEffect, 2.0f, 2.0f);
		player.m_characterDies = Prefab("CharacterDies", typeof(GoToMainMenuDelayed));

		Make("Main Camera", 0.0f, 0.0f, null, typeof(Camera), typeof(CameraShake)).tag = "MainCamera";
		Text("ScoreText", -7.0f, 4.5f, null, "0");
		Text("HighScoreText", 7.0f, 4.5f, null, "0");
		// The inner call runs first. It makes fat_meter, 4 by 0.5 at -2, 4.5, as a root, and
		// fat_bar, 4 by 0.4 with FatMeter, sits at its centre.
		Sprited("fat_bar", 0.0f, 0.0f, Sprited("fat_meter", -2.0f, 4.5f, null, 4.0f, 0.5f), 4.0f, 0.4f, typeof(FatMeter));

		Make("City", 0.0f, 0.0f, null, typeof(BuildingSpawn)).GetComponent<BuildingSpawn>().m_buildings =
			new[] { SpritedPrefab("building1", 6.0f, 8.0f), SpritedPrefab("building2", 8.0f, 6.0f) };
		Make("Fog", 0.0f, 0.0f, null, typeof(FogSpawn)).GetComponent<FogSpawn>().m_buildings = new[] { SpritedPrefab("fog", 20.0f, 10.0f) };

		BananaSpawner bananas = Make("BananaSpawner", 0.0f, 0.0f, null, typeof(BananaSpawner)).GetComponent<BananaSpawner>();
		bananas.m_banana = SpritedPrefab("Banana", 0.6f, 0.6f, typeof(Banana), typeof(AudioSource), typeof(Collider2D));
		GameObject monkey = SpritedPrefab("Monkey", 1.5f, 1.5f, typeof(Monkey), typeof(AudioSource));
		monkey.GetComponent<Monkey>().m_banana = bananas.m_banana;
		// The hand sits at -0.6, 0.5 from the monkey, and its banana is 0.3, 0.3 further out, at
		// -0.3, 0.8.
		Sprited("banana", 0.3f, 0.3f, Sprited("hand", -0.6f, 0.5f, monkey, 0.5f, 0.5f), 0.6f, 0.6f);
		Sprited("foot1", -0.3f, -0.8f, monkey, 0.4f, 0.4f);
		Sprited("foot2", 0.3f, -0.8f, monkey, 0.4f, 0.4f);
		Sprited("tail", 0.8f, -0.3f, monkey, 0.6f, 0.2f);
		// This field holds the prefab, not a scene object.
		bananas.m_boss = monkey;

		GameObject music = Make("Music", 0.0f, 0.0f, null, typeof(AudioSource), typeof(RaiseVolumeToFull));
		music.audio.volume = 0.0f;
	}

	// Every body part is scaled and tinted by PlayerMovement through its ApplyCondition.
	static GameObject BodyPart(string name, float x, float y, GameObject character)
	{
		GameObject part = Sprited(name, x, y, character, 0.5f, 0.5f, typeof(ApplyCondition));
		part.GetComponent<ApplyCondition>().scaleWhenFat = new Vector2(2.0f, 2.0f);
		return part;
	}

	static GameObject Effect(string name, float seconds, params Type[] more)
	{
		// The requested components come first, then DieAfterTime, AudioSource, ParticleSystem and
		// a bare Renderer. No sprite is made, so the host prints no sprite name for an effect.
		GameObject effect = Prefab(name, more.Concat(new[] { typeof(DieAfterTime), typeof(AudioSource), typeof(ParticleSystem), typeof(Renderer) }).ToArray());
		effect.GetComponent<DieAfterTime>().timeUntilDeath = seconds;
		return effect;
	}

	static GameObject SoundEffect(string name, float seconds, params string[] clips)
	{
		GameObject effect = Effect(name, seconds, typeof(PlayRandomSound));
		effect.GetComponent<PlayRandomSound>().m_damageTakenSounds = Clips(clips);
		return effect;
	}

	static GameObject Bullet()
	{
		// The Rigidbody2D lets Engine move the bullet by its velocity each frame.
		PlayerBullet bullet = SpritedPrefab("Bullet", 0.3f, 0.3f, typeof(PlayerBullet), typeof(Rigidbody2D), typeof(Collider2D)).GetComponent<PlayerBullet>();
		bullet.m_launchEffect = SoundEffect("LaunchEffect", 0.5f, "shot");
		bullet.m_hitExplosion = SoundEffect("HitExplosion", 0.5f, "hit");
		return bullet.gameObject;
	}

	// The collider sits on the first child; PlayerBullet and PlayerMovement look at its parent.
	static GameObject EnemyPrefab(string name, Enemy.EnemyType type, int health, params string[] parts)
	{
		GameObject g = Prefab(name, typeof(Enemy));
		g.tag = "Enemy";
		Sprited(parts[0], 0.0f, 0.0f, g, 1.2f, 1.2f, typeof(Collider2D));
		foreach (string part in parts.Skip(1))
			Sprited(part, 0.0f, 0.5f, g, 0.4f, 0.4f);
		Enemy enemy = g.GetComponent<Enemy>();
		enemy.m_enemyType = type;
		enemy.m_health = health;
		enemy.m_maxCooldown = 1.0f;
		// Each enemy type gets its own ammo prefab, named after it and tagged EnemyAmmo, with no
		// Rigidbody2D.
		enemy.m_ammo = SpritedPrefab(name + "Ammo", 0.3f, 0.3f, typeof(EnemyBullet), typeof(Collider2D));
		enemy.m_ammo.tag = "EnemyAmmo";
		enemy.m_destroyExplosion = SoundEffect(name + "Explosion", 1.0f, "explosion1", "explosion2");
		// Each call makes a separate HotDogEffect prefab, so the three enemies hold three prefabs
		// with the same name.
		enemy.m_hotDogEffect = Effect("HotDogEffect", 2.0f);
		return g;
	}
}
