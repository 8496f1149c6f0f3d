using System.Collections.Generic;
using GameToolkit.Localization;
using UnityEngine;
using static Kit;

/// <summary>
/// The two scenes as the scene files would hold them: scene 0 the loading screen, scene 1 the
/// game with every object, serialized value and wired button the scripts read.
/// </summary>
public static partial class Scenes
{
	public const int Eras = 20;

	public static void Loading()
	{
		GameObject root = Obj("UI Root", (Transform)null);
		StartGame sg = Add<StartGame>("Loading", root);
		sg.txt = Label("LoadingLabel", sg.gameObject, "0%");
		sg.sprite = Sprite("LoadingBar", sg.gameObject);
	}

	// Scene 1's pieces that several parts of it wire.
	static GameObject root, hud, menu;
	static GameController gc;
	static UIController ui;
	static EraManager era;
	static GoldRain goldRain;
	static RewardedVideoController rvc;
	static Dictionary<int, Upgrade> cards;
	static SettingsManager settingsManager;
	static DoubleMoney doubleMoney;

	public static void Game()
	{
		RegisterAssets();
		root = Obj("UI Root", (Transform)null);
		// NGUI's root turns pixels into world units.
		root.transform.localScale = new Vector3(2f / 1280, 2f / 1280, 2f / 1280);
		hud = Obj("Hud", root);
		menu = Obj("Menu", root);
		settingsManager = Add<SettingsManager>("Settings", root);
		AudioSource music = Add<AudioSource>("Sounds", root);
		SoundPlayer sp = music.gameObject.AddComponent<SoundPlayer>();
		sp.oneShotSoundsSource = sp.loopSoundSource = music;
		sp.sources = new[] { music };
		Add<Pet.Analytics>("Analytics", root);
		Add<Pet.LocalizationManager>("Localization", root);
		Add<AdMob>("AdMob", root);
		gc = Add<GameController>("GameController", root);
		ui = Add<UIController>("UIController", root);
		ui.menuPanel = menu.transform;
		BuildTabs();
		BuildUpgrades();
		BuildRace();
		BuildEras();
		BuildBoosts();
		BuildRewards();
		BuildShop();
		BuildCollection();
		BuildScreen();
	}

	/// <summary>
	/// What Resources serves: the eras' cars, infos and scenery, and the sounds.
	/// </summary>
	static void RegisterAssets()
	{
		for (int n = 1; n <= Eras; n++) {
			EraInfo info = Add<EraInfo>("Era" + n, (GameObject)null);
			info.hero = Car("W" + n + "Hero", "Player/W" + n + "Hero", true);
			info.enemy1 = Car("W" + n + "Enemy1", "Enemy/W" + n + "Enemy1");
			info.enemy2 = Car("W" + n + "Enemy2", "Enemy/W" + n + "Enemy2");
			info.mini = Car("W" + n + "miniBoss", "Enemy/W" + n + "miniBoss");
			info.boss = Car("W" + n + "Boss", "Enemy/W" + n + "Boss");
			info.location = Atlas("Location" + n);
			Resources.Register("EraInfo/Era" + n, Engine.MakePrefab(info.gameObject));
			for (int b = 1; b <= 3; b++) {
				string name = "Location" + n + "_Background" + b;
				Resources.Register("LocationsOriginal/Location" + n + "/" + name, new Texture(name));
			}
		}
		string[] sounds = { "Tap", "Upgrade", "Click", "Bonus", "DropCoin", "Prize", "NewEra", "Roulette", "Tab", "Professor", "Enemy", "Success", "Deny" };
		foreach (string s in sounds) Resources.Register("Sounds/" + s, new AudioClip(s, 0.5f));
	}

	/// <summary>
	/// A car model: its jump tween, an animator and, for heroes, two wheels that jump too.
	/// </summary>
	static GameObject Car(string name, string path = null, bool wheels = false, GameObject parent = null)
	{
		GameObject car = Sprite(name, parent).gameObject;
		TweenPosition jump = car.AddComponent<TweenPosition>();
		jump.to = new Vector3(0, 30, 0);
		jump.duration = 0.15f;
		jump.enabled = false;
		car.AddComponent<Animator>();
		if (wheels) {
			Wheels w = car.AddComponent<Wheels>();
			w.wheel1 = new[] { Obj(name + "Wheel1", car) };
			w.wheel2 = new[] { Obj(name + "Wheel2", car) };
			w.wheels = new[] { w.wheel1[0].AddComponent<TweenPosition>(), w.wheel2[0].AddComponent<TweenPosition>() };
			foreach (TweenPosition t in w.wheels) { t.duration = 0.15f; t.enabled = false; }
		}
		if (parent == null) Engine.MakePrefab(car);
		if (path != null) Resources.Register(path, car);
		return car;
	}

	static GameObject Atlas(string name)
	{
		GameObject a = Obj(name, (GameObject)null);
		a.AddComponent<UIAtlas>();
		return Engine.MakePrefab(a);
	}

	/// <summary>
	/// A popup that a button opens (pausing the game if asked) and its close button shuts.
	/// </summary>
	static GameObject Popup(string name, GameObject opener, bool toPause = false, UIController.Type type = UIController.Type.Default)
	{
		GameObject popup = Obj(name, menu);
		if (opener != null) {
			OpenPopup op = opener.AddComponent<OpenPopup>();
			op.popup = popup;
			op.toPause = toPause;
			op.type = type;
		}
		Closer(name + "Close", popup, popup, false, toPause, type);
		popup.SetActive(false);
		return popup;
	}

	static ClosePopup Closer(string name, GameObject parent, GameObject popup, bool toDestroy, bool toUnpause = false, UIController.Type type = UIController.Type.Default)
	{
		ClosePopup c = Button(name, parent).gameObject.AddComponent<ClosePopup>();
		c.popup = popup;
		c.toDestroy = toDestroy;
		c.toUnpause = toUnpause;
		c.type = type;
		return c;
	}

	/// <summary>
	/// A confirmation window kept as a prefab; Yes calls yes, No closes it.
	/// </summary>
	static GameObject Confirmation<T>(string name, string en, string ru, System.Func<T, EventDelegate.Callback> yes) where T : MonoBehaviour
	{
		GameObject conf = Obj(name, (GameObject)null);
		T c = conf.AddComponent<T>();
		Caption(name + "Text", conf, en, ru);
		Button(name + "Yes", conf, yes(c));
		Closer(name + "No", conf, conf, true);
		return Engine.MakePrefab(conf);
	}
}

