// Stand-in for the SpriteStudio plug-in's sprite player, which is not here: clips are blank
// placeholders (the art is missing), played frame by frame, one frame each engine frame.
using UnityEngine;

public enum SsAnimePlayDirection {
	forward,
	reverse,
}

public class SsAssetDatabase : Object {
}

/// <summary>
/// A blank placeholder clip: a name and a frame count.
/// </summary>
public class SsAnimation : Object {
	public int frames;

	public SsAnimation(string name, int frames) {
		this.name = name;
		this.frames = frames;
	}
}

public class SsSprite : MonoBehaviour {
	public delegate void AnimationCallback(SsSprite sprite);

	SsAnimation _animation;
	public float _animeFrame;
	public float _endAnimeFrame;
	/// <summary>
	/// How many times the clip plays to its end frame; 0 loops.
	/// </summary>
	public int PlayCount;
	public SsAnimePlayDirection PlayDirection;
	/// <summary>
	/// Called when the end frame is reached the last time of the play count.
	/// </summary>
	public AnimationCallback AnimationFinished;
	bool playing;
	int played;

	public SsAnimation Animation {
		get { return _animation; }
		set {
			_animation = value;
			_animeFrame = 0;
			_endAnimeFrame = value.frames - 1;
		}
	}

	public void Play() {
		playing = true;
		played = 0;
	}

	public void Pause() {
		playing = false;
	}

	public bool IsPlaying() {
		return playing;
	}

	public void SetPlayDirection(SsAnimePlayDirection direction, bool keepFrame) {
		PlayDirection = direction;
		if (!keepFrame) _animeFrame = direction == SsAnimePlayDirection.forward ? 0 : _animation.frames - 1;
	}

	public virtual void Update() {
		if (!playing) return;
		int step = PlayDirection == SsAnimePlayDirection.forward ? 1 : -1;
		_animeFrame += step;
		if (step * (_animeFrame - _endAnimeFrame) < 0) return;
		_animeFrame = _endAnimeFrame;
		if (PlayCount == 0 || ++played < PlayCount) {
			_animeFrame = step > 0 ? 0 : _animation.frames - 1;
		} else {
			playing = false;
			if (AnimationFinished != null) AnimationFinished(this);
		}
	}

	public override string Describe() {
		return _animation == null ? null : "clip " + _animation.name + " frame " + _animeFrame;
	}
}
