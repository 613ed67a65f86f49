/*
 * Drives a fixed set of food giraffe slots through the CHARGE, ENABLE and DOWN states and times a
 * repeating tweet window. Run restores each slot's charge start and limit from PlayerPrefs. After
 * that, Update does work only while running is set: it advances the slots in UpdateGiraffe and
 * opens or closes the window in TweetIsValid. Slots below TWEET_GIRAFFE_ID recharge on a timer
 * that Charge saves, while slots from that index on are shown or hidden by a per-slot flag in
 * Data. Touches go through TouchFoodGiraffe to the main giraffe's Attack or Mix.
 */
using UnityEngine;
[System.Serializable]
public class GiraffeManager : MonoBehaviour {
	public GameMain game_main;
	public GiraffeMain giraffe;
	public GiraffeManager.FOOD_STATE[] food_state;
	public long[] food_time;
	public long[] food_limit;
	public Giraffe[] foods;
	public int[] down_count;
	public bool running ;
	public Transform area_top_l;
	public Transform area_top_r;
	public Transform area_bottom;
	public static int  CHARGE_MAX = 600000000;
	/// <summary>
	/// In DateTime ticks of 100 ns, 600000000 is 60 seconds; Charge adds a random amount from zero
	/// up to just under this to the base it is given.
	/// </summary>
	public static int  CHARGE_SUB = 600000000;
	public static int  FOOD_MAX = Data.GIRAFFE_FOOD_MAX;
	public static int  TWEET_GIRAFFE_ID = 10;
	public static int  RESTORE_MAX = 1000;
	/// <summary>
	/// The constructor sets this to 1200000000 ticks, which is two minutes; the window then stays
	/// open for a quarter of it and stays closed for twice it.
	/// </summary>
	public long TWEET_CHARGE_TIME;
	public long tweet_time;
	public bool tweet_enabled;
	public UISprite tweet_spec;
	public virtual void  Run (){
		running = true;
		giraffe.Run ();
		for (int i = 0; i < FOOD_MAX; i++) {
			// An empty string from PlayerPrefs means nothing was saved, so the slot keeps its
			// in-memory value.
			var str = PlayerPrefs.GetString ("FOOD_CHARGE_TIME_" + i);
			if (str != string.Empty) {
				food_time [i] = System.Convert.ToInt64 (str);
			}
			if (i < TWEET_GIRAFFE_ID) {
				// A zero start, as when nothing was saved, starts a fresh charge with a base of
				// one tick, so the limit is about the random part alone (0 to 60 s).
				if ((int)food_time [i] == 0) {
					Charge (i, 1);
				} else {
					food_state [i] = GiraffeManager.FOOD_STATE.CHARGE;
				}
			}
			foods [i]._id = i;
			foods [i].Stop ();
			str = PlayerPrefs.GetString ("FOOD_CHARGE_LIMIT_" + i);
			if (str != string.Empty) {
				food_limit [i] = System.Convert.ToInt64 (str);
			}
			if (i >= TWEET_GIRAFFE_ID) {
				// Tweet slots map to Data.tweet_giraffe_enabled at i minus TWEET_GIRAFFE_ID;
				// enabled ones charge from a zero start, so UpdateGiraffe enables them once now
				// reaches food_limit.
				if (Data.tweet_giraffe_enabled [i - TWEET_GIRAFFE_ID] != Data.YES) {
					foods [i].gameObject.active = false;
				} else {
					food_state [i] = GiraffeManager.FOOD_STATE.CHARGE;
					food_time [i] = 0L;
					foods [i].gameObject.active = true;
				}
			}
		}
		tweet_enabled = false;
		tweet_spec.color = new Color (1f, 1f, 1f, 0);
		// The first window opens TWEET_CHARGE_TIME after Run, and the sprite stays transparent
		// until then.
		tweet_time = System.DateTime.Now.Ticks + TWEET_CHARGE_TIME;
	}
	public virtual void  Update (){
		if (running) {
			UpdateGiraffe ();
			TweetIsValid ();
		}
	}
	public virtual void  UpdateGiraffe (){
		for(int i = 0; i < FOOD_MAX; i++ ){
			if( foods[i].gameObject.active ){
				if(food_state[i] == GiraffeManager.FOOD_STATE.CHARGE){
					// A slot is ready when now reaches start plus limit; for example, a start of T
					// with a limit of 300000000 ticks becomes ENABLE at T + 30 s.
					if(System.DateTime.Now.Ticks >= food_time[i] + food_limit[i] ){
						food_state[i] = GiraffeManager.FOOD_STATE.ENABLE;
						down_count[i] = 0;
						giraffe.RemoveNextAttackFood(foods[i]._id);
						foods[i].Run();
						// The break lets at most one slot turn ENABLE per frame, so other ready
						// slots wait for the following frames.
						break;
					}
				}
				else if(food_state[i] == GiraffeManager.FOOD_STATE.DOWN){
					// DOWN is counted in frames, not time: the slot recovers after RESTORE_MAX
					// (1000) updates, about 17 s at 60 fps. If the giraffe is in MIX, recovery is
					// tried again each frame.
					down_count[i] = down_count[i] + 1;
					if(down_count[i] >= RESTORE_MAX){
						if( foods[i].state != Giraffe.STATE.MIX ){
							foods[i].Stop();
							food_state[i] = GiraffeManager.FOOD_STATE.ENABLE;
							down_count[i] = 0;
							giraffe.RemoveNextAttackFood(foods[i]._id);
							foods[i].Run();
						}
					}
				}
			}
		}
	}
	public virtual void  TweetIsValid (){
		if (!tweet_enabled) {
			if (System.DateTime.Now.Ticks >= tweet_time) {
				tweet_enabled = true;
				// The window now stays open for a quarter of the charge time (30 s with the
				// constructor value), and an opaque sprite shows this.
				tweet_time = System.DateTime.Now.Ticks + TWEET_CHARGE_TIME / 4L;
				tweet_spec.color = new Color (1f, 1f, 1f, 1f);
			}
		} else {
			if (System.DateTime.Now.Ticks >= tweet_time) {
				tweet_enabled = false;
				// The window closes for twice the charge time (240 s) before it opens again.
				tweet_time = System.DateTime.Now.Ticks + TWEET_CHARGE_TIME * 2L;
				tweet_spec.color = new Color (1f, 1f, 1f, 0);
			}
		}	
	}
	public virtual void  GiraffeStop (){
		for (int i = 0; i < foods.Length; i++) {
			foods [i].Stop ();
			foods [i].gameObject.SetActiveRecursively (false);
		}
	}
	public virtual bool  TouchFoodGiraffe ( GameObject food  ){
		// Objects without a Giraffe component return false.
		Giraffe food_giraffe = (Giraffe)food.GetComponent ( typeof(Giraffe) );
		if( food_giraffe != null ){
			int food_id = food_giraffe._id;
			// ENABLE slots are attacked and DOWN slots are mixed; touches on CHARGE or NONE slots
			// return false.
			if( food_state[food_id] == GiraffeManager.FOOD_STATE.ENABLE){
				if ( giraffe.Attack( foods[food_id] )){
					return true;
				}
			}	
			else if ( food_state[food_id] == GiraffeManager.FOOD_STATE.DOWN ){
				if ( giraffe.Mix( foods[food_id] )){
					return true;
				}
				
			}
		}
		return false;
	}
	public virtual void  UpdateExp (){
		int exp = Data.GIRAFFE_EXP;
		Data.UpdateGiraffeCount ();
		// When Data.CheckGaugeMax reports true for this gain, the gauge is drawn one short of max,
		// with the level's full requirement as its text, before the gain is applied and LevelUp
		// runs.
		if( Data.CheckGaugeMax( exp )){
			game_main.exp_gauge.SetGauge( game_main.exp_gauge.max - 1 , false , false);
			game_main.exp_gauge.SetExpText(Data.LEVEL_EXP[Data.level],Data.LEVEL_EXP[Data.level] );
			Data.UpdateExp( exp );
			
			giraffe.StartCoroutine_Auto (giraffe.LevelUp ());
			
		}	
		else {
			Data.UpdateExp( exp );
			// Integer scaling after the gain: an exp of 50 against a requirement of 200 on a gauge
			// with max 100 gives 25. Multiplying first keeps small ratios from truncating to zero.
			int val = Data.exp  * game_main.exp_gauge.max / Data.LEVEL_EXP[Data.level];
			game_main.exp_gauge.SetGauge(  val  , false , false);
			game_main.exp_gauge.SetExpText(Data.exp,Data.LEVEL_EXP[Data.level] );
		}
	}
	public virtual void  Charge ( int index , int charge_max  ){

		// Timer slots get a start of now and a limit of charge_max plus random extra, and both are
		// saved so Run can resume them after a restart. Tweet slots instead go DOWN, are hidden,
		// and have their Data flag cleared.
		if (index < TWEET_GIRAFFE_ID) {
			food_state [index] = GiraffeManager.FOOD_STATE.CHARGE;
			food_time [index] = System.DateTime.Now.Ticks;
			food_limit [index] = (charge_max + Random.Range (0, CHARGE_SUB));
			PlayerPrefs.SetString ("FOOD_CHARGE_TIME_" + index, food_time [index].ToString ());
			PlayerPrefs.SetString ("FOOD_CHARGE_LIMIT_" + index, food_limit [index].ToString ());
			PlayerPrefs.Save ();
			foods [index].Stop ();	
		} else {
			food_state [index] = GiraffeManager.FOOD_STATE.DOWN;
			foods [index].gameObject.active = false;
			foods [index].Stop ();
			Data.ChangeTweetGiraffe (index - TWEET_GIRAFFE_ID, Data.NO);
		}
	}
	public virtual void  Down ( int index  ){
		food_state[index] = GiraffeManager.FOOD_STATE.DOWN;
		// This resets the frame counter that UpdateGiraffe uses to restore the slot after
		// RESTORE_MAX frames.
		down_count[index] = 0;
	}
	public virtual Giraffe  GetDownGiraffe (){
		// Returns the lowest-index DOWN slot, or null when no slot is down.
		for (int i = 0; i < FOOD_MAX; i++) {
			if( food_state[i] == GiraffeManager.FOOD_STATE.DOWN){
				return foods[i];
			}	
		}	
		return null;
	}
	public virtual void  FoodGiraffeEnable ( bool  enable  ){
		for (int i = 0; i < FOOD_MAX; i++) {
			// With enable true only ENABLE slots run and the rest stop; with enable false every
			// slot stops.
			if( enable && food_state[i] == GiraffeManager.FOOD_STATE.ENABLE ){
				foods[i].Run();
			}
			else{
				foods[i].Stop();
			}
		}
	}
	public virtual void  AllGiraffeStop (){
		running = false;
		// Clearing running first stops Update, then direct children named giraffe or giraffe_main
		// are destroyed.
		foreach( Transform child in transform ){
			if( child.gameObject.name == "giraffe" || child.gameObject.name == "giraffe_main" ){
				Destroy( child.gameObject );
			}
		}
	}
	public virtual void  TweetGiraffeActive (){
		// Does nothing outside the open window. Charging timer slots get a zero start so they
		// become ready on the next check, and hidden tweet slots are flagged on in Data and begin
		// charging; the window then closes for twice the charge time.
		if (tweet_enabled) {
			for (int i = 0; i < FOOD_MAX; i++) {
				if (i < TWEET_GIRAFFE_ID) {
					if (food_state [i] == GiraffeManager.FOOD_STATE.CHARGE) {
						food_time [i] = 0L;
					}	
				} else {
					if (Data.tweet_giraffe_enabled [i - TWEET_GIRAFFE_ID] == Data.NO) {
						Data.ChangeTweetGiraffe (i - TWEET_GIRAFFE_ID, Data.YES);
						food_state [i] = GiraffeManager.FOOD_STATE.CHARGE;
						food_time [i] = 0L;
						foods [i].Stop ();
						foods [i].gameObject.active = true;
					}	
				}
			}
			tweet_enabled = false;
			tweet_time = System.DateTime.Now.Ticks + TWEET_CHARGE_TIME *2L;
			tweet_spec.color = new Color (1f, 1f, 1f, 0);
		}
	}
	[System.Serializable]
	public enum FOOD_STATE {
		NONE = 0,
		CHARGE = 1,
		ENABLE = 2,
		DOWN = 3,
	}

	public GiraffeManager() {
		// Array sizes come from FOOD_MAX; foods begins with null entries that must be filled
		// before Run reads them.
		food_state = new GiraffeManager.FOOD_STATE[FOOD_MAX];
		food_time = new long[FOOD_MAX];
		food_limit = new long[FOOD_MAX];
		foods = new Giraffe[FOOD_MAX];
		down_count = new int[FOOD_MAX];
		TWEET_CHARGE_TIME = 1200000000L;
	}
}
