// Plays the Unity player's part for the water game: builds its scene, runs frames at 60 per
// second and reads one command a line from standard input (see README).
using System;
using System.Globalization;
using UnityEngine;

EngineHost.Reset();
WaterScene.Build();
EngineHost.Step();
Console.WriteLine(WaterScene.Status());

string line;
while (!EngineHost.quitRequested && (line = Console.ReadLine()) != null) {
	string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	if (a.Length == 0) continue;
	try {
		switch (a[0]) {
		case "tap": EngineHost.Touch(Number(a[1]), Number(a[2])); break;
		case "click": EngineHost.Click(Number(a[1]), Number(a[2])); break;
		case "frames": EngineHost.Frames(int.Parse(a[1]) - 1); break;
		case "play": WaterGameSystemData.Instance.Pause(false); break;
		case "pause": WaterGameSystemData.Instance.Pause(); break;
		case "start": Button<titleButton>().OnStartGame(); break;
		case "back": Button<returnButton>().EscapeSequence(); break;
		case "quit": Button<quitButton>().OnClickQuit(); break;
		default: Console.WriteLine("unknown command: " + line); continue;
		}
	} catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is NullReferenceException) {
		Console.WriteLine("cannot do: " + line);
		continue;
	}
	EngineHost.Step();
	Console.WriteLine(WaterScene.Status());
}
// When input ends, the player runs on until what the last command started has finished (at most two seconds).
for (int i = 0; i < 120 && !EngineHost.quitRequested; i++) EngineHost.Step();

static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

static T Button<T>() where T : UnityEngine.Object { return (T)UnityEngine.Object.FindObjectOfType(typeof(T)); }
