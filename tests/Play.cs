using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

// The game keeps its state in statics, so the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the program as a new run would and types the example's commands.</summary>
static class Play {
	public static readonly string[] Practice = { "wait 3.1", "tap 400 640", "tap 400 606", "wait 0.1" };
	public static readonly string[] TimeAttack = { "wait 3.1", "tap 400 640", "tap 400 790", "tap 205 625", "wait 0.1" };
	public const string Shot = "hold 675 1155 0.5";

	// Every static of the game and the stand-in, with its value at the start of the first run.
	static readonly Dictionary<FieldInfo, object> firstValues = typeof(Engine).Assembly.GetTypes()
		.Where(t => !t.ContainsGenericParameters)
		.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
		.Where(f => !f.IsLiteral && !f.IsInitOnly)
		.ToDictionary(f => f, f => f.GetValue(null));

	public static void Run(params string[] commands) {
		// A new run: the statics as they first were, and their lists emptied.
		foreach (KeyValuePair<FieldInfo, object> first in firstValues) {
			(first.Value as IList)?.Clear();
			(first.Value as IDictionary)?.Clear();
			first.Key.SetValue(null, first.Value);
		}
		Host.Start();
		Then(commands);
	}

	public static void Then(params string[] commands) {
		foreach (string c in commands) Host.Run(c);
	}

	public static bool Shows(string name) { return Engine.draws.Exists(d => d.name == name); }
	public static bool Logged(string line) { return Engine.log.Contains(line); }
	public static int Count(string line) { return Engine.log.FindAll(l => l == line).Count; }

	/// <summary>The text of the label drawn at this height (the HUD's score, best, time and distance).</summary>
	public static string Label(float y) { return Engine.draws.Find(d => d.kind == "label" && d.rect.y == y)?.name; }
}
