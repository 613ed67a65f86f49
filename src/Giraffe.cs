// A food creature: shown at a random point of the field, it stays and wanders inside the area
// until the main creature kicks it down.
using UnityEngine;

[System.Serializable]
public class Giraffe : GiraffeSsData {

	[System.Serializable]
	public enum STATE {
		NONE = 0,
		STAY = 1,
		WALK = 2,
		DAMAGE = 3,
		DOWN = 4,
		ATTACK = 5,
		MIX = 6,
		LEVEL_UP = 7,
	}

	public STATE state = STATE.NONE;
	public GiraffeManager gm;
	/// <summary>
	/// Pixels a frame while walking.
	/// </summary>
	public float speed = 1;
	public Vector3 dest;

	public virtual void Run() {
		transform.position = RandomPoint();
		Show(true);
		Stay();
	}

	/// <summary>
	/// Halts and hides the creature; its own GameObject stays active so that its charge goes on.
	/// </summary>
	public virtual void Stop() {
		state = STATE.NONE;
		_sprite.Pause();
		Show(false);
	}

	public virtual void Show(bool show) {
		_sprite.gameObject.active = show;
		if (cldr != null) cldr.gameObject.active = show;
	}

	public virtual void Update() {
		if (state == STATE.WALK && MoveTo(dest)) Arrive();
	}

	public virtual void Arrive() {
		Stay();
	}

	public virtual void Stay() {
		state = STATE.STAY;
		int pose = Random.Range(0, 3);
		if (pose == 0) GetSsStay1();
		else if (pose == 1) GetSsStay2();
		else GetSsStay3();
		Play(1, delegate { Wander(); });
	}

	public virtual void Wander() {
		state = STATE.WALK;
		dest = RandomPoint();
		GetSsWalk();
		Play(0, null);
	}

	public virtual void Damage() {
		state = STATE.DAMAGE;
		GetSsDamage();
		Play(0, null);
	}

	public virtual void Down() {
		state = STATE.DOWN;
		GetSsDown();
		Play(1, null);
	}

	/// <summary>
	/// Plays the pose just set count times (0 loops), then calls finished.
	/// </summary>
	public virtual void Play(int count, SsSprite.AnimationCallback finished) {
		_sprite.PlayCount = count;
		_sprite.AnimationFinished = finished;
		_sprite.Play();
	}

	public virtual bool MoveTo(Vector3 point) {
		transform.position = Vector3.MoveTowards(transform.position, point, speed);
		return Vector3.Distance(transform.position, point) == 0;
	}

	public virtual Vector3 RandomPoint() {
		float x = Random.Range(gm.area_top_l.position.x, gm.area_top_r.position.x);
		float y = Random.Range(gm.area_bottom.position.y, gm.area_top_l.position.y);
		return new Vector3(x, y, 0);
	}
}
