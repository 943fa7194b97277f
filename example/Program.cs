// Does the host's part that Unity plays: starts in scene 0 and runs 60 frames a second of game time
// as the typed lines ask, then prints what a player would see and hear.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DarkTonic.MasterAudio;
using UnityEngine;

Scenes.Register();
Engine.LoadLevel(0);
string line;
while ((line = System.Console.ReadLine()) != null) {
	var words = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
	if (words.Length == 0) continue;
	try {
		if (words[0] == "start") {
			// The title's start button.
			GameManager.Instance.StartTime();
			LoadingScreenManager.targetScene = 2;
			LoadingScreenManager.Instance.ShowLoadingScreen();
		} else if (words[0] == "load") {
			Engine.LoadLevel(int.Parse(words[1]));
		} else {
			float seconds = 0;
			var keys = new List<KeyCode>();
			foreach (var word in words)
				if (float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out var s)) seconds = s;
				else keys.Add(System.Enum.Parse<KeyCode>(word));
			Engine.Press(keys.ToArray());
			for (int i = 0; i < System.Math.Max(1, (int)System.Math.Round(seconds * 60)); i++) Engine.Frame(1 / 60f);
			Engine.Release(keys.ToArray());
		}
	} catch (System.Exception e) {
		System.Console.WriteLine(line + ": " + e.Message);
		continue;
	}
	System.Console.WriteLine("> " + line);
	var player = Object.FindObjectOfType<Player>();
	System.Console.WriteLine("scene " + Application.loadedLevel
		+ (player ? " | HP " + Player.playerHP + " | player at " + player.transform.position : "")
		+ " | kills " + GameManager.kills + " | run time " + GameManager.gameTime.ToString("0.0", CultureInfo.InvariantCulture) + " s");
	foreach (var label in Engine.Live<UILabel>().Where(l => l.text != "")) System.Console.WriteLine("  " + label.name + ": " + label.text);
	foreach (var sprite in Engine.Live<UI2DSprite>().Where(s => s.color.a > 0))
		System.Console.WriteLine("  " + sprite.name + ": colour " + sprite.color.r + " " + sprite.color.g + " " + sprite.color.b);
	foreach (var text in GUI.shown) System.Console.WriteLine("  " + text.Replace("\n", " "));
	if (MasterAudio.played.Count > 0) System.Console.WriteLine("  sounds: " + string.Join(", ", MasterAudio.played));
	MasterAudio.played.Clear();
}
