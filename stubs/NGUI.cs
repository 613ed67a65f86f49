// Stand-in for the NGUI plug-in's widgets, which are not here: only what src/ uses.
using UnityEngine;

public class UISprite : MonoBehaviour {
	public string spriteName;
	public Color color = new Color(1, 1, 1, 1);

	public override string Describe() {
		return "sprite " + spriteName + " alpha " + color.a;
	}
}

public class UIAnchor : MonoBehaviour {
}
