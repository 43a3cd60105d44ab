using System;
using UnityEngine;
using Xunit;

// The engine stand-in's scene is global: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the real levels through the example's builders, as the program does, and drives them as a player.
static class Game
{
	public static void Title()
	{
		Levels.Start();
		Engine.Frame();
	}

	// Loads Infinite from Title, as the Play button does; the spawners are switched off unless asked for.
	public static PlayerMovement Infinite(bool spawning = false)
	{
		Title();
		Application.LoadLevel("Infinite");
		Engine.Frame();
		Get<EnemySpawning>("DynamicSettings").enabled = spawning;
		Get<BananaSpawner>("BananaSpawner").enabled = spawning;
		Engine.Frame();
		return Get<PlayerMovement>("Character");
	}

	public static void Run(float seconds)
	{
		for (int i = 0; i < Math.Round(seconds / Time.deltaTime); i++)
			Engine.Frame();
	}

	// Moves the mouse to a point of the world, in screen pixels.
	public static void MouseAt(float x, float y) => Input.mousePosition = new Vector3(640 + x * 72, 360 + y * 72, 0);

	public static void Click()
	{
		Input.SetButton(true);
		Engine.Frame();
		Input.SetButton(false);
		Engine.Frame();
	}

	public static T Get<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

	public static T Spawn<T>(GameObject prefab, float x, float y) where T : Component =>
		((GameObject)UnityEngine.Object.Instantiate(prefab, new Vector3(x, y, 0), Quaternion.identity)).GetComponent<T>();

	public static GameObject EnemyPrefab(Enemy.EnemyType type) => Get<EnemySpawning>("DynamicSettings").m_enemies[(int)type];
}
