// One test a job of the game, each played through the example's commands.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Data.DancerType;

public class JobTests {

	[Fact]
	public void NewGameDealsTheGoalsAlternatesTheLightsAndStartLoadsTheMap() {
		// A new game has Data set up. Clicking Start loads the map at the end of that same frame,
		// and the "wait 0.1" then lets the new scene's Start and Update calls run.
		Play.NewGame();
		Assert.True(Data.initiated);
		GameObject music = GameObject.Find("AudioSource");
		LevelsManager lights = Play.Get<LevelsManager>("Lights");
		Play.Do("wait 0.5");
		float left = lights.leftlight.color.a;
		Assert.Equal(1 - left, lights.rightlight.color.a);
		Play.Do("wait 0.5");
		Assert.Equal(1 - left, lights.leftlight.color.a);
		Play.Do("click Start", "wait 0.1");
		Assert.NotNull(GameObject.Find("Stage0"));
		Assert.Null(GameObject.Find("Lights"));
		Assert.Same(music, GameObject.Find("AudioSource"));
	}

	[Fact]
	public void MapShowsEachStagesWishVillagerAndCheckAndAClickStartsItsRitual() {
		Play.NewGame();
		Play.Do("click Start", "wait 0.1");
		// On the first visit only Stage0 is expected to be active; further down, all ten are
		// active once firstMap is set.
		Assert.Null(GameObject.Find("Stage1"));
		StageOnMap first = Play.Get<StageOnMap>("Stage0");
		Assert.Equal(Data.TGoalInitWishes[0], first.wishText.text);
		Assert.Equal((Data.AllTransformations[0].male ? "male" : "female") + " idle 0", first.villager.GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal("check", first.check.sprite.name);

		// After a won ritual at stage 3, with the music off as the ritual leaves it.
		Data.firstMap = true;
		Data.TCurrent[3] = Data.TGoals[3];
		Play.Get<PersistMusic>("AudioSource").SetEnabled(false);
		// LoadScene only marks the scene to load; the first frame of the wait then builds it at
		// that frame's end.
		SceneManager.LoadScene(Data.MAPNAME);
		Play.Do("wait 0.1");
		Assert.Equal(10, Host.All<StageOnMap>().Length);
		StageOnMap won = Play.Get<StageOnMap>("Stage3");
		// A stage whose current form equals its goal shows the villager in that form and the
		// "good" check. The map is also expected to turn the disabled music back on.
		Assert.Equal((Data.AllTransformations[3].male ? "male " : "female ") + Data.TGoals[3], won.villager.GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal("good", won.check.sprite.name);
		Assert.True(Play.Get<AudioSource>("AudioSource").enabled);

		Play.Do("click Stage3", "wait 0.1");
		// Clicking a stage copies its goal, wish, client sex and index into Data before the ritual
		// loads.
		Assert.Equal(Data.TGoals[3], Data.currentTransfGoal);
		Assert.Equal(Data.TGoalInitWishes[3], Data.currentWish);
		Assert.Equal(Data.AllTransformations[3].male, Data.currentMaleClient);
		Assert.Equal(3, Data.currentStageIndex);
		Assert.NotNull(GameObject.Find("GameManager"));
	}

	[Fact]
	public void RitualStartsSilentAndStillWithThreeDancersTheWishAndTheBook() {
		Play.NewGame();
		Play.Do("click Start", "wait 0.1");
		Data.AllTransformations[4].known = true;
		Play.Do("click Stage0", "wait 1");
		GameManager gm = Play.Get<GameManager>("GameManager");
		Assert.False(Play.Get<AudioSource>("AudioSource").enabled);
		Assert.Single(gm.music, track => track.enabled);
		Assert.Equal(Data.currentWish.Replace('\n', ' '), gm.wish3dText.text);
		// Marking form 4 as known is expected to make Slot4 show in the book alongside Slot0.
		Assert.Equal(new[] { "Slot0", "Slot4" }, Host.All<SetMeAsTransf>().Select(slot => slot.gameObject.name));
		Data.DanceTypeXTransform recipe = Data.AllTransformations[4];
		Assert.Equal((recipe.male ? "male " : "female ") + recipe.transformation, Play.Get<Image>("Slot4").sprite.name);

		Dancer[] dancers = Host.All<Dancer>();
		Assert.Equal(new[] { Bear, Hawk, Wolf }, dancers.Select(d => d.myType));
		Assert.Equal(6, dancers.SelectMany(d => d.listeningKeys).Distinct().Count());
		for (int i = 0; i < 3; i++) {
			Assert.Equal(gm.invocatorsPlaces[i + 1].transform.position, dancers[i].transform.position);
			// With the book still open after one second, each dancer's stamina reads 0.87 to two
			// decimals and the totem's timer still reads 0.
			Assert.Equal(0.87f, Play.Stamina(dancers[i]), 2);
		}
		Assert.Equal(0, Play.Get<TotemManager>("Totem").timer);

		Play.Do("click CloseBook", "wait 0.5");
		// Half a second after the book closes, exactly one dancer is expected to stand at the
		// centre.
		Assert.Single(dancers, d => d.transform.position.Equals(gm.invocatorsPlaces[0].transform.position));
	}

	[Fact]
	public void StrikingKeysInTurnHypesADancerWhileTheHeartbeatDrainsAndKeysAreDealtAnew() {
		GameManager gm = Play.Ritual();
		Play.Do("click CloseBook", "wait 0.5");
		Vector3 centre = gm.invocatorsPlaces[0].transform.position;
		Dancer[] dancers = Host.All<Dancer>();
		char[] keys = dancers.SelectMany(d => d.listeningKeys).ToArray();
		Dancer hyped = dancers.Single(d => d.transform.position.Equals(centre));
		Dancer striker = dancers.First(d => d != hyped);
		Dancer idle = dancers.Single(d => d != hyped && d != striker);
		// Ten strikes from a dancer who is not at the centre take that place: the striker dances
		// there, and the former dancer returns to its defPos.
		for (int i = 0; i < 10; i++) {
			Play.Strike(striker);
		}
		Play.Do("wait 0.5");
		Assert.StartsWith(striker.myType.ToString().ToLower() + " dance", striker.mySprite.sprite.name);
		Assert.Equal(centre, striker.transform.position);
		Assert.Equal(hyped.defPos, hyped.transform.position);

		float stamina = Play.Stamina(idle);
		Play.Do("wait 1");
		// The dancer left alone loses 0.03 stamina over one second, and six seconds later the keys
		// have been dealt anew.
		Assert.Equal(stamina - 0.03f, Play.Stamina(idle), 2);
		Play.Do("wait 6");
		Assert.NotEqual(keys, dancers.SelectMany(d => d.listeningKeys));
	}

	[Fact]
	public void EachActsHeadIsTheTypeHypedAndItsSliderRunsInThatColour() {
		Play.Ritual();
		Play.Do("click CloseBook");
		TotemManager totem = Play.Get<TotemManager>("Totem");
		// The slider's colour follows the dancer type (Hawk green, Bear red, Wolf blue), and Bot,
		// Mid and Top follow the act. Since Host.All lists objects in the order they were made,
		// Last is the newest slider copy.
		var acts = new[] { (Hawk, "GreenBot", "hawk head"), (Bear, "RedMid", "bear head"), (Wolf, "BlueTop", "wolf head") };
		for (int act = 0; act < 3; act++) {
			Play.Dance(acts[act].Item1, 29.4f);
			Slider slider = Host.All<Slider>().Last();
			Assert.Equal(acts[act].Item2 + "(Clone)", slider.gameObject.name);
			Assert.True(slider.value > 0.9f);
			Play.Do("wait 1");
			Assert.True(totem.totemHeads[act].enabled);
			Assert.Equal(acts[act].Item3, totem.totemHeads[act].sprite.name);
		}
	}

	[Fact]
	public void ThreeHeadsTransformTheVillagerAndTheEndingLeadsBackToTheMap() {
		GameManager gm = Play.Ritual();
		Play.Do("click CloseBook");
		// Stage 0's recipe is always three Wolf heads.
		Play.Dance(Wolf, 90);
		// Three Wolf heads teach the spell and satisfy the client. The ending panel is still
		// hidden at 1.5 s and shows the new form 3 s later.
		Play.Do("wait 1.5");
		string form = (Data.currentMaleClient ? "male " : "female ") + Data.TGoals[0];
		Assert.Equal("You have just learned a new ritual!", gm.SpellLearned.text);
		Assert.Equal("You have made your client happy!", gm.ClientSatisfaction.text);
		Assert.Equal(form, Play.Sprite("Villager"));
		Assert.Null(GameObject.Find("Ending"));
		Play.Do("wait 3");
		Assert.Equal(form, Play.Get<Image>("FinalVillager").sprite.name);

		// Continue leads back to the map, where stage 0 shows the new form and the good check, and
		// Stage9 is active as well.
		Play.Do("click Continue", "wait 0.1");
		StageOnMap stage = Play.Get<StageOnMap>("Stage0");
		Assert.Equal(form, stage.villager.GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal("good", stage.check.sprite.name);
		Assert.NotNull(GameObject.Find("Stage9"));
		Assert.True(Play.Get<AudioSource>("AudioSource").enabled);
	}

	[Fact]
	public void ADancerOutOfStaminaEndsTheRitualAndTheMaleClientStaysAsHeWas() {
		Play.NewGame();
		Play.Do("click Start", "wait 0.1");
		// The client is forced to be male. After 30 s with no keys struck, the ritual is expected
		// to have failed, and the villager keeps "male idle 0".
		Data.AllTransformations[0].male = true;
		Play.Do("click Stage0", "wait 0.1", "click CloseBook", "wait 1");
		GameManager gm = Play.Get<GameManager>("GameManager");
		Assert.StartsWith("male idle", Play.Sprite("Villager"));
		Play.Do("wait 30");
		Assert.Equal("You didn't complete the ritual", gm.SpellLearned.text);
		Play.Do("wait 4.5");
		Assert.Equal("male idle 0", Play.Sprite("Villager"));
		Assert.Equal("male idle 0", Play.Get<Image>("FinalVillager").sprite.name);
	}

	[Fact]
	public void EscapeQuits() {
		Play.Ritual();
		Assert.True(Game.Run("wait 0.1"));
		// Escape is pressed under the lowercase name that Input.GetKeyDown(KeyCode.Escape) looks
		// up, and Run returns false once Host.quit is set.
		Assert.False(Game.Run("press escape"));
	}
}
