/*
 * Checks GameManager's target-score and level-time rules directly on a component added to a bare
 * GameObject, choosing the level through the saved playerlevel before each call.
 */
using UnityEngine;
using Xunit;

/// <summary>The level rules that every level rests on, through GameManager on a GameObject.</summary>
public class LevelRules : Session
{
	readonly GameManager game;

	public LevelRules()
	{
		game = new GameObject("Managers").AddComponent<GameManager>();
	}

	[Theory]
	[InlineData(3, 160)]
	[InlineData(12, 280)]
	[InlineData(21, 310)]
	[InlineData(10, 0)]
	public void TargetIsTheScoreCarriedInPlusTheBandsAmountAndZeroOnBonusLevels(int level, int target)
	{
		PlayerPrefs.SetInt("playerlevel", level);

		// With 100 carried in, level 3 expects 160 and level 10 expects 0. The result is also kept
		// in targetScore.
		Assert.Equal(target, game.GetCurrentLevelTargetScore(100));
		Assert.Equal(target, game.targetScore);
	}

	[Theory]
	[InlineData(7, 61)]
	[InlineData(12, 57)]
	[InlineData(21, 34)]
	public void LevelTimeIsTheBandsBasePlusOneSecondEveryFifthLevel(int level, int seconds)
	{
		PlayerPrefs.SetInt("playerlevel", level);

		Assert.Equal(seconds, game.GetCurrentLevelTime());
	}
}
