/*
 * Builds the game's scenes in code, as the engine would load them from its scene files: the
 * objects, their components and the inspector values that the scripts read (shared/scenes.md).
 * Art and sound are blank placeholders, a Sprite or an AudioClip with a name and nothing else.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes {

	// What a click on an object does: a stage's OnMouseDown, or a button's onClick. Each scene fills
	// it anew, so that the objects of the scenes before it are not kept.
	public static Dictionary<GameObject, Action> clicks = new Dictionary<GameObject, Action>();

	/// <summary>
	/// The title scene holds a music object, two lights and a Start button that loads the map. The
	/// first test expects Lights to be gone after that load but the music object to be the very
	/// same one.
	/// </summary>
	public static void Title() {
		clicks.Clear();
		GameObject music = Obj("AudioSource");
		music.AddComponent<AudioSource>().clip = Sound("theme");
		music.AddComponent<PersistMusic>();
		LevelsManager lights = Obj("Lights").AddComponent<LevelsManager>();
		// The first test waits 0.5 s twice and expects the two lights' alpha values to have
		// swapped after each wait.
		lights.targetTimer = 0.5f;
		lights.leftlight = Add<Image>("LeftLight", lights.gameObject);
		lights.rightlight = Add<Image>("RightLight", lights.gameObject);
		Button("Start", null, Data.MAPNAME);
	}

	public static void Map() {
		clicks.Clear();
		for (int i = 0; i < 10; i++) {
			// Ten stages in five columns and two rows, three units apart. For example, Stage7 gets
			// x = 7 % 5 * 3 = 6 and y = 7 / 5 * -3 = -3.
			StageOnMap stage = Obj("Stage" + i, null, i % 5 * 3, i / 5 * -3).AddComponent<StageOnMap>();
			stage.StageNum = i;
			stage.check = Add<SpriteRenderer>("Check", stage.gameObject);
			stage.check.sprite = Art("check");
			stage.good = Art("good");
			stage.wishText = Add<TextMesh>("Wish", stage.gameObject);
			// Map villagers and book slots are built with freeze true; only the ritual's villager
			// gets false.
			stage.villager = Villager(Add<SpriteRenderer>("Villager", stage.gameObject).gameObject, true);
			clicks[stage.gameObject] = stage.OnMouseDown;
		}
	}

	/// <summary>
	/// Objects are made in the order below, and Host.All returns their components in that same
	/// order. The tests rely on this for the dancers and the sliders.
	/// </summary>
	public static void Ritual() {
		clicks.Clear();
		GameManager gm = Obj("GameManager").AddComponent<GameManager>();
		GameObject music = Obj("Music");
		// Every track starts disabled, and the loop runs over whatever array the GameManager
		// already holds. After one second of the ritual, the tests expect exactly one track to be
		// enabled.
		for (int i = 0; i < gm.music.Length; i++) {
			gm.music[i] = Add<AudioSource>("Track" + (i + 1), music);
			gm.music[i].clip = Sound("track" + (i + 1));
			gm.music[i].enabled = false;
		}
		gm.wish3dText = Add<Text>("InitialWish");
		gm.initialWish = gm.wish3dText.gameObject;
		gm.DancingShaman = Add<SpriteRenderer>("Shaman", null, 0, 3).gameObject;
		gm.DancingShaman.AddComponent<GenericSpriteLoop>().myAnimSprites = Arts("shaman dance ", 4);
		gm.Good = Art("good ticket");
		gm.BadShaman = Art("bad shaman");
		gm.ShamanWin = Arts("shaman win ", 4);
		gm.ShamanLose = Arts("shaman lose ", 4);

		gm.villager = Villager(Add<SpriteRenderer>("Villager", null, 3, 0).gameObject, false);
		gm.villager.PufSound = gm.villager.gameObject.AddComponent<AudioSource>();
		gm.villager.VillagerSound = gm.villager.gameObject.AddComponent<AudioSource>();
		gm.villager.villagersCries = Sounds("cry ", 10);
		gm.villager.fartFrames = Arts("fart ", 8);
		gm.villager.magicFart = Add<SpriteRenderer>("MagicFart", gm.villager.gameObject);
		gm.villager.magicFart.gameObject.SetActive(false);

		gm.totem = Totem(gm);
		gm.charPrefab = DancerPrefab();
		// Index 0 is the centre. At the start, the tests expect dancer i to stand at place i + 1.
		gm.invocatorsPlaces = new GameObject[] { Obj("Centre"), Obj("Place1", null, -4, -2), Obj("Place2", null, 0, -4), Obj("Place3", null, 4, -2) };

		gm.EndingPlane = Obj("Ending");
		gm.Shaman = Add<Image>("Shaman", gm.EndingPlane);
		gm.Shaman.sprite = Art("happy shaman");
		gm.Ticket = Add<Image>("Ticket", gm.EndingPlane);
		gm.Ticket.sprite = Art("ticket");
		gm.finalVillager = Add<Image>("FinalVillager", gm.EndingPlane);
		gm.WishFinal = Add<Text>("WishFinal", gm.EndingPlane);
		gm.SpellLearned = Add<Text>("SpellLearned", gm.EndingPlane);
		gm.ClientSatisfaction = Add<Text>("ClientSatisfaction", gm.EndingPlane);
		// Continue sits under the ending panel, so GameObject.Find reaches it only while that
		// panel is active.
		Button("Continue", gm.EndingPlane, Data.MAPNAME);

		GameObject book = gm.SpellBook = Obj("SpellBook");
		for (int i = 0; i < 10; i++) {
			GameObject slot = Obj("Slot" + i, book);
			slot.AddComponent<Image>();
			Villager(slot, true);
			slot.AddComponent<SetMeAsTransf>().Index = i;
		}
		// Closing sets the whole book inactive, so its slots and CloseBook itself drop out of Find
		// and Host.All, both of which need activeInHierarchy.
		clicks[Obj("CloseBook", book)] = () => book.SetActive(false);
	}

	/// <summary>
	/// Index i serves act i + 1: an anchor, a head that is both disabled and inactive, and an
	/// inactive magic object. The nine sliders are prefabs outside the scene, so only their copies
	/// appear, named like GreenBot(Clone).
	/// </summary>
	static TotemManager Totem(GameManager gm) {
		TotemManager totem = Obj("Totem", null, 0, 1).AddComponent<TotemManager>();
		totem.gm = gm;
		totem.totemSoundEmitter = totem.gameObject.AddComponent<AudioSource>();
		totem.wolfSound = Sounds("wolf ", 2);
		totem.hawkSound = Sounds("hawk ", 2);
		totem.bearSound = Sounds("bear ", 2);
		for (int i = 0; i < 3; i++) {
			totem.Acts[i] = Obj("Act" + (i + 1), totem.gameObject);
			totem.totemHeads[i] = Add<Image>("Head" + (i + 1), totem.gameObject);
			totem.totemHeads[i].enabled = false;
			totem.totemHeads[i].gameObject.SetActive(false);
			totem.totemHeadsMagic[i] = Obj("Magic" + (i + 1), totem.gameObject);
			totem.totemHeadsMagic[i].SetActive(false);
		}
		totem.HawkTot = Art("hawk head");
		totem.BearTot = Art("bear head");
		totem.WolfTot = Art("wolf head");
		totem.sliderRedPrefBot = Slider("RedBot");
		totem.sliderRedPrefMid = Slider("RedMid");
		totem.sliderRedPrefTop = Slider("RedTop");
		totem.sliderGreenPrefBot = Slider("GreenBot");
		totem.sliderGreenPrefMid = Slider("GreenMid");
		totem.sliderGreenPrefTop = Slider("GreenTop");
		totem.sliderBluePrefBot = Slider("BlueBot");
		totem.sliderBluePrefMid = Slider("BlueMid");
		totem.sliderBluePrefTop = Slider("BlueTop");
		return totem;
	}

	/// <summary>
	/// The dancer is a prefab outside the scene. Host.Copy clones it together with its Key1, Key2,
	/// Stamina and Char children and points each copy's fields at its own children. Sprites are not
	/// parts of the prefab, so every copy shares them.
	/// </summary>
	static GameObject DancerPrefab() {
		GameObject prefab = Host.Prefab("Dancer");
		Dancer dancer = prefab.AddComponent<Dancer>();
		dancer.mySprite = prefab.AddComponent<SpriteRenderer>();
		dancer.isListeningKeys = true;
		dancer.redColor = new Color(1, 0, 0);
		dancer.greenColor = new Color(0, 1, 0);
		dancer.blueColor = new Color(0, 0, 1);
		dancer.bearIdle = Arts("bear idle ", 3);
		dancer.hawkIdle = Arts("hawk idle ", 3);
		dancer.wolfIdle = Arts("wolf idle ", 3);
		dancer.bearDance = Arts("bear dance ", 3);
		dancer.hawkDance = Arts("hawk dance ", 3);
		dancer.wolfDance = Arts("wolf dance ", 3);
		dancer.bearWin = Art("bear win");
		dancer.hawkWin = Art("hawk win");
		dancer.wolfWin = Art("wolf win");
		dancer.bearLose = Art("bear lose");
		dancer.hawkLose = Art("hawk lose");
		dancer.wolfLose = Art("wolf lose");
		dancer.keysText = new Text[] { Add<Text>("Key1", prefab), Add<Text>("Key2", prefab) };
		dancer.staminaBar = Add<SpriteRenderer>("Stamina", prefab).gameObject;
		dancer.staminaBar.GetComponent<SpriteRenderer>().sprite = Art("stamina");
		dancer.charSprite = Obj("Char", prefab);
		return prefab;
	}

	// A villager on g, which already draws on a SpriteRenderer or an Image; forms in TRANSFS order.
	static Villager Villager(GameObject g, bool freeze) {
		Villager villager = g.AddComponent<Villager>();
		villager.freeze = freeze;
		villager.myAnimMale = Arts("male idle ", 2);
		villager.myAnimFemale = Arts("female idle ", 2);
		// The enum's first name is skipped, so entry k of each array holds the enum's name k + 1.
		// Each sprite is "male " or "female " plus that name, which the tests compare against
		// Data.TGoals.
		string[] forms = Enum.GetNames(typeof(Data.TRANSFS)).Skip(1).ToArray();
		villager.transformImagesMale = forms.Select(form => Art("male " + form)).ToArray();
		villager.transformImagesFemale = forms.Select(form => Art("female " + form)).ToArray();
		return villager;
	}

	static void Button(string name, GameObject parent, string nextScene) {
		GenericButton button = Add<GenericButton>(name, parent);
		button.nextScene = nextScene;
		clicks[button.gameObject] = button.LoadScene;
	}

	static GameObject Slider(string name) {
		GameObject prefab = Host.Prefab(name);
		prefab.AddComponent<Slider>();
		return prefab;
	}

	/// <summary>
	/// The position is stored as given and never made relative to the parent. An object with no
	/// parent stays a root, which is where Host.Show starts listing.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0) {
		GameObject g = new GameObject(name);
		g.transform.position = new Vector3(x, y, 0);
		g.transform.SetParent(parent?.transform, false);
		return g;
	}

	static T Add<T>(string name, GameObject parent = null, float x = 0, float y = 0) where T : Component {
		return Obj(name, parent, x, y).AddComponent<T>();
	}

	static Sprite Art(string name) => new Sprite { name = name };

	/// <summary>
	/// Names are numbered from 0: Arts("fart ", 8) gives "fart 0" through "fart 7", and Sounds
	/// numbers clips the same way.
	/// </summary>
	static Sprite[] Arts(string name, int count) => Enumerable.Range(0, count).Select(i => Art(name + i)).ToArray();

	static AudioClip Sound(string name) => new AudioClip { name = name };

	static AudioClip[] Sounds(string name, int count) => Enumerable.Range(0, count).Select(i => Sound(name + i)).ToArray();
}
