/*
 * Drives the Title scene with the mouse and keys: the Play button's hover sprite and click, the
 * Quit button, and Escape. Escape leaves Infinite for Title and quits from Title. The HighScore
 * object created in Infinite is checked to be the same instance after the level change.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TitleTests
{
	[Fact]
	public void PlayButtonHoversPlaysTheHighScoreSoundAndLoadsInfinite()
	{
		Game.Title();
		// World (-5, 1) is on the Play button, so its sprite turns to Play_hover; at the origin
		// the sprite goes back to Play.
		Game.MouseAt(-5, 1);
		Engine.Frame();
		Assert.Equal("Play_hover", Game.Get<SpriteRenderer>("Play").sprite.name);
		Game.MouseAt(0, 0);
		Engine.Frame();
		Assert.Equal("Play", Game.Get<SpriteRenderer>("Play").sprite.name);

		Game.MouseAt(-5, 1);
		Game.Click();
		Assert.Contains("HighScore", Engine.sounds);
		Assert.Equal("Infinite", Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("Character"));
	}

	[Fact]
	public void QuitButtonQuits()
	{
		Game.Title();
		Game.MouseAt(-5, -1);
		Game.Click();
		Assert.True(Application.quit);
	}

	[Fact]
	public void EscapeInPlayGoesToTitleWhereTheLastingHighScoreKeepsTheBestAndEscapeQuits()
	{
		Game.Infinite();
		HighScore kept = Game.Get<HighScore>("HighScore");
		Game.Run(1);
		int best = kept.m_highScore;
		Assert.True(best > 0);

		Input.PressKey("escape");
		Engine.Frame();
		Engine.Frame();
		Assert.Equal("Title", Application.loadedLevelName);
		// Exactly one top-level HighScore exists after Title loads, and it is the same instance,
		// so the best score shows again once Play starts Infinite.
		Assert.Same(kept, Engine.roots.Single(g => g.name == "HighScore").GetComponent<HighScore>());
		Assert.False(Application.quit);

		Game.MouseAt(-5, 1);
		Game.Click();
		Engine.Frame();
		Assert.Equal(best.ToString(), Game.Get<TextMesh>("HighScoreText").text);

		// Escape quits only on Title; in Infinite it went to Title with quit still false.
		Application.LoadLevel("Title");
		Engine.Frame();
		Input.PressKey("escape");
		Engine.Frame();
		Assert.True(Application.quit);
	}
}
