// Stand-in for the engine's immediate-mode GUI: GUI, GUIStyle, GUIStyleState, GUIUtility; what is drawn each frame is recorded for the host.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIStyleState
	{
		public Texture2D background;
	}

	public class GUIStyle
	{
		public string name = string.Empty;
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyle() { }
		public GUIStyle(string name) { this.name = name; }
	}

	/// <summary>One thing drawn in a frame: kind (Box, Button, DrawTexture, GUITexture), rect from the top-left, style name, text, rotation in degrees.</summary>
	public class Drawn
	{
		public string kind, style, text;
		public Rect rect;
		public float rotation;
		public override string ToString()
		{
			return kind + " " + rect + (style != "" ? " [" + style + "]" : "") + (text != "" ? " \"" + text + "\"" : "") + (Math.Abs(rotation) > 0.01f ? " rot " + rotation.ToString("0.0") : "");
		}
	}

	public static class GUI
	{
		public static Matrix4x4 matrix = Matrix4x4.identity;
		internal static List<Drawn> drawn = new List<Drawn>();
		internal static Vector2? click;

		static void Record(string kind, Rect r, string text, GUIStyle style)
		{
			float rot = (float)(Math.Atan2(matrix.m10, matrix.m00) * 180 / Math.PI);
			drawn.Add(new Drawn { kind = kind, rect = r, text = text ?? "", style = style == null ? "" : style.name, rotation = rot });
		}
		public static void Box(Rect position, string text, GUIStyle style) { Record("Box", position, text, style); }
		public static bool Button(Rect position, string text) { return Button(position, text, null); }
		/// <summary>True for the first button drawn this frame under the host's click.</summary>
		public static bool Button(Rect position, string text, GUIStyle style)
		{
			Record("Button", position, text, style);
			if (click.HasValue && position.Contains(click.Value))
			{
				click = null;
				return true;
			}
			return false;
		}
		public static void DrawTexture(Rect position, Texture image) { Record("DrawTexture", position, image == null ? "" : image.name, null); }
	}

	public static class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			GUI.matrix = Matrix4x4.Translate(pivotPoint) * Matrix4x4.RotateZ(angle) * Matrix4x4.Translate(-(Vector3)pivotPoint) * GUI.matrix;
		}
	}
}
