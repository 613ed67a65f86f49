// Stands in for the engine's scene and prefab files, which are not written: builds in code the
// objects of the game's scene, wired as the inspector would, and the prefabs that Resources.Load
// serves. Positions are screen pixels, y up.
using UnityEngine;

/// <summary>
/// Builds in code the game's objects, their links and the prefabs, standing in for the scene and
/// prefab files. Load empties the engine, then makes each object with Add, Sprite or Creature and
/// sets the fields that tie the components together. Book, InfoView and Query are built as live
/// objects, then handed to Resources.AddPrefab, which takes them out of the scene so that only
/// copies made from them run.
/// </summary>
public static class Scene {

	public static void Load() {
		// Reset must come first: it clears Engine.objects and Resources.prefabs, so calling Load
		// again does not put a second scene on top of the first.
		Engine.Reset();
		Camera camera = Add<Camera>("Camera", null, 240, 400);
		Aspects aspects = Add<Aspects>("UIRoot", null, 0, 0);
		aspects.fixedCamera = new Camera[] { camera };
		aspects.anchor = Add<UIAnchor>("Anchor", aspects.transform, 0.5f, 0.5f);

		Manager manager = Add<Manager>("Manager", null, 0, 0);
		GameMain game_main = Add<GameMain>("GameMain", null, 0, 0);
		manager.game_main = game_main;
		game_main.m = manager;
		game_main.gameObject.AddComponent<AudioSource>();
		game_main.clip_mix = new AudioClip { name = "mix", length = 0.5f };
		game_main.clip_touch = new AudioClip { name = "touch", length = 0.2f };
		AudioSource bgm = Add<AudioSource>("bgm", game_main.transform, 0, 0);
		bgm.clip = new AudioClip { name = "bgm" };
		bgm.loop = true;
		game_main.bgm = bgm.gameObject;
		Gauge gauge = Add<Gauge>("Gauge", game_main.transform, 240, 760);
		gauge._sprite = Add<SsSprite>("sprite", gauge.transform, 0, 0);
		// The Animation setter sets the end frame to frames - 1, so this clip's last frame is
		// gauge.max.
		gauge._sprite.Animation = new SsAnimation("gauge", gauge.max + 1);
		gauge.exp_text = Add<TextMesh>("exp_text", gauge.transform, 0, -30);
		game_main.exp_gauge = gauge;

		GiraffeManager gm = Add<GiraffeManager>("GiraffeManager", null, 0, 0);
		game_main.gm = gm;
		gm.game_main = game_main;
		gm.area_top_l = Add<Transform>("area_top_l", gm.transform, 40, 600);
		gm.area_top_r = Add<Transform>("area_top_r", gm.transform, 440, 600);
		gm.area_bottom = Add<Transform>("area_bottom", gm.transform, 240, 140);
		gm.tweet_spec = Sprite("tweet_spec", null, 420, 700, "tweet_spec");
		GiraffeMain main = Creature<GiraffeMain>("giraffe_main", gm, 240, 340);
		main._id = main.GIRAFFE_MAIN;
		main.speed = 6;
		gm.giraffe = main;
		for (int i = 0; i < GiraffeManager.FOOD_MAX; i++) {
			// Every food starts at the main creature's point, and its Run later moves it to a
			// random point. The collider child has scale 1 under a parent of scale 40, so its
			// touch area is 40x40 pixels.
			gm.foods[i] = Creature<Giraffe>("giraffe", gm, 240, 340);
			Add<Collider>("collider", gm.foods[i].transform, 0, 0);
		}

		Book book = Add<Book>("Book", null, 240, 400);
		Transform b = book.transform;
		// Child positions are offsets from the Book at (240, 400), so status sits at world (140,
		// 600).
		book.status = Add<TextMesh>("status", b, -100, 200);
		book.turn = Add<TextMesh>("turn", b, 100, 250);
		book.counter = Add<TextMesh>("counter", b, 100, 200);
		book.comp = Add<TextMesh>("comp", b, 100, 150);
		book.comp_gauge = Add<SsSprite>("comp_gauge", b, 100, 120);
		book.comp_gauge.Animation = new SsAnimation("comp_gauge", 101);
		book.giraffe = Add<Transform>("giraffe", b, -100, 0).gameObject;
		Add<SsSprite>("sprite", book.giraffe.transform, 0, 0);
		book.current = Sprite("current", b, -100, 100, "current");
		book.prev = Sprite("prev", b, -200, 0, "prev");
		book.next = Sprite("next", b, 200, 0, "next");
		book.desc = Add<TextMesh>("desc", b, 0, -150);
		book.update_info = Sprite("update_info", b, 0, -250, "update_info").gameObject;
		book.retry = Sprite("retry", b, 0, -300, "b_retry").gameObject;
		book.vol_sprite = Sprite("vol", b, 180, 330, "b_vol_on");
		// AddPrefab takes the Book and all its children out of Engine.objects. They are not
		// updated or drawn, but Instantiate can still copy them.
		Resources.AddPrefab("prefab/Book", book.gameObject);

		InfoView info = Add<InfoView>("InfoView", null, 240, 400);
		info.gameObject.AddComponent<UISprite>().spriteName = "info_view";
		Resources.AddPrefab("prefab/InfoView", info.gameObject);

		Query query = Add<Query>("Query", null, 240, 400);
		query.sprite = Sprite("sprite", query.transform, 0, 0, "query");
		Resources.AddPrefab("prefab/Query", query.gameObject);
	}

	static T Add<T>(string name, Transform parent, float x, float y) where T : Component, new() {
		GameObject o = new GameObject(name);
		o.transform.parent = parent;
		o.transform.localPosition = new Vector3(x, y, 0);
		// The GameObject constructor already adds a Transform, so when T is Transform that one is
		// returned rather than a second being added.
		return o.transform as T ?? o.AddComponent<T>();
	}

	static UISprite Sprite(string name, Transform parent, float x, float y, string spriteName) {
		UISprite s = Add<UISprite>(name, parent, x, y);
		s.spriteName = spriteName;
		return s;
	}

	/// <summary>
	/// A creature 40 pixels to a unit, with its "sprite" child.
	/// </summary>
	static T Creature<T>(string name, GiraffeManager gm, float x, float y) where T : Giraffe, new() {
		T g = Add<T>(name, gm.transform, x, y);
		// Children's local offsets are scaled by the parent's lossyScale. At scale 40, a child one
		// unit away sits 40 pixels off.
		g.transform.localScale = new Vector3(40, 40, 1);
		g.gm = gm;
		Add<SsSprite>("sprite", g.transform, 0, 0);
		return g;
	}
}
