/*
 * Fits a fixed design resolution onto the real screen. Awake saves the anchor's starting scale and
 * swaps width and height when portrait is set. It then passes them to CalcAspect, whose
 * letterboxed or pillarboxed viewport rect goes to every camera in fixedCamera. CalcAspect also
 * shrinks the anchor and stores the pixel scale in the static resolutionScale. FitScreenSize
 * separately multiplies the anchor's position by a screen-derived factor.
 */
using UnityEngine;

[System.Serializable]
public class Aspects : MonoBehaviour {
	
	public int fixWidth = 320;
	public int fixHeight = 480;
	public bool portrait = false;

	public Camera[] fixedCamera = new Camera[1];
	public UIAnchor anchor;

	[System.NonSerialized]
	public static float resolutionScale = -1;
	public Vector3 default_scale;
	public float scale = 1;
	
	public virtual void Awake() {
		default_scale = anchor.transform.localScale;
		int w = !portrait ? fixWidth : fixHeight;
		int h = !portrait ? fixHeight : fixWidth;
		if (fixedCamera != null) {
			Rect rect = CalcAspect(w, h, resolutionScale);
			for (int i = 0; i < fixedCamera.Length; i++) fixedCamera[i].rect = rect;
		}
	}
	
	/// <summary>
	/// Compares the design aspect with the screen's. For 320x480 (0.667) on a 1080x1920 screen
	/// (0.5625), scale is 0.84375, so the rect keeps full width with height 0.844 centred at y
	/// 0.078, and res_scale is 1080/320 = 3.375.
	/// </summary>
	public virtual Rect CalcAspect(float w, float h, float res_scale) {

		var orgAspect = w / h;
		var actAspect = (float)Screen.width / Screen.height;
		scale = actAspect / orgAspect;
		
		var fit = new Rect(0, 0, 1, 1);

		// Each call multiplies the anchor's current scale again by orgAspect/actAspect, so
		// repeated calls compound; default_scale holds the value from before Awake's call.
		Vector3 anchorScale = anchor.transform.localScale;
		anchorScale.x = anchorScale.x * (orgAspect/actAspect);
		anchorScale.y = anchorScale.y * (orgAspect/actAspect);
		anchor.transform.localScale = anchorScale;
		
		if (scale < 1) {
			fit.x = 0; fit.width = 1;
			fit.y = (1 - scale) / 2; fit.height  = scale;
			res_scale = Screen.width / w;
		} else {
			// The screen is wider than the design, so scale is inverted to stay at most 1 and
			// becomes the centred width fraction, with the height filling the screen.
			scale = 1/scale;
			fit.x = (1 - scale) / 2; fit.width = scale;
			fit.y = 0; fit.height  = 1;
			res_scale = Screen.height / h;
		}
		resolutionScale = res_scale;
		return fit;		
	}
	
	public virtual void FitScreenSize() {

		// Screen size is divided by this object's scale, then both axes are clamped to the smaller
		// one; z stays 1, so the anchor's z position is unchanged.
		Vector3 expectedSize = new Vector3(Screen.width / transform.localScale.x
		                                   , Screen.height / transform.localScale.y
		                                   , 1f);
		if (expectedSize.x > expectedSize.y) { expectedSize.x = expectedSize.y; }
		else if (expectedSize.y > expectedSize.x) { expectedSize.y = expectedSize.x; }

		Debug.Log(anchor.transform.position.x);
		Debug.Log(expectedSize.x);
		Vector3 anchorPosition = anchor.transform.position;
		anchorPosition.x = anchorPosition.x * expectedSize.x;
		anchorPosition.y = anchorPosition.y * expectedSize.y;
		anchorPosition.z = anchorPosition.z * expectedSize.z;
		anchor.transform.position = anchorPosition;
		Debug.Log(anchor.transform.position.x);
		
	}

}
