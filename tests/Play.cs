// What the tests share: a fresh save folder, the host's scene, its typed commands and frames, and
// what the stand-ins printed. The stand-in engine is static, so the tests run one at a time.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Play : IDisposable {
	protected StringWriter output = new StringWriter();
	TextWriter console = Console.Out;

	public Play() {
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "giraffe-" + Guid.NewGuid());
		Application.systemLanguage = SystemLanguage.Japanese;
		PlayerPrefs.Reload();
		UnityEngine.Random.generator = new System.Random(1);
		Console.SetOut(output);
	}

	public void Dispose() {
		Console.SetOut(console);
		if (Directory.Exists(Application.persistentDataPath)) Directory.Delete(Application.persistentDataPath, true);
	}

	protected GameMain game_main {
		get { return (GameMain)GameObject.Find("GameMain").GetComponent(typeof(GameMain)); }
	}

	protected GiraffeManager gm {
		get { return game_main.gm; }
	}

	protected GiraffeMain main {
		get { return gm.giraffe; }
	}

	protected Book book {
		get { return (Book)GameObject.Find("Book").GetComponent(typeof(Book)); }
	}

	/// <summary>
	/// Saves the given progress as an earlier run would have left it.
	/// </summary>
	protected void Saved(params object[] pairs) {
		for (int i = 0; i < pairs.Length; i += 2) {
			if (pairs[i + 1] is int) PlayerPrefs.SetInt((string)pairs[i], (int)pairs[i + 1]);
			else PlayerPrefs.SetString((string)pairs[i], (string)pairs[i + 1]);
		}
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Loads the scene and runs its first frame, with the ten creatures' saved charges already over
	/// when awake is set.
	/// </summary>
	protected void Start(bool awake = true) {
		if (awake) {
			for (int i = 0; i < 10; i++) Saved("FOOD_CHARGE_TIME_" + i, "1", "FOOD_CHARGE_LIMIT_" + i, "1");
		}
		Scene.Load();
		Frames(awake ? 12 : 1);
	}

	protected void Do(string line) {
		Frames(Host.Command(line));
	}

	protected void Frames(int n) {
		for (int i = 0; i < n; i++) Engine.Frame();
	}

	protected void Until(Func<bool> done) {
		for (int i = 0; i < 1000 && !done(); i++) Engine.Frame();
		Assert.True(done());
	}

	protected void Tap(Giraffe food) {
		Do("tap " + (int)food.cldr.position.x + " " + (int)food.cldr.position.y);
	}

	/// <summary>
	/// Taps the creature and waits until the main has kicked it down.
	/// </summary>
	protected void KickDown(int id) {
		Tap(gm.foods[id]);
		Until(() => gm.food_state[id] == GiraffeManager.FOOD_STATE.DOWN && main.target == null);
	}

	protected string Clip(SsSprite sprite) {
		return sprite.Animation.name;
	}

	protected string Text(string name) {
		return ((TextMesh)GameObject.Find(name).GetComponent(typeof(TextMesh))).text;
	}

	protected UISprite Sprite(string name) {
		return (UISprite)GameObject.Find(name).GetComponent(typeof(UISprite));
	}

	protected UISprite Query() {
		return (UISprite)GameObject.Find("Query").transform.FindChild("sprite").gameObject.GetComponent(typeof(UISprite));
	}
}
