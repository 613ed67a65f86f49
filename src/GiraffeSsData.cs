/*
 * Picks SsSprite animations for one giraffe and, for instances other than the main one, moves and
 * resizes a collider child to fit each pose. The animation assets are held in static fields that
 * all instances share. The main instance, whose _id equals GIRAFFE_MAIN, loads both the level set
 * and the sub set in Awake, and the other instances read those fields. Each GetSs method sets one
 * animation and clears AnimationFinished, so any handler must be attached after the call.
 */
using UnityEngine;
[System.Serializable]
public class GiraffeSsData : MonoBehaviour {
	/// <summary>
	/// These are collider position and scale pairs per pose; only x and y are read, and each method
	/// picks its own z.
	/// </summary>
	public static Vector3  POS_STAY_1 = new Vector3( 0f , -0.5f , 0f );
	public static Vector3  SCALE_STAY_1 = new Vector3(1f , 3f , 1f);
	public static Vector3  POS_STAY_3 = new Vector3( 0f , -1f , 0f );
	public static Vector3  SCALE_STAY_3 = new Vector3(1f , 2f , 1f);
	public static Vector3  POS_WALK = new Vector3( 0f , -0.5f , 0f );
	public static Vector3  SCALE_WALK = new Vector3(1.3f , 3f , 1f);
	public static Vector3  POS_DOWN = new Vector3( 0 , -1.8f , 0f );
	public static Vector3  SCALE_DOWN = new Vector3(3f , 1f , 1f);
	public int level;
	/// <summary>
	/// An instance whose _id equals this value of -1 takes the main path; every other _id takes the
	/// sub path.
	/// </summary>
	public int GIRAFFE_MAIN = -1;
	public int _id;
	public Transform cldr;
	public static object stay_1;
	public static object stay_2;
	public static object stay_3;
	public static object walk;
	public static object attack_1;
	public static object attack_2;
	public static object mix;
	public static object trans;
	public static object sub_stay_1;
	public static object sub_stay_2;
	public static object sub_stay_3;
	public static object sub_walk;
	public static object sub_down;
	public static object sub_damage;
	public SsSprite _sprite;
	public virtual void  Awake (){
		// Expects a child named sprite; non-main instances also need a child named collider.
		_sprite = (SsSprite)transform.FindChild ("sprite").gameObject.GetComponent (typeof(SsSprite));
		if( _id == GIRAFFE_MAIN ){
			SetGiraffeSsAnimation ();
			// Sub animations use the g_1 set whatever the level, and they are reloaded on each
			// main Awake.
			sub_stay_1 = Resources.Load( "sspj/Export/assets/g_1_stay_1_run_ssa" );
			sub_stay_2 = Resources.Load( "sspj/Export/assets/g_1_stay_2_run_ssa" );
			sub_stay_3 = Resources.Load( "sspj/Export/assets/g_1_stay_3_run_ssa" );
			sub_walk = Resources.Load( "sspj/Export/assets/g_1_walk_run_ssa");
			sub_down = Resources.Load( "sspj/Export/assets/g_1_down_run_ssa" );
			sub_damage = Resources.Load( "sspj/Export/assets/g_1_damage_run_ssa");
		}
		else{
			cldr = transform.FindChild ("collider").gameObject.transform;
		}
	}
	public virtual void  SetGiraffeSsAnimation (){
		stay_1 = null;
		stay_2 = null;
		stay_3 = null;
		walk = null;
		attack_1 = null;
		attack_2 = null;
		mix = null;
		trans = null;
		// Nulling the static references first lets UnloadUnusedAssets release the old level's set.
		// The path uses level plus one, so level 0 loads the g_1 files.
		Resources.UnloadUnusedAssets ();
		stay_1 = Resources.Load("sspj/Export/assets/g_" + (level + 1) + "_stay_1_run_ssa");
		stay_2 = Resources.Load("sspj/Export/assets/g_" + (level + 1) + "_stay_2_run_ssa");
		stay_3 = Resources.Load("sspj/Export/assets/g_" + (level + 1) + "_stay_3_run_ssa" );
		walk = Resources.Load("sspj/Export/assets/g_" + (level + 1) + "_walk_run_ssa");
		attack_1 = Resources.Load("sspj/Export/assets/g_" + (level + 1) + "_attack_1_run_ssa" );
		attack_2 = Resources.Load("sspj/Export/assets/g_" + (level + 1) + "_attack_2_run_ssa" );
		mix = Resources.Load("sspj/Export/assets/g_" + (level + 1) + "_mix_run_ssa" );
		trans = Resources.Load("sspj/Export/assets/g_" + (level + 1) + "_trans_run_ssa");
	}
	public virtual void  GetSsStay1 (){
		if( _id == GIRAFFE_MAIN ){
			_sprite.Animation = (SsAnimation)stay_1;
		}
		else{
			cldr.localPosition = new Vector3(POS_STAY_1.x , POS_STAY_1.y , 0f );
			// The stay poses give the collider a z scale of 0, while walk and down use 1.
			cldr.localScale = new Vector3(SCALE_STAY_1.x , SCALE_STAY_1.y , 0f); 
			_sprite.Animation = (SsAnimation)sub_stay_1;
		}
		_sprite.AnimationFinished = null;
	}
	public virtual void  GetSsStay2 (){
		if( _id == GIRAFFE_MAIN ){
			// Resources.Load returns null for a missing asset, so a level without a second stay
			// pose falls back to the first.
			if( stay_2 == null ){
				GetSsStay1 ();
			}
			else{
				_sprite.Animation = (SsAnimation)stay_2;
			}
			
		}
		else{
			// The second sub stay reuses the first stay's collider placement.
			cldr.localPosition = new Vector3(POS_STAY_1.x , POS_STAY_1.y , 0f );
			cldr.localScale = new Vector3(SCALE_STAY_1.x , SCALE_STAY_1.y , 0f); 
			_sprite.Animation = (SsAnimation)sub_stay_2;
		}
		_sprite.AnimationFinished = null;
	}
	public virtual void  GetSsStay3 (){
		if( _id == GIRAFFE_MAIN ){
			if( stay_3 == null ){
				// Random.Range with int arguments excludes the max, so this picks 0 or 1 with even
				// odds; the second pose then falls back on its own when it is absent.
				int has_stay_num = Random.Range( 0 , 2 );
				switch( has_stay_num ){
				case 0:
					GetSsStay1 ();
					break;
				case 1:
					GetSsStay2 ();
					break;
				}	
			}
			else{
				_sprite.Animation = (SsAnimation)stay_3;	
			}
			
		}
		else{
			cldr.localPosition = new Vector3(POS_STAY_3.x , POS_STAY_3.y , 0f );
			cldr.localScale = new Vector3(SCALE_STAY_3.x , SCALE_STAY_3.y , 0f); 
			_sprite.Animation = (SsAnimation)sub_stay_3;
		}
		_sprite.AnimationFinished = null;
	}
	public virtual void  GetSsWalk (){
		if( _id == GIRAFFE_MAIN ){
			_sprite.Animation = (SsAnimation)walk;
		}
		else{
			cldr.localPosition = new Vector3(POS_WALK.x , POS_WALK.y , 0f );
			cldr.localScale = new Vector3(SCALE_WALK.x , SCALE_WALK.y , 1.0f); 
			_sprite.Animation = (SsAnimation)sub_walk;
		}
		_sprite.AnimationFinished = null;
	}
	public virtual void  GetSsAttack1 (){
		// Attack, mix and trans use only the main set and leave the collider alone.
		_sprite.Animation = (SsAnimation)attack_1;
		_sprite.AnimationFinished = null;
	}
	public virtual void  GetSsAttack2 (){
		_sprite.Animation = (SsAnimation)attack_2;
		_sprite.AnimationFinished = null;
	}
	public virtual void  GetSsMix (){
		_sprite.Animation = (SsAnimation)mix;
		_sprite.AnimationFinished = null;
	}
	public virtual void  GetSsTrans (){
		_sprite.Animation = (SsAnimation)trans;
		_sprite.AnimationFinished = null;
	}
	public virtual void  GetSsDamage (){
		// A zero x and y scale shrinks the collider to nothing during damage; this needs cldr,
		// which only non-main instances assign.
		cldr.localScale = new Vector3(0f , 0f , 1.0f) ; 
		_sprite.Animation = (SsAnimation)sub_damage;
		_sprite.AnimationFinished = null;
	}
	public virtual void  GetSsDown (){
		// The down pose moves the collider lower and makes it wide and short: 3 by 1.
		cldr.localPosition = new Vector3(POS_DOWN.x , POS_DOWN.y , 0f );
		cldr.localScale = new Vector3(SCALE_DOWN.x , SCALE_DOWN.y , 1.0f); 
		_sprite.Animation = (SsAnimation)sub_down;
		_sprite.AnimationFinished = null;
	}
}
