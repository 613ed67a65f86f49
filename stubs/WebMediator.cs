// Stand-in for the phone's native bridge and its ad service, which are not rebuilt: each call prints
// what the phone would do; the gallery is a folder under persistentDataPath.
using System.IO;
using UnityEngine;

public static class WebMediator {

	public static void Install() {
		Debug.Log("WebMediator installed");
	}

	public static void PreloadNendWeb() {
		Debug.Log("ad banner shows");
	}

	public static void RemoveNendWeb() {
		Debug.Log("ad banner goes");
	}

	public static void DoTweet(string text) {
		Debug.Log("share sheet: " + text);
	}

	public static void SaveGallery(string path) {
		string gallery = Path.Combine(Application.persistentDataPath, "gallery");
		Directory.CreateDirectory(gallery);
		string saved = Path.Combine(gallery, Path.GetFileName(path));
		File.Copy(path, saved, true);
		Debug.Log("saved to gallery " + saved);
	}

	/// <summary>
	/// Ends the program once the frame is over.
	/// </summary>
	public static void Quit() {
		Engine.quit = true;
	}
}
