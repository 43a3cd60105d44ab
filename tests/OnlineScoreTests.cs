/*
 * Checks the online score table and the name dialog against a local ScoreServer. Each test calls
 * Serve first, so Levels.server already points at the server when a level starts. A test then
 * either reads the table's text columns on Title, or dies in Infinite and looks at what the server
 * stored.
 */
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

public class OnlineScoreTests
{
	// A score server on a free loopback port, with GameManager pointed at it.
	static ScoreServer Serve()
	{
		// Binding to port 0 makes the system pick a free port. The probe is stopped right away so
		// ScoreServer can bind that same number.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Levels.server = "http://localhost:" + port;
		return new ScoreServer(port);
	}

	/// <summary>
	/// Returns the text of each TextMesh child of the named object, in child order, so there is one
	/// string per row on screen.
	/// </summary>
	static string[] Column(string name)
	{
		Transform column = GameObject.Find(name).transform;
		return Enumerable.Range(0, column.childCount).Select(i => column.GetChild(i).GetComponent<TextMesh>().text).ToArray();
	}

	/// <summary>
	/// Spawns a hamburger at the origin and runs 1.1 seconds. The Submit button it then asserts
	/// belongs to the name dialog, so the player has died by this point.
	/// </summary>
	static PlayerMovement DieAndWaitForTheDialog()
	{
		PlayerMovement player = Game.Infinite();
		Game.Spawn<Enemy>(Game.EnemyPrefab(Enemy.EnemyType.EnemyHamburger), 0, 0);
		Game.Run(1.1f);
		Assert.Contains(Engine.controls, c => c.StartsWith("Button \"Submit\""));
		return player;
	}

	[Fact]
	public void TitleListsTheServersTableAndTheArrowsScrollFifteenAtATimeNeverPastAnEnd()
	{
		ScoreServer server = Serve();
		// Twenty entries scored 10 to 200 make one full page of fifteen and a second page of five.
		for (int i = 1; i <= 20; i++)
			server.entries.Add(("player" + i, i * 10));
		Game.Title();
		// The table is checked after a second frame, by which point the loading text is empty.
		Engine.Frame();
		Assert.Equal("", Game.Get<TextMesh>("LoadingText").text);
		Assert.Equal(Enumerable.Range(1, 15).Select(r => r.ToString()), Column("Ranks"));
		// Rows run from the highest score down, so player20 with 200 comes first.
		Assert.Equal("player20", Column("Names")[0]);
		Assert.Equal("200", Column("Scores")[0]);

		// Clicking at world (7, -3.5) shows ranks 16 to 20. A second click leaves those ranks
		// unchanged because there is no later page.
		Game.MouseAt(7, -3.5f);
		Game.Click();
		Assert.Equal(new[] { "16", "17", "18", "19", "20" }, Column("Ranks"));
		Assert.Equal("player1", Column("Names")[4]);
		Game.Click();
		Assert.Equal(new[] { "16", "17", "18", "19", "20" }, Column("Ranks"));

		// Clicking at (7, 3.5) scrolls back to the first fifteen ranks.
		Game.MouseAt(7, 3.5f);
		Game.Click();
		Assert.Equal(Enumerable.Range(1, 15).Select(r => r.ToString()), Column("Ranks"));
	}

	[Fact]
	public void AfterDeathANamedScoreIsSentAndTheGameGoesToTitleButAnEmptyNameIsRefused()
	{
		ScoreServer server = Serve();
		PlayerMovement player = DieAndWaitForTheDialog();
		// Return with an empty name field sends nothing, and the dialog stays open.
		Input.PressKey("return");
		Engine.Frame();
		Engine.Frame();
		Assert.Empty(server.entries);
		Assert.Contains(Engine.controls, c => c.StartsWith("Button \"Submit\""));

		// Once a name is typed, exactly one score is stored, with the player's score truncated to
		// int, and Title loads.
		Input.Type("Ann");
		Engine.Frame();
		Input.PressKey("return");
		Engine.Frame();
		Engine.Frame();
		Assert.Equal(("Ann", (int)player.m_score), Assert.Single(server.entries));
		Assert.Equal("Title", Application.loadedLevelName);
	}

	[Fact]
	public void CancelGoesToTitleUnsentAndAScoreWithAWrongHashIsRefused()
	{
		ScoreServer server = Serve();
		DieAndWaitForTheDialog();
		GameManager manager = Game.Get<GameManager>("HighScore");
		// By Game.MouseAt's mapping, screen pixel (680, 330) is world ((680-640)/72,
		// (330-360)/72), about (0.56, -0.42).
		Input.mousePosition = new Vector3(680, 330, 0);
		Game.Click();
		Assert.Equal("Title", Application.loadedLevelName);
		Assert.Empty(server.entries);

		// This hash is made with a key other than the game's. The server answers 403 and stores
		// nothing.
		WWW refused = new WWW(manager.sendScoreUrl + "name=Ann&score=999&hash=" + manager.Md5Sum("Ann" + 999 + "another key"));
		Assert.StartsWith("403", refused.error);
		Assert.Empty(server.entries);
	}
}
