/*
 * Component with one overridable ChangeVolume hook, empty here.
 */
using UnityEngine;

[System.Serializable]
public class VolumeManager : MonoBehaviour
{
	public virtual void ChangeVolume()
	{
	}
}
