// The start: a console host that does the engine's part. It loads the scene, runs the game at about
// 60 frames a second of real time and takes typed commands, one a line, from standard input, until
// WebMediator.Quit or the end of the input.
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

public static class Host {
	public const string USAGE = "commands: tap X Y | click OBJECT METHOD | back | wait SECONDS | show";

	public static void Main() {
		System.Console.WriteLine(USAGE);
		Scene.Load();
		var lines = new BlockingCollection<string>();
		new Thread(() => {
			string line;
			while ((line = System.Console.ReadLine()) != null) lines.Add(line);
			lines.CompleteAdding();
		}) { IsBackground = true }.Start();
		System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
		int frames = 1;
		while (!Engine.quit) {
			string line;
			if (frames == 0 && lines.TryTake(out line)) frames = Command(line);
			else if (frames == 0 && lines.IsCompleted) break;
			Engine.Frame();
			if (frames > 0) frames--;
			long ahead = (long)Engine.frame * 1000 / Engine.FPS - clock.ElapsedMilliseconds;
			if (ahead > 0) Thread.Sleep((int)ahead);
		}
	}

	/// <summary>
	/// Applies one command before the next frame and returns how many frames run before the next command.
	/// </summary>
	public static int Command(string line) {
		string[] w = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
		string verb = w.Length == 0 ? "" : w[0];
		float x, y;
		if (verb == "tap" && w.Length == 3 && float.TryParse(w[1], out x) && float.TryParse(w[2], out y)) {
			Input.touch = true;
			Input.mousePosition = new Vector3(x, y, 0);
		} else if (verb == "click" && w.Length == 3) {
			GameObject o = GameObject.Find(w[1]);
			if (o == null) Debug.Log("no active object " + w[1]);
			else o.SendMessage(w[2]);
		} else if (verb == "back" && w.Length == 1) {
			Input.keys.Add(KeyCode.Escape);
		} else if (verb == "wait" && w.Length == 2 && float.TryParse(w[1], out x)) {
			return System.Math.Max(1, (int)(x * Engine.FPS));
		} else if (verb == "show" && w.Length == 1) {
			System.Console.Write(Engine.Render());
		} else {
			System.Console.WriteLine(USAGE);
		}
		return 1;
	}
}
