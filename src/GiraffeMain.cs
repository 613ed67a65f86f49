// The main creature: stays in place, walks to the creature it is sent to, kicks it down or absorbs
// it, and grows at each level.
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class GiraffeMain : Giraffe {

	public Giraffe target;
	/// <summary>
	/// Creatures tapped while the main was busy, taken in turn.
	/// </summary>
	public List<Giraffe> next = new List<Giraffe>();

	public override void Run() {
		level = Data.level;
		SetGiraffeSsAnimation();
		target = null;
		next.Clear();
		Show(true);
		Stay();
	}

	/// <summary>
	/// Refused during a level up and for a creature already taken or waiting, as a held finger
	/// repeats the tap every frame.
	/// </summary>
	public virtual bool Attack(Giraffe food) {
		if (state == STATE.LEVEL_UP || food == target || next.Contains(food)) return false;
		if (target != null) next.Add(food);
		else Take(food);
		return true;
	}

	/// <summary>
	/// A downed creature is taken as an attacked one is; Arrive absorbs it.
	/// </summary>
	public virtual bool Mix(Giraffe food) {
		return Attack(food);
	}

	public virtual void RemoveNextAttackFood(int id) {
		next.RemoveAll(food => food._id == id);
	}

	public virtual void Take(Giraffe food) {
		target = food;
		if (gm.food_state[food._id] == GiraffeManager.FOOD_STATE.DOWN) food.state = STATE.MIX;
		else food.Damage();
		state = STATE.WALK;
		GetSsWalk();
		Play(0, null);
	}

	public override void Update() {
		if (target != null) dest = target.transform.position;
		base.Update();
	}

	public override void Arrive() {
		if (gm.food_state[target._id] == GiraffeManager.FOOD_STATE.DOWN) {
			state = STATE.MIX;
			GetSsMix();
			gm.game_main.PlayMix();
			Play(1, delegate { Mixed(); });
		} else {
			state = STATE.ATTACK;
			if (Random.Range(0, 2) == 0) GetSsAttack1();
			else GetSsAttack2();
			Play(1, delegate { Kicked(); });
		}
	}

	public virtual void Kicked() {
		gm.Down(target._id);
		target.Down();
		Next();
	}

	public virtual void Mixed() {
		Giraffe food = target;
		target = null;
		gm.Charge(food._id, GiraffeManager.CHARGE_MAX);
		gm.UpdateExp();
		if (state != STATE.LEVEL_UP) Next();
	}

	/// <summary>
	/// Takes the next waiting creature that is still up or down, else stays.
	/// </summary>
	public virtual void Next() {
		target = null;
		while (next.Count > 0) {
			Giraffe food = next[0];
			next.RemoveAt(0);
			GiraffeManager.FOOD_STATE s = gm.food_state[food._id];
			if (s == GiraffeManager.FOOD_STATE.ENABLE || s == GiraffeManager.FOOD_STATE.DOWN) {
				Take(food);
				return;
			}
		}
		Stay();
	}

	/// <summary>
	/// The main does not wander: it picks another stay pose.
	/// </summary>
	public override void Wander() {
		Stay();
	}

	public virtual IEnumerator LevelUp() {
		state = STATE.LEVEL_UP;
		gm.FoodGiraffeEnable(false);
		GetSsTrans();
		Play(1, null);
		while (_sprite.IsPlaying()) yield return null;
		level = Data.level;
		SetGiraffeSsAnimation();
		Gauge gauge = gm.game_main.exp_gauge;
		gauge.SetGauge(Data.exp * gauge.max / Data.LEVEL_EXP[Data.level], false, true);
		gauge.SetExpText(Data.exp, Data.GetNextExp());
		gm.FoodGiraffeEnable(true);
		Next();
	}
}
