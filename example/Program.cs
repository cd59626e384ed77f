// The start: does the engine's part for the scripts in src/. It builds the menu and street scenes
// in code, runs frames, and takes each typed line as a button press: the name of a public method of
// a script in the loaded scene (a second word picks the object by name), or "wait S" to play S seconds.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

// Start hooks the scene loader, loads the menu and plays one frame, so every Awake and Start has
// run before the first Show prints.
Scenes.Start();
Scenes.Show();
// The loop ends when standard input closes, as ReadLine then gives null. Show sits in the for's
// step, so it also prints after a blank line, an unknown name or an error, because continue still
// runs that step.
for (string line; (line = Console.ReadLine()) != null; Scenes.Show()) {
	string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	if (words.Length == 0) continue;
	try {
		// Seconds parse with the invariant culture, so "wait 1.5" means a second and a half in any
		// locale. A "wait" with no number throws, and the catch below prints that error.
		if (words[0] == "wait") { Scenes.Wait(float.Parse(words[1], CultureInfo.InvariantCulture)); continue; }
		MethodInfo method = null;
		// Walks the shown scripts in scene order and stops at the first one that fits. Its object
		// name must start with the second word, if one was typed, and its own class must declare a
		// public parameterless instance method with the first word's name. method is set inside
		// the lambda, so after the stop it holds that script's method. DeclaredOnly keeps
		// inherited members such as Invoke out of reach.
		MonoBehaviour script = Object.FindObjectsOfType<MonoBehaviour>().FirstOrDefault(s => (words.Length < 2 || s.gameObject.name.StartsWith(words[1]))
			&& (method = s.GetType().GetMethod(words[0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly, Type.EmptyTypes)) != null);
		if (script == null) { Console.WriteLine("unknown: " + line); continue; }
		// DoNotWrapExceptions lets the catch print the script's own exception message instead of a
		// TargetInvocationException's.
		method.Invoke(script, BindingFlags.DoNotWrapExceptions, null, null, null);
		// One frame after the press lets Update and any Invoke now due react before Show prints.
		Scenes.Wait(Scenes.frame);
	} catch (Exception e) { Console.WriteLine("error: " + e.Message); }
}
Application.Quit();

/// <summary>The host's part: the scenes as the engine would load them, and the frames.</summary>
public static class Scenes {
	public const float frame = 0.02f;
	public static void Start()
	{
		// Only these two names build a scene. LoadLevel destroys the old scene first, so any other
		// name leaves the scene empty.
		Application.sceneLoader = name => { if (name == "MainMenuscene") Menu(); else if (name == "loadingscene") Street(); };
		Application.LoadLevel("MainMenuscene");
		Wait(frame);
	}
	public static void Wait(float seconds)
	{
		// Rounds to whole frames: 1.6 seconds gives 80 frames, and less than half a frame gives
		// none.
		for (int i = 0; i < Math.Round(seconds / frame); i++) Application.Frame(frame);
	}

	/// <summary>
	/// The parent is set before the position, so x and z are relative to it. A hidden object also
	/// hides its children from Find, FindObjectsOfType and the frame loop.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, bool shown = true, float x = 0, float z = 0)
	{
		var g = new GameObject(name);
		if (parent != null) g.transform.parent = parent.transform;
		g.transform.localPosition = new Vector3(x, 0, z);
		g.SetActive(shown);
		return g;
	}

	public static mainmenuscript Menu()
	{
		Make("settings").AddComponent<MTSReadXML>();
		var m = Make("mainmenu").AddComponent<mainmenuscript>();
		m.canvasu = Make("canvasu", null, false);
		m.menu = Make("menu", null, false);
		m.CONTINUE_BTN = Make("CONTINUE_BTN", m.menu);
		m._PlayBtn = Make("_PlayBtn", m.menu);
		m.musicon = Make("musicon", m.menu);
		m.musicoff = Make("musicoff", m.menu);
		m.Discount = Make("Discount", null, false);
		m.Rate = Make("Rate", null, false);
		m.Unlockweaponpopup = Make("Unlockweaponpopup", null, false);
		m.ratings = Make("ratings", null, false);
		m.one = Make("one", m.ratings, false);
		m.two = Make("two", m.ratings, false);
		m.weapons = Make("weapons", null, false);
		// Builds thirteen hidden slots, weapon1 to weapon13 at indexes 0 to 12. Each has a shown
		// child, Gun1 to Gun13, whose WeaponBase names the same key.
		m.weaponslist = Enumerable.Range(1, 13).Select(i => {
			GameObject weapon = Make("weapon" + i, m.weapons, false);
			Make("Gun" + i, weapon).AddComponent<WeaponBase>().weapon = "Gun" + i;
			return weapon;
		}).ToArray();
		// Prices follow the same index: weaponslist[0] costs 50 and weaponslist[12] costs 2000.
		m.weaponsamt = new[] { 50, 80, 100, 150, 200, 300, 400, 500, 700, 900, 1200, 1500, 2000 };
		m.buy = Make("buy", m.weapons);
		m.Watchavideobtn = Make("Watchavideobtn", m.weapons);
		Make("videofill", m.Watchavideobtn).AddComponent<UISprite>();
		m.totalcash = Make("totalcash").AddComponent<UILabel>();
		m.animarray = new[] { "title", "car", "gun" }.Select(n => Make(n + "anim").AddComponent<Animator>()).ToArray();
		GameObject music = Make("music");
		music.AddComponent<AudioSource>();
		music.AddComponent<musicscript>();
		return m;
	}

	public static policeinstscript Street()
	{
		GameObject player = Make("player");
		player.tag = "Player";
		player.AddComponent<PlayerBehaviour>().life = 30;
		player.AddComponent<ropethrowscript>().plani = player.AddComponent<Animator>();
		Make("GameUI").AddComponent<GameUI>();
		Make("bloodparticle").AddComponent<ParticleSystem>();
		Vehicle("bike", 2, Make("bike", null, true, 6, 6)).gameObject.AddComponent<BikeControl>();
		var spawner = Make("police").AddComponent<policeinstscript>();
		spawner.gameObject.AddComponent<AudioSource>();
		spawner.siren = new AudioClip();
		spawner.instplac1 = Make("mark1", null, true, 0, 40);
		spawner.instplac2 = Make("mark2", null, true, 40, 0);
		spawner.instplac3 = Make("mark3", null, true, 0, -40);
		spawner.instplac4 = Make("mark4", null, true, -40, 0);
		// The police car template hangs under the hidden prefabs object, so it is neither shown
		// nor updated. Instantiate copies it as a root object whose own active flag is on, so each
		// copy is shown.
		GameObject car = spawner.instobj = Make("policecar", Make("prefabs", null, false));
		car.tag = "policeai";
		car.AddComponent<VehicleControl>();
		polisechasescript chase = Vehicle("car", 4, car);
		chase.driver = Make("drivermark", car, true, -2);
		chase.door = Make("door", car, true, -1);
		chase.police = Make("officer", car);
		var anim = chase.police.AddComponent<Animator>();
		anim.SetTransition("GetOutCar", "CloseDoorCar", 2);
		chase.police.AddComponent<policeshootscript>().enabled = false;
		chase.police.AddComponent<AICharacterControl>();
		chase.police.AddComponent<CapsuleCollider>().enabled = false;
		// The shot sound has no clip, so Show's siren check, which needs one, ignores it.
		chase.police.GetComponent<policeshootscript>().shotaudi = chase.police.AddComponent<AudioSource>();
		return spawner;
	}

	static polisechasescript Vehicle(string kind, int wheels, GameObject body)
	{
		body.AddComponent<Rigidbody>();
		var chase = body.AddComponent<polisechasescript>();
		// Wheel i sits at x 1 for odd i and -1 for even i, and at z 1 for the first two and -1
		// after. A car's wheels land at (1,1), (-1,1), (1,-1) and (-1,-1); a bike's take the first
		// two.
		chase.wheels = Enumerable.Range(1, wheels).Select(i => Make(kind + "wheel" + i, body, true, i % 2 * 2 - 1, i > 2 ? -1 : 1)).ToArray();
		chase.fire = Make(kind + "fire", body, false);
		return chase;
	}

	/// <summary>What a player would see: the shown objects, the cash, weapon, video, music and animation, and in the street the life, blood, siren and police.</summary>
	public static void Show()
	{
		Console.WriteLine("shown: " + string.Join(" ", Object.FindObjectsOfType<Transform>().Select(t => t.gameObject.name)));
		// Only the menu builds a UILabel, so this line prints in the menu alone.
		foreach (UILabel cash in Object.FindObjectsOfType<UILabel>())
			Console.WriteLine($"cash: {cash.text}  weapon: {PlayerPrefs.GetInt("weaponno")}  video: {PlayerPrefs.GetFloat("Video" + PlayerPrefs.GetInt("weaponno"))}"
				+ $"  music: {GameObject.Find("music").GetComponent<AudioSource>().enabled}  animating: {string.Join(" ", Object.FindObjectsOfType<Animator>().Where(a => a.enabled).Select(a => a.gameObject.name))}");
		foreach (PlayerBehaviour player in Object.FindObjectsOfType<PlayerBehaviour>()) {
			bool siren = Object.FindObjectsOfType<AudioSource>().Any(a => a.clip != null && a.isPlaying);
			Console.WriteLine($"life: {player.life}  animation: {player.GetComponent<Animator>().state}  blood: {GameObject.Find("bloodparticle").GetComponent<ParticleSystem>().particleCount}  siren: {siren}");
			foreach (polisechasescript unit in Object.FindObjectsOfType<polisechasescript>())
				Console.WriteLine($"  {unit.gameObject.name}: {Vector3.Distance(unit.transform.position, player.transform.position):0.0} away"
					+ (unit.police == null ? "" : $", officer {unit.police.GetComponent<Animator>().state}") + (unit.destroyed ? ", destroyed" : ""));
		}
	}
}
