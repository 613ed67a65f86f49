/*
 * Base component with overridable hooks for input, clicks and background music, all empty here,
 * plus a screen-point raycast helper.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GameAbstruct : MonoBehaviour
{
	public virtual GameObject GetRaycastObj(Camera c, Vector2 pos)
	{
		RaycastHit hit;
		var ray = c.ScreenPointToRay(pos);
		// Returns the GameObject whose collider the ray from the screen point hits first, or null
		// when nothing is hit.
		return Physics.Raycast(ray, out hit) ? hit.collider.gameObject : null;
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void TouchEvent()
	{
	}

	public virtual void PlayMix()
	{
	}

	public virtual void PlayClick()
	{
	}

	public virtual IEnumerator PlayBGM()
	{
		yield break;
	}

	public virtual IEnumerator StopBGM()
	{
		yield break;
	}

	public virtual void PauseBGM()
	{
	}

	public virtual void ReplayBGM()
	{
	}
}
