/*
 * Holds game progress and settings in static fields, which Init loads from PlayerPrefs and each
 * changing method writes back, followed by PlayerPrefs.Save. Flags use YES (1) and NO (0). Levels
 * are indices 0..LEVEL_MAX-1 (0..5), and LEVEL_EXP, LEVEL_H, LEVEL_W and giraffe_enabled are
 * indexed by level. Experience fills per-level thresholds and unlocks the next level. GameRetry
 * restarts a run while keeping unlocked levels and the total giraffe count.
 */
using UnityEngine;

public static class Data {

	// 変更しない定数
	[System.NonSerialized]
	public static int NO = 0;
	[System.NonSerialized]
	public static int EXP_MAX = 0;
	
	// バックアップ対象
	[System.NonSerialized]
	public static int level = 0;
	[System.NonSerialized]
	public static int exp = 0;
	[System.NonSerialized]
	public static int total_exp = 0;
	[System.NonSerialized]
	public static int total_giraffe_count = 0;
	[System.NonSerialized]
	public static int game_turn = 0;
	
	// 定数
	[System.NonSerialized]
	public static int YES = 1;
	[System.NonSerialized]
	public static int TWEET_GIRAFFE = 10;
	[System.NonSerialized]
	public static int GIRAFFE_FOOD_MAX = 10 + TWEET_GIRAFFE;
	
	[System.NonSerialized]
	public static int LEVEL_MAX = 6;
	[System.NonSerialized]
	public static int LEVEL_ALL_MAX = LEVEL_MAX + 5;
	/// <summary>
	/// Experience needed to leave each level; the last entry belongs to the top level, which
	/// UpdateExp never leaves.
	/// </summary>
	[System.NonSerialized]
	public static int[] LEVEL_EXP = new int[]{30, 60, 100, 200, 400, 1};
	[System.NonSerialized]
	public static int GIRAFFE_EXP = 3;
	[System.NonSerialized]
	public static int TOTAL_GIRAFFE_MAX = 99999;
	[System.NonSerialized]
	public static float[] LEVEL_H = new float[]{4.2f, 6.8f, 4.3f, 8.1f, 14.9f, 11.5f};
	[System.NonSerialized]
	public static int[] LEVEL_W = new int[]{527, 631, 707, 962, 1217, 2281};
	
	// その他
	[System.NonSerialized]
	public static int volume_off = Data.NO;
	[System.NonSerialized]
	public static int review_no = Data.NO;
	
	[System.NonSerialized]
	public static int[] giraffe_enabled = new int[LEVEL_MAX];
	[System.NonSerialized]
	public static int[] tweet_giraffe_enabled = new int[TWEET_GIRAFFE];
	
	[System.NonSerialized]
	public static string prefix = string.Empty;
	
	// リトライ時初期化するデータ
	[System.NonSerialized]
	public static string[] INIT_DATA_STR = new string[]{
		"GIRAFFE_LEVEL", "GIRAFFE_EXP"
	};
	
	// tweet文字
	[System.NonSerialized]
	public static string TITLE_JP = "[僕きりん] ";
	[System.NonSerialized]
	public static string TITLE_EN = "[I am Giraffe] ";
	[System.NonSerialized]
	public static string APP_IOS = "iPhoneアプリ ";
	[System.NonSerialized]
	public static string LINK_IOS = "https://itunes.apple.com/jp/app/id000000000";
	[System.NonSerialized]
	public static string TAG_IOS_JP = " #iphonejp";
	[System.NonSerialized]
	public static string TAG_IOS_EN = " #iphone";
	[System.NonSerialized]
	public static string APP_ANDROID = "Androidアプリ ";
	[System.NonSerialized]
	public static string LINK_ANDROID = "https://play.google.com/store/apps/details?id=com.Renlevel.Giraffe";
	[System.NonSerialized]
	public static string TAG_ANDROID_JP = " #androidjp";
	[System.NonSerialized]
	public static string TAG_ANDROID_EN = " #android";

	public static void Init() {
		
		// Any non-Japanese system language gets the _en suffix in prefix.
		if (Application.systemLanguage != SystemLanguage.Japanese) prefix = "_en";
		
		// EXP_MAX becomes the sum of the thresholds, 30+60+100+200+400+1 = 791, and later caps
		// total_exp.
		for (int i = 0; i < LEVEL_EXP.Length; i++) EXP_MAX += LEVEL_EXP[i];
		
		// Missing keys read as 0, so a first launch starts at level 0 with sound on and review not
		// refused.
		level = PlayerPrefs.GetInt("GIRAFFE_LEVEL");
		exp = PlayerPrefs.GetInt("GIRAFFE_EXP");
		total_exp = PlayerPrefs.GetInt("GIRAFFE_TOTAL_EXP");
		total_giraffe_count = PlayerPrefs.GetInt("TOTAL_GIRAFFE_COUNT");
		game_turn = PlayerPrefs.GetInt("GAME_TURN");
		
		volume_off = PlayerPrefs.GetInt("VOLUME_OFF");
		review_no = PlayerPrefs.GetInt("REVIEW_NO");
		
		for (int i = 0; i < LEVEL_MAX; i++) giraffe_enabled[i] = PlayerPrefs.GetInt("GIRAFFE_ENABLED_" + i);
		for (int i = 0; i < TWEET_GIRAFFE; i++) tweet_giraffe_enabled[i] = PlayerPrefs.GetInt("TWEET_GIRAFFE_ENABLED_" + i);
		
		// Level 0 is unlocked regardless of what was saved.
		giraffe_enabled[0] = YES;

	}
	
	// レビュー拒否
	public static void RefuseReview() {
		review_no = Data.YES;
		PlayerPrefs.SetInt("REVIEW_NO", Data.YES);
		PlayerPrefs.Save();
	}
	
	// サウンドオプション
	public static bool ChangeVolume() {
		bool val = true;
		if (Data.volume_off == Data.YES) {
			Data.volume_off = Data.NO;
			val = false;
		} else {
			Data.volume_off = Data.YES;
			val = true;
		}
		PlayerPrefs.SetInt("VOLUME_OFF", Data.volume_off);
		PlayerPrefs.Save();
		return val;
	}

	
	// createView前のチェック
	public static bool CheckGaugeMax(int m) {
		// True when a level remains and adding m reaches the current threshold; for example, level
		// 0 with exp 28 and m 3 gives 31 >= 30.
		return level+1 < LEVEL_MAX && exp + m >= LEVEL_EXP[level];
	}
	
	// きりんオプション
	public static void ChangeTweetGiraffe(int index, int value) {
		tweet_giraffe_enabled[index] = value;
		PlayerPrefs.SetInt("TWEET_GIRAFFE_ENABLED_" + index, value);
		PlayerPrefs.Save();
	}
	
	// 最大レベル未満の時に経験値を加算する
	public static bool UpdateExp(int m) {
		bool val = false;
		// Runs only while level+1 < LEVEL_MAX, that is at level 4 or below; at the top level
		// nothing changes.
		if (level+1 < LEVEL_MAX) {
			exp += m;
			if (exp >= LEVEL_EXP[level]) {
				// Reaching the threshold resets exp to 0 and drops any excess: 28 + 3 at level 0
				// becomes level 1 with exp 0, and that level is unlocked and saved.
				exp = 0;
				level++;
				PlayerPrefs.SetInt("GIRAFFE_LEVEL", level);
				
				giraffe_enabled[level] = Data.YES;
				PlayerPrefs.SetInt("GIRAFFE_ENABLED_" + level, Data.YES);
			}
			PlayerPrefs.SetInt("GIRAFFE_EXP", exp);
			// total_exp grows by m but never above EXP_MAX.
			if (total_exp + m <= EXP_MAX) total_exp += m;
			else total_exp = EXP_MAX;
			PlayerPrefs.SetInt("GIRAFFE_TOTAL_EXP", total_exp);
			
			PlayerPrefs.Save();
		}
		return val;
	}
	
	public static int GetNextExp() {
		// Returns 0 at the top level, otherwise the current threshold.
		return (level+1 >= LEVEL_MAX ? 0 : LEVEL_EXP[level]);
	}
	
	// 総合きりん数カウント
	public static void UpdateGiraffeCount() {
		if (total_giraffe_count < TOTAL_GIRAFFE_MAX) {
			total_giraffe_count++;
			PlayerPrefs.SetInt("TOTAL_GIRAFFE_COUNT", total_giraffe_count);
			PlayerPrefs.Save();
		}
	}
	
	// リトライ処理
	public static void GameRetry() {
		
		// ゲーム回数インクリメント
		if (game_turn < 999) {
			game_turn++;
			PlayerPrefs.SetInt("GAME_TURN", game_turn);
		}
		
		// Deletes only the keys in INIT_DATA_STR (level and exp); unlocks, totals, volume and turn
		// survive the retry.
		for (int i = 0; i < INIT_DATA_STR.Length; i++) PlayerPrefs.DeleteKey(INIT_DATA_STR[i]);
		
		level = 0;
		exp = 0;
		PlayerPrefs.Save();
	}
	
	public static string GetTweetStr() {
		string s = string.Empty;
		// The Japanese text adds the Android app label before the title; both variants use the
		// Android store link and hashtag.
		if (Application.systemLanguage == SystemLanguage.Japanese) {
			s = APP_ANDROID + TITLE_JP + LINK_ANDROID + TAG_ANDROID_JP;
		} else {
			s = TITLE_EN + LINK_ANDROID + TAG_ANDROID_EN;
		}
		Debug.Log(s);
		return s;
	}
	

}
