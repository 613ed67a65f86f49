/*
 * Top-level scene component: it sets up Data and WebMediator in Awake, quits through WebMediator
 * on the Android back or menu key, and handles the main screen's buttons. Buttons act only while
 * game_main.touch is set. Opening the book clears that flag, and BackToMain restores it after
 * destroying the book.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class Manager : MonoBehaviour {
	public STATE state = STATE.NONE;
	public GameMain game_main;
	private Book book;

	public virtual void  Awake (){
		Data.Init ();
		WebMediator.Install ();
		state = STATE.GAME_MAIN;
	}

	public virtual void  Update (){
		BackKey ();
	}
	public virtual void  BackKey (){
		if (Application.platform == RuntimePlatform.Android) {
			// Escape fires when the key is released, but Menu fires on every frame it is held.
			if (Input.GetKeyUp (KeyCode.Escape) || Input.GetKey (KeyCode.Menu)) {
				WebMediator.Quit(); 
			}		
		}
	}
	public virtual void  OnClickGiraffe (){
		if (game_main.touch && game_main.gm.giraffe.state != Giraffe.STATE.LEVEL_UP) {
			game_main.touch = false;
			PlayClickSE ();
			GameObject obj = Instantiate (Resources.Load ("prefab/Book")) as GameObject;
			book = (Book)obj.GetComponent (typeof(Book));
			book.Open (this);
		}
	}
	public virtual void  OnClickTweet (){
		if (game_main.touch) {
			PlayClickSE ();
			string str = Data.GetTweetStr ();
			WebMediator.DoTweet (str);
			game_main.gm.TweetGiraffeActive ();
		}
	}
	public virtual void  OnClickScreenShot (){
		
		if (game_main.touch) {
			PlayClickSE ();
			long now = System.DateTime.Now.Ticks;
			// The tick count names the file, and the gallery path is built under
			// persistentDataPath from that name.
			string filename = now + ".png";
			Application.CaptureScreenshot (filename);
			string filepath = Application.persistentDataPath + "/" + filename; 
			Debug.Log ("GIRAFFE : " + filepath);
			StartCoroutine (SaveGallery (filepath));
		}
	}
	// The capture is written at the end of the frame, so the gallery waits for the file.
	public virtual IEnumerator SaveGallery (string filepath){
		while (!System.IO.File.Exists (filepath)) yield return null;
		WebMediator.SaveGallery (filepath);
	}
	public virtual void  BackToMain (){
		PlayClickSE ();
		// This destroys the book that OnClickGiraffe opened, so it needs book to be set.
		Destroy (book.gameObject);
		book = null;
		Resources.UnloadUnusedAssets ();
		game_main.touch = true;
	}
	public virtual void  PlayClickSE (){
		game_main.PlayClick ();
	}
}
