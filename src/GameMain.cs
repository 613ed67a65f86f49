/*
 * Runs the main play screen. Start begins a BGM fade-in coroutine, sets the experience gauge from
 * the saved exp, starts the giraffe manager with food giraffes enabled, and only then turns on
 * running and touch. Each frame while both flags hold, a mouse or tap raycast that hits a child of
 * an object named giraffe is forwarded to gm.TouchFoodGiraffe. Sound effects share this object's
 * AudioSource, and the BGM object fades in, fades out, pauses or resumes.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GameMain : GameAbstruct {

	public bool running = false;
	
	public GiraffeManager gm;
	public Manager m;
	public AudioClip clip_mix;
	public AudioClip clip_touch;
	public GameObject bgm;
	
	public Gauge exp_gauge;

	public bool touch = false;
	
	public override void Start() {

		StartCoroutine(PlayBGM());
		
		exp_gauge.SetGaugeMax();
		// Gauge frames span 0..max, so saved exp is scaled to that range: exp 15 at level 0 with
		// max 300 gives 15*300/30 = 150.
		int exp = Data.exp * exp_gauge.max / Data.LEVEL_EXP[Data.level];
		exp_gauge.SetGauge(exp, false, false);
		exp_gauge.SetExpText(Data.exp, Data.LEVEL_EXP[Data.level]);
		
		gm.Run();	
		gm.FoodGiraffeEnable(true);
		
		running = true;
		touch = true;
	}
	
	public override void Update() {
		if (running && touch) TouchEvent();
	}
	
	public override void TouchEvent() {
		
		// Fires on the press and on every frame the button stays held, so holding over a giraffe
		// keeps touching it.
		if (Input.GetMouseButtonDown(0) || Input.GetMouseButton(0)) {
			
			Vector2 tap_point = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
			GameObject o = GetRaycastObj(Camera.main, tap_point);
			
			// Counts a hit only if its parent object is named giraffe; that parent is what gets
			// passed on.
			if (o != null && Data.level < Data.LEVEL_MAX && o.transform.parent.gameObject.name == "giraffe") {
				gm.TouchFoodGiraffe(o.transform.parent.gameObject);
			}
		
		}
	}
	

	/// <summary>
	/// PlayMix and PlayClick share one AudioSource: the same clip already playing is left alone,
	/// and a different clip is stopped and replaced.
	/// </summary>
	public override void PlayMix() {
		if (Data.volume_off == Data.NO) {
			if (this.audio.clip == clip_mix) {
				if (!this.audio.isPlaying) this.audio.Play();
			} else {
				this.audio.Stop();
				this.audio.clip = clip_mix;
				this.audio.Play();
			}
		}
	}
	
	public override void PlayClick() {
		if (Data.volume_off == Data.NO) {
			if (this.audio.clip == clip_touch) {
				if (!this.audio.isPlaying) this.audio.Play();
			} else {
				this.audio.Stop();
				this.audio.clip = clip_touch;
				this.audio.Play();
			}
		}
	}
	
	/// <summary>
	/// Fades in from 0.5 to 1 in 0.1 steps every 0.1 seconds, about half a second; nothing plays
	/// while volume_off is YES.
	/// </summary>
	public override IEnumerator PlayBGM() {
		if (Data.volume_off == Data.NO) {
			bgm.audio.volume = 0.5f;
			bgm.audio.Play();
			yield return new WaitForSeconds(0.1f);
			bgm.audio.volume = 0.6f;
			yield return new WaitForSeconds(0.1f);
			bgm.audio.volume = 0.7f;
			yield return new WaitForSeconds(0.1f);
			bgm.audio.volume = 0.8f;
			yield return new WaitForSeconds(0.1f);
			bgm.audio.volume = 0.9f;
			yield return new WaitForSeconds(0.1f);
			bgm.audio.volume = 1;
		}
	}

	
	public override IEnumerator StopBGM() {
		bgm.audio.volume = 0.9f;
		yield return new WaitForSeconds(0.1f);
		bgm.audio.volume = 0.8f;
		yield return new WaitForSeconds(0.1f);
		bgm.audio.volume = 0.7f;
		yield return new WaitForSeconds(0.1f);
		bgm.audio.volume = 0.6f;
		yield return new WaitForSeconds(0.1f);
		bgm.audio.volume = 0.5f;
		yield return new WaitForSeconds(0.1f);
		// Volume is restored to 1 after stopping so the next Play starts at full level.
		bgm.audio.Stop();
		bgm.audio.volume = 1;
	}
	
	public override void PauseBGM() {
		bgm.audio.Pause();
	}
	
	public override void ReplayBGM() {
		bgm.audio.Play();
	}
	

}
