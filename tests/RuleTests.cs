// The rules that the jobs rest on, grouped by the script that holds them.
using System.Linq;
using UnityEngine;
using Xunit;
using static Data.DancerType;

/// <summary>
/// Checks the game rules through the engine's static Data and the scene's scripts, driven by Play's
/// keyboard and clock commands. Some tests call Data and GameManager methods directly, while others
/// start a new game with Play.Ritual and let simulated seconds pass. Because Data is static, tests
/// set the state they read themselves, such as the stage index and goal, before acting.
/// </summary>
public class RuleTests {

	[Fact]
	public void InitDealsTenGoalsWithTheirRecipesAndWishesAndClearsTheResults() {
		// A result that isn't Normal is planted first, so the check below shows that Init clears
		// it.
		Data.TCurrent[3] = Data.TRANSFS.Frog;
		Data.Init();
		Assert.Equal(10, Data.TGoals.Distinct().Count());
		Assert.DoesNotContain(Data.TRANSFS.Normal, Data.TGoals);
		for (int i = 0; i < 10; i++) {
			Assert.Equal(Data.TGoals[i], Data.AllTransformations[i].transformation);
			// The initial wish must be one of the wishes listed for that goal.
			Assert.Contains(Data.TGoalInitWishes[i], Data.InitialWish[Data.TGoals[i]]);
		}
		Assert.All(Data.TCurrent, result => Assert.Equal(Data.TRANSFS.Normal, result));
	}

	[Fact]
	public void RecipeMatchesOnlyTheSameThreeCounts() {
		Data.DanceTypeXTransform recipe = new Data.DanceTypeXTransform(1, 0, 2, Data.TRANSFS.Frog, true);
		Assert.True(recipe.Check(1, 0, 2));
		Assert.False(recipe.Check(2, 0, 2));
		Assert.False(recipe.Check(1, 1, 2));
		// Each count is changed alone, so a match needs all three counts to be equal.
		Assert.False(recipe.Check(1, 0, 1));
	}

	[Fact]
	public void DancersKeysAreSixDifferentLettersAtEveryDeal() {
		Play.Ritual();
		Play.Do("click CloseBook");
		for (int deal = 0; deal < 6; deal++) {
			char[] keys = Host.All<Dancer>().SelectMany(d => d.listeningKeys).ToArray();
			Assert.Equal(6, keys.Distinct().Count());
			Assert.All(keys, key => Assert.True(char.IsAsciiLetterLower(key)));
			// The checks repeat after each 9.1 s wait.
			Play.Do("wait 9.1");
		}
	}

	[Fact]
	public void LastHeadFindsTheRecipeByCountsLearnsItOncePleasesOnlyOnTheGoalAndOutlastsGameOver() {
		GameManager gm = Play.Ritual();
		// As a click on Stage1 sets them; its recipe is one Bear and two Wolf heads.
		Data.currentTransfGoal = Data.TGoals[1];
		Data.currentStageIndex = 1;
		gm.setTotemHead(0, Wolf);
		gm.setTotemHead(1, Bear);
		Assert.Equal(Data.TRANSFS.Normal, Data.TCurrent[1]);
		// The first two heads leave the result at Normal; only the third head completes the
		// counts.
		gm.setTotemHead(2, Wolf);
		Assert.Equal(Data.TGoals[1], Data.TCurrent[1]);
		Assert.Equal("You have just learned a new ritual!", gm.SpellLearned.text);
		Assert.Equal("You have made your client happy!", gm.ClientSatisfaction.text);

		Data.currentTransfGoal = Data.TGoals[2];
		Data.currentStageIndex = 2;
		// The three heads still hold one Bear and two Wolf, so the stage-1 recipe matches again:
		// nothing new is learned, and it isn't the stage-2 goal.
		gm.setTotemHead(2, Wolf);
		Assert.Equal(Data.TGoals[1], Data.TCurrent[2]);
		Assert.Equal("You didn't learn anything new :(", gm.SpellLearned.text);
		Assert.Equal("Your client is not happy!", gm.ClientSatisfaction.text);

		gm.GameOver();
		Assert.Equal("You didn't learn anything new :(", gm.SpellLearned.text);
	}

	[Fact]
	public void OnlyAStrikeOfTheExpectedKeyInTimeAddsStaminaTimesTheMultiplier() {
		Play.Ritual();
		Play.Do("click CloseBook", "wait 0.1");
		Dancer dancer = Host.All<Dancer>()[0];
		// With no drain between strikes, stamina changes only by strike gains, which allows the
		// exact checks.
		dancer.deltaMinusHealth = 0;
		// Frames of 1/60 s run for the given seconds, then the key goes down in the next one.
		void Strike(int key, string wait) {
			Play.Do("wait " + wait, "press " + dancer.listeningKeys[key]);
		}
		float start = Play.Stamina(dancer);
		// Key 1 is out of turn, so nothing is added.
		Strike(1, "0.3");
		Assert.Equal(start, Play.Stamina(dancer));
		Strike(0, "0.3");
		Assert.Equal(start + 0.03f, Play.Stamina(dancer), 4);
		Strike(1, "0.3");
		// The second strike adds 0.033, which is 1.1 times 0.03.
		Assert.Equal(start + 0.063f, Play.Stamina(dancer), 4);
		Strike(0, "0.1");
		Strike(1, "1.2");
		// The strike at 0.1 s and the one at 1.2 s both add nothing.
		Assert.Equal(start + 0.063f, Play.Stamina(dancer), 4);
		// Past the window the multiplier of 1.21 shrank by 1% a frame.
		Strike(0, "0.3");
		Assert.InRange(Play.Stamina(dancer) - start - 0.063f, 0.031f, 0.035f);
	}

	[Fact]
	public void AnActsHeadIsTheTypeHypedLongestInItNotTheLast() {
		GameManager gm = Play.Ritual();
		Play.Do("click CloseBook");
		gm.setHypedDancer(Play.Dancer(Hawk));
		Play.Do("wait 20");
		gm.setHypedDancer(Play.Dancer(Bear));
		Play.Do("wait 10.5");
		// Hawk was hyped for 20 s and Bear, the last, for 10.5 s, so the head is Hawk.
		Assert.Equal("hawk head", Play.Get<TotemManager>("Totem").totemHeads[0].sprite.name);
	}
}
