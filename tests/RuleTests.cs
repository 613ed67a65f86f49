// The rules that the jobs rest on: experience at a level's edge and at the last level, the
// absorbed count's cap, the post text and mark, and downed creatures that are being absorbed or
// waiting.
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// These tests set Data's static fields directly or call GiraffeManager on a loaded scene, pinning
/// cases the job tests pass over: overflow at a level's edge and at the last level, the count's
/// cap, the post text and the mark's timer, and downed creatures during absorb or in the queue.
/// </summary>
public class RuleTests : Play {

	[Fact]
	public void ExperienceAtALevelsEdgeAndTheLastLevelAndTheCountsCap() {
		// Level 0 needs 30: 26 plus 3 is 29 and not full, then 1 more reaches 30, giving level 1,
		// experience 0 and creature 1 unlocked.
		Data.level = 0;
		Data.exp = 26;
		Data.giraffe_enabled[1] = Data.NO;
		Assert.False(Data.CheckGaugeMax(3));
		Data.UpdateExp(3);
		Assert.True(Data.CheckGaugeMax(1));
		Data.UpdateExp(1);
		Assert.Equal(new[] { 1, 0, Data.YES }, new[] { Data.level, Data.exp, Data.giraffe_enabled[1] });
		// At the last level a full level's worth of experience neither raises the level nor keeps
		// any experience, and no next amount is asked.
		Data.level = Data.LEVEL_MAX - 1;
		Assert.False(Data.CheckGaugeMax(Data.LEVEL_EXP[Data.level]));
		Data.UpdateExp(Data.LEVEL_EXP[Data.level]);
		Assert.Equal(new[] { Data.LEVEL_MAX - 1, 0 }, new[] { Data.level, Data.exp });
		Assert.Equal(0, Data.GetNextExp());
		// Two updates from one below the cap end at the cap.
		Data.total_giraffe_count = Data.TOTAL_GIRAFFE_MAX - 1;
		Data.UpdateGiraffeCount();
		Data.UpdateGiraffeCount();
		Assert.Equal(Data.TOTAL_GIRAFFE_MAX, Data.total_giraffe_count);
	}

	[Fact]
	public void PostTextInEnglishAndTheMarksThreePhases() {
		Application.systemLanguage = SystemLanguage.English;
		Assert.Equal("[I am Giraffe] https://play.google.com/store/apps/details?id=com.Renlevel.Giraffe #android", Data.GetTweetStr());
		Start(false);
		// A tick is a tenth of a microsecond, so a second is 10,000,000 ticks; the mark's timer
		// starts 120 s ahead, then gives 30 s shown and 240 s hidden.
		long second = 10000000, now = DateTime.Now.Ticks;
		Assert.InRange(gm.tweet_time - now, 119 * second, 120 * second);
		gm.tweet_time = now;
		gm.TweetIsValid();
		Assert.True(gm.tweet_enabled);
		Assert.InRange(gm.tweet_time - now, 30 * second, 31 * second);
		gm.tweet_time = now;
		gm.TweetIsValid();
		Assert.False(gm.tweet_enabled);
		Assert.InRange(gm.tweet_time - now, 240 * second, 241 * second);
	}

	[Fact]
	public void ADownedCreatureBeingAbsorbedDoesNotStandUp() {
		Start();
		KickDown(0);
		Tap(gm.foods[0]);
		// A full down count would stand a creature up on the next frame, but one being absorbed
		// stays down.
		gm.down_count[0] = GiraffeManager.RESTORE_MAX;
		Frames(1);
		Assert.Equal(GiraffeManager.FOOD_STATE.DOWN, gm.food_state[0]);
	}

	[Fact]
	public void AWaitingCreatureThatStandsUpIsDropped() {
		Start();
		Tap(gm.foods[0]);
		Tap(gm.foods[1]);
		Until(() => gm.food_state[1] == GiraffeManager.FOOD_STATE.DOWN && main.target == null);
		Tap(gm.foods[0]);
		Tap(gm.foods[1]);
		Assert.Equal(new[] { gm.foods[1] }, main.next);
		// When a queued creature stands up it is dropped from next, and the main ends idle in
		// STAY.
		gm.down_count[1] = GiraffeManager.RESTORE_MAX;
		Frames(1);
		Assert.Empty(main.next);
		Until(() => main.target == null);
		Assert.Equal(Giraffe.STATE.STAY, main.state);
		Assert.NotEqual(Giraffe.STATE.DAMAGE, gm.foods[1].state);
	}
}
