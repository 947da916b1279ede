// Stand-in for Unity's immediate-mode GUI: nothing is rendered. Each call records what it draws in the frame
// (Engine.draws), and a button maps its rect through GUI.matrix to test the host's click or held pointer.
using System;

namespace UnityEngine {
	public enum EventType { Repaint }

	public class Event {
		public static Event current = new Event();
		public EventType type = EventType.Repaint;
	}

	public class GUIStyle {
		public string name;
	}

	/// <summary>One thing drawn in a frame: a texture, a label or a button, with its rect in GUI units.</summary>
	public class Draw {
		public string kind, name;
		public Rect rect;
		public override string ToString() { return kind + " " + name + " " + rect; }
	}

	public static class GUI {
		public static Matrix4x4 matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(1, 1, 1));

		public static void DrawTexture(Rect position, Texture image) { Record("texture", image.name, position); }
		public static void Label(Rect position, string text, GUIStyle style) { Record("label", text, position); }

		/// <summary>True once for a click inside it; the click is then taken.</summary>
		public static bool Button(Rect position, string text, GUIStyle style) {
			Record("button", style.name, position);
			if (!Inside(position, Input.click)) return false;
			Input.click = null;
			return true;
		}

		/// <summary>True every frame that the pointer is held inside it.</summary>
		public static bool RepeatButton(Rect position, string text, GUIStyle style) {
			Record("button", style.name, position);
			return Inside(position, Input.held);
		}

		static void Record(string kind, string name, Rect rect) { Engine.draws.Add(new Draw { kind = kind, name = name, rect = rect }); }

		static bool Inside(Rect r, Vector2? point) {
			if (point == null) return false;
			Vector3 a = matrix.MultiplyPoint(new Vector3(r.x, r.y, 0)), b = matrix.MultiplyPoint(new Vector3(r.x + r.width, r.y + r.height, 0));
			Vector2 p = point.Value;
			return Math.Min(a.x, b.x) <= p.x && p.x < Math.Max(a.x, b.x) && Math.Min(a.y, b.y) <= p.y && p.y < Math.Max(a.y, b.y);
		}
	}
}
