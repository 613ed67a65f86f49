// One short test for each job of shared/JOBS.md, through the scene that the host builds.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test seeds earlier progress with Saved, loads the scene with Start, drives it with typed
/// host commands, taps and frame steps, then checks the live objects, the printed output or the
/// saved values. Start with no argument first writes ended charges for creatures 0 to 9 so they are
/// awake after its twelve frames, while Start(false) keeps whatever was seeded. Until steps at most
/// a thousand frames and then fails, so every wait on an animation is bounded. PlayerPrefs.Reload
/// before a read makes the check use the values the game saved rather than the test's own writes.
/// </summary>
public class JobTests : Play {

	[Fact]
	public void StartAndResume() {
		// Charge values are strings because Saved stores any non-int value with SetString;
		// creature 3's time 5 and limit 7 are expected back unchanged.
		Saved("GIRAFFE_LEVEL", 2, "GIRAFFE_EXP", 50, "TOTAL_GIRAFFE_COUNT", 7, "GAME_TURN", 1, "GIRAFFE_ENABLED_2", 1,
			"TWEET_GIRAFFE_ENABLED_0", 1, "FOOD_CHARGE_TIME_3", "5", "FOOD_CHARGE_LIMIT_3", "7");
		// Without false, Start would overwrite slots 0 to 9 with ended charges.
		Start(false);
		Frames(40);
		Assert.Contains("WebMediator installed", output.ToString());
		Assert.Equal(new[] { 2, 50, 7, 1, Data.YES }, new[] { Data.level, Data.exp, Data.total_giraffe_count, Data.game_turn, Data.giraffe_enabled[2] });
		Assert.True(game_main.bgm.audio.isPlaying);
		Assert.Equal(1f, game_main.bgm.audio.volume);
		Assert.Equal("50/100", Text("exp_text"));
		Assert.Equal(150f, game_main.exp_gauge._sprite._endAnimeFrame);
		// The main's clip number is one above the stored level: level 2 shows g_3, as level 4
		// shows g_5 and level 0 shows g_1 in later tests.
		Assert.StartsWith("g_3_stay", Clip(main._sprite));
		Assert.Equal(new long[] { 5, 7 }, new[] { gm.food_time[3], gm.food_limit[3] });
		// Only the bonus slot whose post flag was saved is expected to show.
		Assert.True(gm.foods[10].gameObject.active);
		Assert.False(gm.foods[11].gameObject.active);
		Assert.Equal(0f, gm.tweet_spec.color.a);
		// Loading the same save a second time must leave creature 0's charge and the experience as
		// they were.
		long charge = gm.food_time[0];
		Start(false);
		Assert.Equal(charge, gm.food_time[0]);
		Assert.Equal(50, Data.exp);
	}

	[Fact]
	public void CreaturesWakeWanderAndRecover() {
		Start(false);
		int awake = gm.food_state.Count(s => s == GiraffeManager.FOOD_STATE.ENABLE);
		Assert.True(awake <= 1);
		// Slots 0 and 1 get ended charges; slot 0 wakes on the first frame and slot 1 only on the
		// next, so creatures are expected to wake one per frame.
		Saved("FOOD_CHARGE_TIME_0", "1", "FOOD_CHARGE_LIMIT_0", "1", "FOOD_CHARGE_TIME_1", "1", "FOOD_CHARGE_LIMIT_1", "1");
		Start(false);
		Assert.Equal(GiraffeManager.FOOD_STATE.ENABLE, gm.food_state[0]);
		Assert.Equal(GiraffeManager.FOOD_STATE.CHARGE, gm.food_state[1]);
		Frames(1);
		Assert.Equal(GiraffeManager.FOOD_STATE.ENABLE, gm.food_state[1]);
		// A bonus slot with no saved post flag stays hidden.
		Assert.False(gm.foods[15].gameObject.active);
		Vector3 before = gm.foods[0].transform.position;
		// After creature 0 has walked more than 20 units, three hundred frames check that it never
		// leaves the box x 40 to 440, y 140 to 600.
		Until(() => gm.foods[0].state == Giraffe.STATE.WALK && Vector3.Distance(before, gm.foods[0].transform.position) > 20);
		for (int i = 0; i < 300; i++) {
			Frames(1);
			Vector3 p = gm.foods[0].transform.position;
			Assert.InRange(p.x, 40, 440);
			Assert.InRange(p.y, 140, 600);
		}
		// RESTORE_MAX frames after being kicked down, the creature is expected to stand again with
		// its sprite shown.
		KickDown(0);
		Frames(GiraffeManager.RESTORE_MAX);
		Assert.Equal(GiraffeManager.FOOD_STATE.ENABLE, gm.food_state[0]);
		Assert.NotEqual(Giraffe.STATE.DOWN, gm.foods[0].state);
		Assert.True(gm.foods[0]._sprite.gameObject.active);
	}

	[Fact]
	public void KickACreatureDown() {
		Start();
		// A tap at 5,5 hits no creature, so no target is set.
		Do("tap 5 5");
		Assert.Null(main.target);
		// The first tap makes creature 0 the target; the second, made while the main is busy, only
		// queues creature 1 in next.
		Tap(gm.foods[0]);
		Tap(gm.foods[1]);
		Assert.Same(gm.foods[0], main.target);
		Assert.Equal(new[] { gm.foods[1] }, main.next);
		Assert.Equal("g_1_damage_run_ssa", Clip(gm.foods[0]._sprite));
		Until(() => gm.food_state[0] == GiraffeManager.FOOD_STATE.DOWN);
		Assert.Equal("g_1_down_run_ssa", Clip(gm.foods[0]._sprite));
		// Once the target is down, the queued creature becomes the next target.
		Assert.Same(gm.foods[1], main.target);
		Until(() => gm.food_state[1] == GiraffeManager.FOOD_STATE.DOWN);
	}

	[Fact]
	public void AbsorbADownedCreature() {
		// At level 4 the gauge needs 400, and one absorb is expected to add 3 experience and 1 to
		// the count.
		Saved("GIRAFFE_LEVEL", 4);
		Start();
		KickDown(0);
		Tap(gm.foods[0]);
		// Tapping a downed creature puts it in MIX, and the main follows with the mix sound.
		Assert.Equal(Giraffe.STATE.MIX, gm.foods[0].state);
		Until(() => main.state == Giraffe.STATE.MIX);
		Assert.Same(game_main.clip_mix, game_main.audio.clip);
		Assert.True(game_main.audio.isPlaying);
		Until(() => gm.food_state[0] == GiraffeManager.FOOD_STATE.CHARGE);
		Assert.False(gm.foods[0]._sprite.gameObject.active);
		// The absorbed creature goes back to charging, hidden, with a limit of at least
		// CHARGE_MAX.
		Assert.True(gm.food_limit[0] >= GiraffeManager.CHARGE_MAX);
		Assert.Equal(new[] { 3, 1 }, new[] { Data.exp, Data.total_giraffe_count });
		Assert.Equal("3/400", Text("exp_text"));
		Assert.Equal(2f, game_main.exp_gauge._sprite._endAnimeFrame);
		PlayerPrefs.Reload();
		Assert.Equal(3, PlayerPrefs.GetInt("GIRAFFE_EXP"));
		Assert.Equal(gm.food_time[0].ToString(), PlayerPrefs.GetString("FOOD_CHARGE_TIME_0"));
	}

	[Fact]
	public void LevelUp() {
		// With 399 of 400, the absorb's 3 points overflow the gauge, shown capped as 400/400 while
		// the level up runs.
		Saved("GIRAFFE_LEVEL", 4, "GIRAFFE_EXP", 399);
		Start();
		KickDown(0);
		Tap(gm.foods[0]);
		Until(() => main.state == Giraffe.STATE.LEVEL_UP);
		Assert.Equal("400/400", Text("exp_text"));
		Assert.Equal("g_5_trans_run_ssa", Clip(main._sprite));
		// During the level up the creatures are hidden and both creature taps and the book button
		// are ignored.
		Assert.False(gm.foods[1]._sprite.gameObject.active);
		Tap(gm.foods[1]);
		Do("click Manager OnClickGiraffe");
		Assert.Null(main.target);
		Assert.Null(GameObject.Find("Book"));
		Until(() => main.state != Giraffe.STATE.LEVEL_UP);
		// Level 5 is expected to show g_6, -/- in place of a count, and a gauge running in
		// reverse.
		Assert.StartsWith("g_6_stay", Clip(main._sprite));
		Assert.Equal("-/-", Text("exp_text"));
		Assert.Equal(SsAnimePlayDirection.reverse, game_main.exp_gauge._sprite.PlayDirection);
		Assert.True(gm.foods[1]._sprite.gameObject.active);
		PlayerPrefs.Reload();
		// Level 5, creature 5 unlocked and a total experience of 3 are expected to be saved.
		Assert.Equal(new[] { 5, 1, 3 }, new[] { PlayerPrefs.GetInt("GIRAFFE_LEVEL"), PlayerPrefs.GetInt("GIRAFFE_ENABLED_5"), PlayerPrefs.GetInt("GIRAFFE_TOTAL_EXP") });
	}

	[Fact]
	public void PostForBonusCreatures() {
		Start();
		// The share text is the Japanese one because the test base sets the system language to
		// Japanese.
		Do("click Manager OnClickTweet");
		Assert.Contains("share sheet: Androidアプリ [僕きりん] https://play.google.com/store/apps/details?id=com.Renlevel.Giraffe #androidjp", output.ToString());
		Assert.False(gm.foods[10].gameObject.active);
		// A tweet_time of 0 lies in the past, so the mark's timer runs out on the next frame and
		// the mark shows.
		gm.tweet_time = 0;
		Frames(1);
		Assert.Equal(1f, gm.tweet_spec.color.a);
		KickDown(0);
		Tap(gm.foods[0]);
		Until(() => gm.food_state[0] == GiraffeManager.FOOD_STATE.CHARGE);
		// Posting while the mark shows hides it, resets creature 0's charge to 0 so it wakes
		// within 20 frames, and stands every bonus slot from 10 on.
		Do("click Manager OnClickTweet");
		Assert.Equal(0f, gm.tweet_spec.color.a);
		Assert.Equal(0L, gm.food_time[0]);
		Frames(20);
		Assert.Equal(GiraffeManager.FOOD_STATE.ENABLE, gm.food_state[0]);
		Assert.All(gm.foods.Skip(10), food => Assert.Equal(Giraffe.STATE.STAY, food.state));
		PlayerPrefs.Reload();
		Assert.Equal(1, PlayerPrefs.GetInt("TWEET_GIRAFFE_ENABLED_9"));
	}

	[Fact]
	public void Screenshot() {
		Start();
		Do("click Manager OnClickScreenShot");
		// Single requires exactly one png in the fresh save folder; its contents are the scene's
		// text dump.
		string shot = Directory.GetFiles(Application.persistentDataPath, "*.png").Single();
		Assert.Contains("exp_text (240, 730) text \"0/30\"", File.ReadAllText(shot));
		// The copy into the gallery folder may finish after the click's frames, so the test waits
		// for it.
		Until(() => File.Exists(Path.Combine(Application.persistentDataPath, "gallery", Path.GetFileName(shot))));
	}

	[Fact]
	public void OpenTheBook() {
		// Level 2 shows as level 3, and game turn 1 shows as the second round, with 12 creatures
		// absorbed.
		Saved("GIRAFFE_LEVEL", 2, "GIRAFFE_ENABLED_1", 1, "GIRAFFE_ENABLED_2", 1, "TOTAL_GIRAFFE_COUNT", 12, "GAME_TURN", 1);
		Start();
		Do("click Manager OnClickGiraffe");
		// An open book turns off the game's touches.
		Assert.False(game_main.touch);
		Assert.Equal("レベル 3\n高さ : 4.3m\n体重 : 707kg", Text("status"));
		Assert.Equal(new[] { "2週目", "12匹\n吸収したよ", "27%" }, new[] { Text("turn"), Text("counter"), Text("comp") });
		Assert.Equal(27f, book.comp_gauge._animeFrame);
		Assert.Equal(book.GetGiraffeDesc(2), Text("desc"));
		Assert.Equal("g_3_stay_1_run_ssa", Clip((SsSprite)book.giraffe.transform.FindChild("sprite").gameObject.GetComponent(typeof(SsSprite))));
		Assert.Equal(new[] { 1f, 0.3f, 1f }, new[] { Sprite("prev").color.a, Sprite("next").color.a, Sprite("current").color.a });
		// Neither update info nor retry shows at level 2; retry appears at level 5.
		Assert.Null(GameObject.Find("update_info"));
		Assert.Null(GameObject.Find("retry"));
		Assert.Contains("ad banner shows", output.ToString());
	}

	[Fact]
	public void TurnTheBooksPages() {
		Saved("GIRAFFE_LEVEL", 1, "GIRAFFE_ENABLED_1", 1);
		Start();
		Do("click Manager OnClickGiraffe");
		// Page p shows level p+1, and Prev at page 0 stays at 0; a dimmed alpha of 0.3 marks a
		// button that cannot be used.
		Do("click Book OnClickNext");
		Assert.Equal(1, book.page);
		Do("click Book OnClickPrev");
		Assert.Equal(new[] { 0.3f, 1f, 0.3f }, new[] { Sprite("prev").color.a, Sprite("next").color.a, Sprite("current").color.a });
		Assert.StartsWith("レベル 1", Text("status"));
		Do("click Book OnClickPrev");
		Assert.Equal(0, book.page);
		Do("click Book OnClickNext");
		Assert.StartsWith("レベル 2", Text("status"));
		Assert.Equal(book.GetGiraffeDesc(1), Text("desc"));
	}

	[Fact]
	public void Volume() {
		Start();
		Do("click Manager OnClickGiraffe");
		Do("click Book OnClickVolume");
		Assert.Equal("b_vol_off", Sprite("vol").spriteName);
		Assert.False(game_main.bgm.audio.isPlaying);
		// The sound is stopped by hand first, so isPlaying afterwards shows only whether PlayMix
		// played anything.
		game_main.audio.Stop();
		Do("click Book OnClickNext");
		game_main.PlayMix();
		Assert.False(game_main.audio.isPlaying);
		PlayerPrefs.Reload();
		Assert.Equal(1, PlayerPrefs.GetInt("VOLUME_OFF"));
		Do("click Book OnClickVolume");
		Assert.Equal("b_vol_on", Sprite("vol").spriteName);
		Assert.True(game_main.bgm.audio.isPlaying);
	}

	[Fact]
	public void InfoPage() {
		Start();
		Do("click Manager OnClickGiraffe");
		Do("click Book OnClickAlpaca");
		Do("click InfoView OnClickAlpaca1");
		Do("click InfoView OnClickAlpaca2");
		// Dropping carriage returns lets the check on the newline work where the console writes
		// CRLF, and the newline proves the first link ends there instead of matching the start of
		// the second.
		Assert.Contains("OpenURL market://details?id=com.example.petgame\n", output.ToString().Replace("\r", ""));
		Assert.Contains("OpenURL market://details?id=com.example.petgame2", output.ToString());
		// While the info view is open the book ignores touches; Back closes it and turns them on
		// again.
		Assert.False(book.touch);
		Do("click InfoView OnClickBack");
		Assert.Null(GameObject.Find("InfoView"));
		Assert.True(book.touch);
	}

	[Fact]
	public void Review() {
		Start();
		Do("click Manager OnClickGiraffe");
		Do("click Book OnClickReview");
		Assert.Equal("info_review_str", Query().spriteName);
		// No closes the query without opening any link; Yes opens the store page and closes it
		// too.
		Do("click Query OnClickNo");
		Assert.Null(GameObject.Find("Query"));
		Assert.DoesNotContain("OpenURL", output.ToString());
		Do("click Book OnClickReview");
		Do("click Query OnClickYes");
		Assert.Contains("OpenURL market://details?id=com.Renlevel.Giraffe", output.ToString());
		Assert.Null(GameObject.Find("Query"));
	}

	[Fact]
	public void RetryForANewRound() {
		// Level 5 is enough for the retry button to show.
		Saved("GIRAFFE_LEVEL", 5);
		Start();
		Do("click Manager OnClickGiraffe");
		Assert.NotNull(GameObject.Find("retry"));
		Do("click Book OnClickRetry");
		Assert.Equal("info_retry_str", Query().spriteName);
		Do("click Query OnClickNo");
		Assert.Equal(5, Data.level);
		Do("click Book OnClickRetry");
		Do("click Query OnClickYes");
		// Yes resets turn, level and experience, shows the level-0 clip and 0/30, closes the book
		// and gives touches back to the game.
		Assert.Equal(new[] { 1, 0, 0 }, new[] { Data.game_turn, Data.level, Data.exp });
		Assert.StartsWith("g_1_stay", Clip(main._sprite));
		Assert.Equal("0/30", Text("exp_text"));
		Assert.Null(GameObject.Find("Book"));
		Assert.True(game_main.touch);
		PlayerPrefs.Reload();
		Assert.Equal(new[] { 1, 0 }, new[] { PlayerPrefs.GetInt("GAME_TURN"), PlayerPrefs.GetInt("GIRAFFE_LEVEL") });
	}

	[Fact]
	public void EventPage() {
		Start();
		Do("click Manager OnClickGiraffe");
		Do("click Book OnClickEvent");
		Assert.Contains("OpenURL http://events.example/event/giraffe", output.ToString());
	}

	[Fact]
	public void BackFromTheBook() {
		Start();
		Do("click Manager OnClickGiraffe");
		// With the book open, creature taps are ignored; Back removes the ad banner and makes taps
		// work again.
		Tap(gm.foods[0]);
		Assert.Null(main.target);
		Do("click Book OnClickBack");
		Assert.Contains("ad banner goes", output.ToString());
		Assert.Null(GameObject.Find("Book"));
		Tap(gm.foods[0]);
		Assert.Same(gm.foods[0], main.target);
	}

	[Fact]
	public void BackKeyQuits() {
		Start();
		// The back key is expected to set the flag that ends the program after the frame.
		Do("back");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void FitTheScreen() {
		Start();
		// The camera's view rect starts at 0.05 with height 0.9, leaving a band of 5 percent above
		// and below.
		Assert.Contains("Camera (240, 400) camera rect (0, 0.05, 1, 0.9)", Engine.Render());
		Transform anchor = GameObject.Find("Anchor").transform;
		// 480 / 800 * 1.5 is 0.9, so the anchor's scale is expected near 1 / 0.9, about 1.111, to
		// three places.
		Assert.Equal(480f / 800 * 1.5f, 1 / anchor.localScale.x, 3);
		Do("click UIRoot FitScreenSize");
		Assert.Equal(new Vector3(240, 240, 0).ToString(), anchor.position.ToString());
	}

	[Fact]
	public void StopTheCreatures() {
		Start();
		// GiraffeStop hides every creature; AllGiraffeStop also stops the manager and removes
		// every creature and the main from the scene.
		Do("click GiraffeManager GiraffeStop");
		Assert.All(gm.foods, food => Assert.False(food.gameObject.active));
		Do("click GiraffeManager AllGiraffeStop");
		Assert.False(gm.running);
		Assert.DoesNotContain(Engine.objects, o => o.name == "giraffe" || o.name == "giraffe_main");
	}
}
