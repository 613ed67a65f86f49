using UnityEngine;

[System.Serializable]
public class VolumeManager : MonoBehaviour
{
	public VolumeManager()
	{
	}

	/// <summary>
	/// Currently has no body.
	/// </summary>
	public virtual void ChangeVolume()
	{
	}
}
