/*
 * Drives a level picture-book screen that Manager opens through Open. Open syncs the volume icon,
 * starts the page at the current level and fills in the stats, description, completion percentage,
 * arrows and giraffe sprite before enabling touch. Prev and next move the page only within
 * unlocked levels, re-running SetValiableText and SetGiraffe. The touch flag blocks input while an
 * InfoView or Query prefab is on screen. Query dialogs answer through RevieweCallback,
 * ResetCallback or NoCallBack, which destroy the dialog; the reset path restarts the run and
 * returns to the main screen.
 */
using UnityEngine;

[System.Serializable]
public class Book : MonoBehaviour {

	public Manager manager;
	
	public UISprite current;
	public UISprite vol_sprite;
	public GameObject retry;
	public GameObject giraffe;
	public TextMesh desc;
	public TextMesh status;
	public TextMesh comp;
	public SsSprite comp_gauge;
	public TextMesh turn;
	public TextMesh counter;
	public GameObject update_info;
	
	public UISprite prev;
	public UISprite next;

	/// <summary>
	/// page is the 0-based level index on display; it starts at Data.level and moves with prev and
	/// next.
	/// </summary>
	public int page;
	public int count;

	public Query _query;
	public InfoView info;
	/// <summary>
	/// Gates the buttons; it is cleared while an InfoView or Query overlay is open and set again
	/// when that overlay is closed.
	/// </summary>
	public bool touch = false;
	
	public string[][] _giraffeDesc = new string[][]{
		
		new string[]{
			"ここに住むきりんは二足歩行が主流。\n",
			"好奇心旺盛だがズル賢い一面もあり、疲れ\n",
			"ると足が痛いフリをしてすぐ休む。\n",
			"本来みんな変わらぬ存在のはずだが一匹の\n",
			"きりんだけ傲慢さが目立つ。\n",
			"妄想癖があり常に自分は他のきりんよりも\n",
			"強く、そして美しいと考えている。\n",
			"汗っかきで眩しいのが苦手。"
		},
		new string[]{
			"きりんはもっと早く動くために足を強靭に\n",
			"進化させた。代わりに手は体内に引っ込み\n",
			"ややバランスが取りづらくなってしまった\n",
			"が移動速度は格段に上がった。\n",
			"ぴょんぴょんと飛び跳ねながら標的に近寄\n",
			"り、すさまじく発達したその足で勢いよく\n",
			"蹴り上げる。\n",
			"きりんは若干の気恥ずかしさを感じている。"
		},
		new string[]{
			"今のバランスのまま飛び跳ね続けるのは\n",
			"きりんにとって苦痛なようだ。\n",
			"きりんは体をのけぞり後ろ足を生やした。\n",
			"四足->二足->四足はいささか不思議だが\n",
			"きりんの目標は達成されている。\n",
			"顔は後ろ足のお尻の部分に隠されているの\n",
			"は気恥ずかしさからだろう。\n",
			"攻撃するときにこんにちはするのが特徴だ。"
		},
		new string[]{
			"視界が悪く衝突や転倒を繰り返したため、\n",
			"胴体部が内臓を保護するためにブヨブヨと\n",
			"膨れ上がりクッションの代わりになってい\n",
			"る。しかしこれ以上のダメージを避けるた\n",
			"めきりんは仕方なく頭部を出すことにした。\n",
			"きりんの本体は体内を自由に動きまわれる\n",
			"ようだが、まだ完全な分離はされておらず\n",
			"攻撃時に皮膚が飛散している。"
		},
		new string[]{
			"長い年月足を酷使しているため更に筋肉が\n",
			"発達している。\n",
			"体はますますブヨブヨとしているが、きり\n",
			"ん本体との分離は完全にされ忙しく体内を\n",
			"移動しているのが分かる。\n",
			"他のきりんの吸収は本体自ら体内に引きず\n",
			"り込んでおり、自らを居住と化すその様は\n",
			"まさに神秘と呼べる。"
		},
		new string[]{
			"きりんの体は肥大化しすぎてしまった。\n",
			"自らの傲慢さ故に膨れ上がった体によって\n",
			"本体は押し出され気絶している。\n",
			"足はその重みに耐えきれずまともに立って\n",
			"いられなくなってしまった。きりんの運命\n",
			"は如何に！"
		}
	};

	/// <summary>
	/// Per-level display scale and sprite offsets for SetGiraffe, indexed 0..5 like _giraffeDesc.
	/// </summary>
	[System.NonSerialized]
	public static float[] _giraffe_scale = new float[]{
		1, 0.9f, 0.9f, 0.8f, 0.65f, 0.8f
	};
	[System.NonSerialized]
	public static int[] _giraffe_pos_x = new int[]{
		0, 0, 5, 0, -10, -25,
	};
	[System.NonSerialized]
	public static int[] _giraffe_pos_y = new int[]{
		0, -15, -5, -25, -50, -5,
	};
	
	public virtual void Update() {
		// Refreshes the arrow and highlight colours on frames where count is a multiple of three.
		if (count % 3 == 0) SetPrevNextView();
	}
	
	public virtual void Open(Manager m) {

		WebMediator.PreloadNendWeb();
		manager = m;

		// volume_off equal to NO means sound is on, so the on icon is shown.
		if (Data.volume_off == Data.NO) vol_sprite.spriteName = "b_vol_on";
		else vol_sprite.spriteName = "b_vol_off";
		
		page = Data.level;
		SetValiableText(page);
		
		
		update_info.SetActiveRecursively(false);
		if (page == Data.LEVEL_MAX - 1) update_info.SetActiveRecursively(true);
		
		// Counts unlocked levels above the first, then adds one for level 0, which Data.Init
		// always unlocks, over LEVEL_ALL_MAX (11). With two extra levels unlocked, 3/11 = 0.2727
		// shows as 27% and is also used as the gauge frame.
		int level = 0;
		for (int i = 1; i < Data.LEVEL_MAX; i++) if (Data.giraffe_enabled[i] == Data.YES) level++;
		float percent = (float)(level+1) / Data.LEVEL_ALL_MAX;
		int val = (int)(percent*100);
		
		comp.text = val + "%";
		comp_gauge._animeFrame = val;
		
		SetPrevNextView();
		
		// The retry button stays visible only on the final level.
		if (Data.level < Data.LEVEL_MAX-1) retry.SetActiveRecursively(false);
		
		SetGiraffe(page);
		
		touch = true;
		
	}
	
	public virtual void OnClickPrev() {
		if (touch && page > 0) {
			manager.PlayClickSE();
			page--;
			SetValiableText(page);
			SetGiraffe(page);
		}
		
	}
	public virtual void OnClickNext() {
		if (touch && page < Data.LEVEL_MAX-1) {
			// Moving forward needs the next level to be unlocked; a tap toward a locked page is
			// ignored.
			if (Data.giraffe_enabled[page+1] == Data.YES) {
				manager.PlayClickSE();
				page++;
				SetValiableText(page);
				SetGiraffe(page);
			}
		}
	}
	
	/// <summary>
	/// Dims a button to 30% alpha when it cannot be used: prev on page 0, and next on the last page
	/// or when the next level is locked. The last page also shows update_info. current is fully
	/// opaque only while the page matches the player's current level.
	/// </summary>
	public virtual void SetPrevNextView() {
		
		update_info.SetActiveRecursively(false);
		
		if (page == 0) prev.color = new Color(1, 1, 1, 0.3f);
		else prev.color = new Color(1, 1, 1, 1);

		if (page == Data.LEVEL_MAX - 1) {
			next.color = new Color(1, 1, 1, 0.3f);
			update_info.SetActiveRecursively(true);
		}
		
		else if (Data.giraffe_enabled[page+1] == Data.YES) next.color = new Color(1, 1, 1, 1);
		else next.color = new Color(1, 1, 1, 0.3f);
		
		if (page == Data.level) current.color = new Color(1, 1, 1, 1);
		else current.color = new Color(1, 1, 1, 0.3f);
		
	}
	
	
	public virtual void OnClickVolume() {
		if (touch) {
			Data.ChangeVolume();
			if (Data.volume_off == Data.NO) {
				vol_sprite.spriteName = "b_vol_on";
				manager.game_main.ReplayBGM();
			} else {
				vol_sprite.spriteName = "b_vol_off";
				manager.game_main.PauseBGM();
			}
		}
	}
	

	/// <summary>
	/// Opens the info overlay, which reaches back through info.book, and keeps the buttons disabled
	/// until BackFromInfo destroys it.
	/// </summary>
	public virtual void OnClickAlpaca() {
		if (touch) {
			touch = false;
			var o = Resources.Load("prefab/InfoView");
			GameObject obj = Object.Instantiate(o) as GameObject;
			info = (InfoView)obj.GetComponent(typeof(InfoView));
			info.book = this;
		}
	}

	public virtual void BackFromInfo() {
		Destroy(info.gameObject);
		touch = true;
	}

	public virtual void OnClickReview() {
		if (touch) {
			touch = true;
			manager.PlayClickSE();
			LoadQuery();
			// The callbacks are passed as method names on this gameObject, so they must match the
			// methods below exactly.
			_query.RunQuery(Query.REVIEW, this.gameObject, "RevieweCallback", 0, "NoCallBack", 0);
		}
	}
	
	public virtual void OnClickRetry() {
		if (touch) {
			touch = true;
			manager.PlayClickSE();
			LoadQuery();
			_query.RunQuery(Query.RESET, this.gameObject, "ResetCallback", 0, "NoCallBack", 0);
		}
	}
	
	public virtual void OnClickEvent() {
		if (touch) {
			manager.PlayClickSE();
			Application.OpenURL("http://events.example/event/giraffe");
		}
	}
	
	
	
	public virtual void RevieweCallback(int ignore) {
		DestroyQuery();
		Application.OpenURL("market://details?id=com.Renlevel.Giraffe");
	}
	
	/// <summary>
	/// Restarts the run: Data.GameRetry drops level and exp, the giraffe manager restarts, and the
	/// gauge animates backwards to the new value before the screen returns to main.
	/// </summary>
	public virtual void ResetCallback(int ignore) {
		DestroyQuery();
		Data.GameRetry();
		manager.game_main.gm.giraffe.Stop();
		manager.game_main.gm.giraffe.Run();

		// The integer division runs first: with max 300 and LEVEL_EXP[0] 30 the factor is 10. exp
		// is 0 after GameRetry, so the gauge target is frame 0.
		int val = Data.exp * (manager.game_main.exp_gauge.max / Data.LEVEL_EXP[0]);
		manager.game_main.exp_gauge.SetGauge(val, false, true);
		manager.game_main.exp_gauge.SetExpText(Data.exp, Data.LEVEL_EXP[0]);
		
		OnClickBack();
	}
	
	public virtual void NoCallBack(int ignore) {
		DestroyQuery();
	}

	/// <summary>
	/// Buttons are disabled as soon as the dialog is created, and DestroyQuery re-enables them.
	/// </summary>
	public virtual void LoadQuery() {
		touch = false;
		var o = Resources.Load("prefab/Query");
		GameObject obj = Object.Instantiate(o) as GameObject;
		_query = (Query)obj.GetComponent(typeof(Query));
		_query.book = this;
	}
	
	/// <summary>
	/// Touch is restored only when a dialog actually existed, so a repeated callback does nothing.
	/// </summary>
	public virtual void DestroyQuery() {
		if (_query != null) {
			Destroy(_query.gameObject);
			_query = null;
			touch = true;
		}
	}
	
	public virtual void OnClickBack() {
		WebMediator.RemoveNendWeb();
		manager.BackToMain();
	}
	
	public virtual void SetValiableText(int level) {
		
		// level is 0-based, so index 0 shows as level 1; height and weight come from the Data
		// tables of LEVEL_MAX entries.
		status.text = "レベル " + (level+1) + "\n高さ : " + Data.LEVEL_H[level] + "m\n体重 : " + Data.LEVEL_W[level] + "kg";
		
		turn.text = (Data.game_turn+1) + "週目";
		counter.text = Data.total_giraffe_count + "匹\n吸収したよ";
		
		desc.text = GetGiraffeDesc(level);
	}
	
	public virtual void SetGiraffe(int level) {
		
		SsSprite sprite = (SsSprite)giraffe.transform.FindChild("sprite").gameObject.GetComponent(typeof(SsSprite));
		// Animation assets are named by the 1-based level, so level index 2 loads
		// g_3_stay_1_run_ssa.
		var sa = Resources.Load("sspj/Export/assets/g_" + (level+1) + "_stay_1_run_ssa");
		// Pausing at frame 0 with end frame 0 shows a still pose.
		sprite.Pause();
		sprite.Animation = (SsAnimation)sa;
		sprite._animeFrame = 0;
		sprite._endAnimeFrame = 0;

		// Applies the per-level size and offset; for example, level index 4 gives scale 0.65 and
		// sprite offset (-10, -50).
		Vector3 giraffeScale = giraffe.transform.localScale;
		giraffeScale.x = _giraffe_scale[level];
		giraffeScale.y = _giraffe_scale[level];
		giraffe.transform.localScale = giraffeScale;
		
		Vector3 spritePosition = sprite.transform.localPosition;
		spritePosition.x = _giraffe_pos_x[level];
		spritePosition.y = _giraffe_pos_y[level];
		sprite.transform.localPosition = spritePosition;
		
	}
	
	public virtual string GetGiraffeDesc(int level) {
		string n = null;
		// Joins the lines of one description; starting from null works because string
		// concatenation treats null as empty.
		for (int i = 0; i < _giraffeDesc[level].Length; i++) n += _giraffeDesc[level][i];
		return n;
	}
	
	
}
