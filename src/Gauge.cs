/*
 * Uses an SsSprite animation as a progress bar, with the animation frame as the gauge value.
 * SetGauge either jumps to a frame or plays once toward it. A reverse play installs
 * ReverseFinished, which restores forward direction and clears the callback when it ends.
 */
using UnityEngine;

[System.Serializable]
public class Gauge : MonoBehaviour {

	// Sprite
	public SsAssetDatabase _ssDataBase;
	public SsSprite _sprite;
	public int min;
	public int max = 300;
	
	public TextMesh exp_text;

	public virtual void Start() {
		
	}
	
	public virtual void SetGaugeMax() {
		
	}
	
	public virtual void SetExpText(int exp, int exp_max) {
		// At the top level no threshold applies, so -/- is shown.
		if (Data.level+1 < Data.LEVEL_MAX) exp_text.text = exp + "/" + exp_max;
		else exp_text.text = "-/-";
	}
	
	public virtual void SetGauge(int val, bool immediate, bool reverse) {
		if (immediate) {
			_sprite._animeFrame = val;
	        _sprite.AnimationFinished = null;
		} else {
			_sprite.PlayCount = 1;
			// Plays once from the current frame toward val.
			_sprite._endAnimeFrame = val;
	        
			if (!reverse) {
		        if (_sprite.PlayDirection != SsAnimePlayDirection.forward) _sprite.PlayDirection = SsAnimePlayDirection.forward;
				_sprite.AnimationFinished = null;
				if (!_sprite.IsPlaying()) _sprite.Play();
			} else {
				_sprite.SetPlayDirection(SsAnimePlayDirection.reverse, true);
				_sprite.AnimationFinished = delegate { ReverseFinished(); };
				if (!_sprite.IsPlaying()) _sprite.Play();
			}
		}
	}
	
	public virtual void ReverseFinished() {
		_sprite.SetPlayDirection(SsAnimePlayDirection.forward, true);
		_sprite.AnimationFinished = null;
	}
	
}
