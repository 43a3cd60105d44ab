// The host's part: starts the game on Title and runs it on typed commands, one a line (see README.md);
// `show` prints the screen. Its one argument is the score server's address.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// Runs the game from standard input. After Levels.Start builds Title, each input command is
// applied and then followed by one Engine.Frame, while show prints the scene without advancing
// time. The loop stops at the end of input or once Application.quit is set.
if (args.Length > 0)
	Levels.server = args[0];
Levels.Start();
string line;
while (!Application.quit && (line = Console.ReadLine()) != null)
{
	// Splits into at most two parts: the command word and the rest. An empty line gives an empty
	// command and falls to the unknown case.
	string[] words = line.Trim().Split(' ', 2);
	string argument = words.Length > 1 ? words[1] : "";
	switch (words[0])
	{
		case "mouse":
			float[] xy = argument.Split(' ').Select(float.Parse).ToArray();
			Input.mousePosition = new Vector3(xy[0], xy[1], 0.0f);
			break;
		case "press": Input.SetButton(true); break;
		case "release": Input.SetButton(false); break;
		case "key": Input.PressKey(argument); break;
		case "type": Input.Type(argument); break;
		case "wait":
			// Runs one frame fewer than seconds divided by 0.02, rounded to even, because the
			// frame after the switch completes the wait. So wait 1 gives 50 frames, and wait 0.01
			// rounds to 0 but still gives 1 frame.
			for (int i = 1; i < Math.Round(float.Parse(argument) / Time.deltaTime); i++)
				Engine.Frame();
			break;
		case "show": Show(); continue;
		default: Console.WriteLine("unknown command: " + line); continue;
	}
	Engine.Frame();
}
if (Application.quit)
	Console.WriteLine("The game quit.");

static void Show()
{
	Console.WriteLine("== " + Application.loadedLevelName);
	foreach (string block in Merge(Engine.roots, ""))
		Console.Write(block);
	foreach (string control in Engine.controls)
		Console.WriteLine("GUI " + control);
	if (Engine.sounds.Count > 0)
		Console.WriteLine("sounds: " + string.Join(", ", Engine.sounds));
	// Sounds are cleared after each show, so each show lists only the sounds played since the
	// previous one.
	Engine.sounds.Clear();
}

// Each active object with its children under it; alike objects are merged with a count.
static IEnumerable<string> Merge(IEnumerable<GameObject> objects, string indent) =>
	objects.Where(g => g.activeSelf).Select(g => Describe(g, indent)).GroupBy(block => block)
		.Select(same => same.Count() == 1 ? same.Key : same.Key.Insert(same.Key.IndexOf('\n'), " x" + same.Count()));

static string Describe(GameObject g, string indent)
{
	Transform t = g.transform;
	string text = indent + g.name + " at " + Round(t.position.x) + " " + Round(t.position.y);
	SpriteRenderer sprite = g.GetComponent<SpriteRenderer>();
	if (sprite && sprite.enabled && sprite.sprite)
		text += " sprite " + sprite.sprite.name;
	if (g.GetComponent<TextMesh>())
		text += " text \"" + g.GetComponent<TextMesh>().text + "\"";
	if (t.localScale.x != 1.0f || t.localScale.y != 1.0f)
		text += " scale " + Round(t.localScale.x) + " " + Round(t.localScale.y);
	Vector3 r = t.eulerAngles;
	// IEEERemainder brings each angle into -180..180, so 359.98 counts as 0, and only rotations of
	// at least 0.05 degrees are printed.
	if (new[] { r.x, r.y, r.z }.Any(a => Math.Abs(Math.IEEERemainder(a, 360.0)) >= 0.05))
		text += " rotation " + Round(r.x) + " " + Round(r.y) + " " + Round(r.z);
	return text + "\n" + string.Concat(Merge(Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i).gameObject), indent + "  "));
}

static string Round(float f) => Math.Round(f, 1).ToString();
