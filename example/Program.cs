// The start: it does the engine's part, building each scene's objects and wiring them as the editor would,
// then reads typed commands that call the scripts' public members, as the game's buttons do.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public static class Program {

	public static void Main () {
		Start();
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null) {
			Command(line);
		}
	}

	public static void Start () {
		Engine.BuildScene = Build;
		SceneManager.LoadScene(0);
		Engine.Frame();
	}

	// "Type.member args" calls a member by name, reading fields on a dotted path and printing what comes back;
	// "wait S" lets S seconds pass. Every command is followed by one frame.
	public static void Command (string line) {
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		try {
			if (words[0] == "wait") {
				Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
			} else {
				Call(words[0].Split('.'), words.Skip(1).ToArray());
			}
		} catch (Exception e) {
			Console.WriteLine("error: " + (e.InnerException ?? e).Message);
		}
		Engine.Frame();
	}

	static void Call (string[] path, string[] args) {
		var type = typeof(Program).Assembly.GetTypes().FirstOrDefault(t => t.Name == path[0]) ?? throw new Exception("no " + path[0]);
		object value = typeof(Component).IsAssignableFrom(type) ? UnityEngine.Object.FindObjectOfType(type) : null;
		MemberInfo member = null;
		foreach (var name in path.Skip(1)) {
			member = type.GetMember(name).FirstOrDefault() ?? throw new Exception("no " + name);
			if (member is MethodInfo method) {
				value = method.Invoke(value, method.GetParameters().Select((p, i) => Parse(args[i], p.ParameterType)).ToArray());
			} else {
				value = member is FieldInfo field ? field.GetValue(value) : ((PropertyInfo)member).GetValue(value);
			}
			type = value?.GetType();
		}
		if (!(member is MethodInfo m && m.ReturnType == typeof(void))) {
			Console.WriteLine(Convert.ToString(value, CultureInfo.InvariantCulture) ?? "null");
		}
	}

	// A GameObject by its name, a Vector2 as x,y, null for none.
	static object Parse (string word, Type type) {
		if (type == typeof(GameObject)) return GameObject.Find(word);
		if (word == "null") return null;
		if (type == typeof(Vector2)) {
			var xy = word.Split(',').Select(n => float.Parse(n, CultureInfo.InvariantCulture)).ToArray();
			return new Vector2(xy[0], xy[1]);
		}
		return Convert.ChangeType(word, type, CultureInfo.InvariantCulture);
	}

	static GameObject Obj (string name, bool active = true) {
		return new GameObject(name) { isActive = active };
	}

	static SoundManager Sound () {
		var sound = Obj("SoundManager").AddComponent<SoundManager>();
		sound.click = Obj("click").AddComponent<AudioSource>();
		sound.music = Obj("music").AddComponent<AudioSource>();
		return sound;
	}

	// Each scene holds just the objects the scripts' fields name, wired as in the inspector; scene 2, the career
	// levels, is not in this code.
	static void Build (int level) {
		if (level == 0) {
			var menu = Obj("MainMenu");
			menu.AddComponent<Animator>().stateLength = 0.5f;
			var main = menu.AddComponent<MainMenuScipt>();
			main.sound = Sound();
			main.splash = Obj("splash", false);
			main.SettingDialoge = Obj("SettingDialoge", false);
			main.SettingDialoge.AddComponent<Animator>().stateLength = 0.3f;
			main.TAuto = Obj("TAuto");
			main.TManual = Obj("TManual", false);
			main.soundOn = Obj("soundOn");
			main.soundOff = Obj("soundOff", false);
			main.musicOn = Obj("musicOn");
			main.musicOff = Obj("musicOff", false);
			main.ExitDialoge = Obj("ExitDialoge", false);
			Obj("Play");
			Obj("MoreApps");
			Obj("Feedback");

			var iap = Obj("IAP").AddComponent<Sdkbox.IAP>();
			iap.products = new[] { "remove_ads" };
			var store = Obj("Store").AddComponent<PurchaseHandler>();
			store.RemoveAdProductId = "remove_ads";
			store.RemoveAdsButton = new[] { Obj("RemoveAdsMenu"), Obj("RemoveAdsSettings") };
			store.ActiveDebugLogs = true;
			iap.onInitialized = store.onInitialized;
			iap.onSuccess = store.onSuccess;
			iap.onFailure = store.onFailure;
			iap.onRestored = store.onRestored;
			iap.onProductRequestSuccess = store.onProductRequestSuccess;
			iap.onProductRequestFailure = store.onProductRequestFailure;
			iap.onRestoreComplete = store.onRestoreComplete;

			// 200 x 100 at 200,100, centre pivot; the texture is opaque on its left half, transparent on its right.
			var button = new GameObject("AlphaButton", typeof(RectTransform));
			var rect = (RectTransform)button.transform;
			rect.position = new Vector2(200, 100);
			rect.sizeDelta = new Vector2(200, 100);
			var texture = new Texture2D(4, 2);
			for (int x = 0; x < 2; x++) {
				for (int y = 0; y < 2; y++) texture.SetPixel(x, y, new Color(1, 1, 1, 1));
			}
			button.AddComponent<Image>().sprite = new Sprite { texture = texture, rect = new Rect(0, 0, 4, 2) };
			button.AddComponent<AlphaButtonClickMask>();
		} else if (level == 1) {
			var selection = Obj("ModeSelection");
			selection.AddComponent<Animator>().stateLength = 0.5f;
			var mode = selection.AddComponent<ModeSelection>();
			mode.sound = Sound();
			mode.loading = Obj("loading", false);
			mode.freeGlow = Obj("freeGlow", false);
			mode.careerGlow = Obj("careerGlow", false);
			mode.progressSlider = Obj("progressSlider").AddComponent<Slider>();
			mode.loadingbar = Obj("loadingbar").AddComponent<Image>();
		} else if (level == 3) {
			var map = Obj("Map").AddComponent<MapController>();
			map.mainCanvas = Obj("mainCanvas");
			map.minimapCanvas = Obj("minimapCanvas");
			map.mapCamera = Obj("mapCamera", false);
			map.MainCamera = Obj("MainCamera");
			map.crossBtn = Obj("crossBtn", false);
			Obj("MiniMapManager").AddComponent<MiniMapManager>().target = Obj("MiniMap").AddComponent<bl_MiniMap>();
			Obj("MapManager").AddComponent<MapManager>();
			Obj("Prop").AddComponent<RotateBehaviour>().RotationAmount = new Vector3(0, 90, 0);
			// The level places the vehicle and announces it once the scene is built.
			var vehicle = Obj("Vehicle");
			var point = Obj("VMapPoint");
			point.transform.SetParent(vehicle.transform);
			Obj("marker", false).transform.SetParent(point.transform);
			EventManager.MiniMapTargetEvent(vehicle);
		}
	}
}
