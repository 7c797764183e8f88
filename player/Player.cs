using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// Does the Unity player's part and no more: creates the GameObject with Main, runs frames at a
/// fixed 1/30 s and feeds them the script's input. After each command it describes the screen:
/// scene and state, the texts with their screen positions, each touchable rectangle and the
/// sounds playing.
/// </summary>
public class Player
{
	/// <param name="prefsPath">Where PlayerPrefs are kept, so a second run sees what the first saved.</param>
	/// <param name="pricesUrl">Address of the remote price list (http:// or file://), or null.</param>
	public Player(int width, int height, string prefsPath, string pricesUrl, bool admin, bool signedIn)
	{
		Screen.SetResolution(width, height, true);
		PlayerLoop.PlayerPrefsPath = prefsPath;
		HostServices.Install(signedIn, "Player1");
		GameObject go = new GameObject("Main");
		global::Main main = go.AddComponent<global::Main>();
		main.AdminMode = admin;
		main.PrizesInformationsUrl = pricesUrl ?? "";
	}

	public bool Quit { get { return PlayerLoop.QuitRequested; } }

	void Frame(params Touch[] touches) { Frame(touches, null); }

	void Frame(Touch[] touches, KeyCode[] keys)
	{
		if (Quit) return;
		PlayerLoop.SetInput(touches, keys, 0f);
		PlayerLoop.RunFrame();
	}

	static Touch MakeTouch(Vector2 pos, Vector2 delta, TouchPhase phase)
	{
		return new Touch { fingerId = 0, position = pos, deltaPosition = delta, phase = phase, tapCount = 1, deltaTime = PlayerLoop.FrameTime };
	}

	public void Wait(int frames)
	{
		for (int i = 0; i < frames; i++) Frame();
	}

	public void Tap(float x, float y)
	{
		Vector2 p = new Vector2(x, y);
		Frame(MakeTouch(p, Vector2.zero, TouchPhase.Began));
		Frame(MakeTouch(p, Vector2.zero, TouchPhase.Ended));
	}

	/// <summary>Taps the text shown on screen that equals the label (case ignored), else the centre of the touch area of that name.</summary>
	public bool TapText(string label)
	{
		foreach (KeyValuePair<string, Vector2> t in Texts())
		{
			if (string.Equals(t.Key.Trim(), label, StringComparison.OrdinalIgnoreCase))
			{
				Tap(t.Value.x, t.Value.y);
				return true;
			}
		}
		foreach (KeyValuePair<string, Rect> r in TouchRects())
		{
			if (r.Key == label)
			{
				Tap(r.Value.center.x, r.Value.center.y);
				return true;
			}
		}
		return false;
	}

	public void Drag(float x1, float y1, float x2, float y2, int frames)
	{
		frames = Math.Max(frames, 2);
		Vector2 from = new Vector2(x1, y1), to = new Vector2(x2, y2), last = from;
		Frame(MakeTouch(from, Vector2.zero, TouchPhase.Began));
		for (int i = 1; i < frames - 1; i++)
		{
			Vector2 p = Vector2.Lerp(from, to, i / (float)(frames - 1));
			Frame(MakeTouch(p, p - last, TouchPhase.Moved));
			last = p;
		}
		Frame(MakeTouch(to, to - last, TouchPhase.Ended));
	}

	public void Hold(float x, float y, int frames)
	{
		Vector2 p = new Vector2(x, y);
		Frame(MakeTouch(p, Vector2.zero, TouchPhase.Began));
		for (int i = 1; i < frames - 1; i++) Frame(MakeTouch(p, Vector2.zero, TouchPhase.Stationary));
		Frame(MakeTouch(p, Vector2.zero, TouchPhase.Ended));
	}

	public void Back()
	{
		Frame(new Touch[0], new[] { KeyCode.Escape });
	}

	public void Resize(int width, int height)
	{
		Screen.SetResolution(width, height, true);
		Frame();
	}

	/// <summary>Ends the run as the host closing the app does: Unity quits after this frame.</summary>
	public void Exit()
	{
		Application.Quit();
		PlayerLoop.RunFrame();
	}

	public string SceneName
	{
		get { IScene s = global::Main.m_sceneManager.getCurrentScene(); return s == null ? "none" : s.GetType().Name; }
	}

	public string StateName
	{
		get
		{
			IScene s = global::Main.m_sceneManager.getCurrentScene();
			StateMachine m = s == global::Main.m_menuScene ? global::Main.m_menuScene.m_stateMachine : s == global::Main.m_gameScene ? global::Main.m_gameScene.m_stateMachine : null;
			return m == null || m.getCurrentState() == null ? "none" : m.getCurrentState().GetType().Name;
		}
	}

	public List<KeyValuePair<string, Vector2>> Texts()
	{
		List<KeyValuePair<string, Vector2>> texts = new List<KeyValuePair<string, Vector2>>();
		foreach (FFontEngine engine in FFontEngine.s_liveEngines.ToArray()) engine.collectScreenTexts(texts);
		return texts;
	}

	public List<KeyValuePair<string, Rect>> TouchRects()
	{
		List<KeyValuePair<string, Rect>> rects = new List<KeyValuePair<string, Rect>>();
		foreach (FEntityEngine engine in FEntityEngine.s_liveEngines.ToArray()) engine.collectTouchRects(rects);
		return rects;
	}

	public string Describe()
	{
		StringBuilder sb = new StringBuilder();
		sb.AppendFormat(CultureInfo.InvariantCulture, "== frame {0} scene {1} state {2}{3}\n", Time.frameCount, SceneName, StateName, Quit ? " (quit)" : "");
		List<KeyValuePair<string, Vector2>> shown = new List<KeyValuePair<string, Vector2>>();
		foreach (KeyValuePair<string, Vector2> t in Texts())
		{
			// A drop shadow draws the same text again a pixel or two away: it is listed once.
			if (shown.Exists(o => o.Key == t.Key && (o.Value - t.Value).sqrMagnitude < 10f)) continue;
			shown.Add(t);
			if (t.Key.Trim().Length > 0) sb.AppendFormat(CultureInfo.InvariantCulture, "  text \"{0}\" at {1:F0} {2:F0}\n", t.Key.Replace("\n", "\\n"), t.Value.x, t.Value.y);
		}
		foreach (KeyValuePair<string, Rect> r in TouchRects())
		{
			sb.AppendFormat(CultureInfo.InvariantCulture, "  touch {0} x {1:F0}..{2:F0} y {3:F0}..{4:F0}\n", r.Key, r.Value.xMin, r.Value.xMax, r.Value.yMin, r.Value.yMax);
		}
		foreach (FSound s in global::Main.m_soundEngine.m_sounds)
		{
			if (s.alive) sb.AppendFormat("  sound {0}{1}\n", s.clip == null ? "?" : s.clip.name, s.volume == 0f ? " (muted)" : "");
		}
		return sb.ToString();
	}

	/// <summary>Runs one script line; false when the line is not a command.</summary>
	public bool Run(string line)
	{
		List<string> words = Split(line);
		if (words.Count == 0 || words[0].StartsWith("#")) return true;
		Func<int, float> f = i => float.Parse(words[i], CultureInfo.InvariantCulture);
		switch (words[0])
		{
			case "wait": Wait((int)f(1)); break;
			case "tap":
				if (words.Count == 2) { if (!TapText(words[1])) Console.WriteLine("nothing named \"" + words[1] + "\" on screen"); }
				else Tap(f(1), f(2));
				break;
			case "drag": Drag(f(1), f(2), f(3), f(4), (int)f(5)); break;
			case "hold": Hold(f(1), f(2), (int)f(3)); break;
			case "back": Back(); break;
			case "resize": Resize((int)f(1), (int)f(2)); break;
			case "quit": Exit(); break;
			default: return false;
		}
		return true;
	}

	static List<string> Split(string line)
	{
		List<string> words = new List<string>();
		int i = 0;
		while (i < line.Length)
		{
			if (char.IsWhiteSpace(line[i])) { i++; continue; }
			int end;
			if (line[i] == '"') { end = line.IndexOf('"', i + 1); if (end < 0) end = line.Length; words.Add(line.Substring(i + 1, end - i - 1)); i = end + 1; }
			else { end = i; while (end < line.Length && !char.IsWhiteSpace(line[end])) end++; words.Add(line.Substring(i, end - i)); i = end; }
		}
		return words;
	}

	/// <summary>
	/// player [--screen WxH] [--prefs FILE] [--prices URL] [--admin] [--signed-in] [SCRIPT]
	/// Script lines (or standard input): wait N | tap X Y | tap "TEXT" or tap NAME (a touch area) | drag X1 Y1 X2 Y2 N |
	/// hold X Y N | back | resize W H | quit. Coordinates are screen pixels from the bottom left.
	/// </summary>
	public static int Main(string[] args)
	{
		int width = 800, height = 480;
		string prefs = "PlayerPrefs.json", prices = null, script = null;
		bool admin = false, signedIn = false;
		for (int i = 0; i < args.Length; i++)
		{
			switch (args[i])
			{
				case "--screen": string[] wh = args[++i].Split('x'); width = int.Parse(wh[0]); height = int.Parse(wh[1]); break;
				case "--prefs": prefs = args[++i]; break;
				case "--prices": prices = args[++i]; break;
				case "--admin": admin = true; break;
				case "--signed-in": signedIn = true; break;
				default: script = args[i]; break;
			}
		}
		Player player = new Player(width, height, prefs, prices, admin, signedIn);
		player.Wait(1);
		Console.Write(player.Describe());
		TextReader input = script == null ? Console.In : new StreamReader(script);
		string line;
		while (!player.Quit && (line = input.ReadLine()) != null)
		{
			if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
			Console.WriteLine("> " + line.Trim());
			if (!player.Run(line)) Console.WriteLine("unknown command: " + line);
			Console.Write(player.Describe());
		}
		if (!player.Quit) player.Exit();
		return PlayerLoop.Exceptions.Count == 0 ? 0 : 1;
	}
}
