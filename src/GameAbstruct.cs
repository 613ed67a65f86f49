using UnityEngine;

[System.Serializable]
public class GameAbstruct : MonoBehaviour
{
	public GameAbstruct()
	{
	}

	/// <summary>
	/// Returns the collider object nearest the screen point, or null when the ray hits nothing.
	/// </summary>
	public virtual GameObject GetRaycastObj(Camera c, Vector2 pos)
	{
		var hit = default(RaycastHit);
		RaycastHit hit1 = hit;
		var ray = c.ScreenPointToRay((Vector3)pos);
		bool flag = Physics.Raycast(ray, out hit1);
		return flag ? hit1.collider.gameObject : null;
	}
}
