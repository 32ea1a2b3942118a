// Stand-in for the Unity engine: immediate-mode GUI that records what OnGUI draws, so the start can print it.
namespace UnityEngine
{
	public static class GUI
	{
		public static GUISkin skin;
		public static Matrix4x4 matrix;

		internal static void Record(string kind, Rect rect, string text) =>
			Engine.Drawn.Add(new Drawing { owner = Engine.drawer, kind = kind, rect = rect, text = text, rotation = matrix.rotation });

		public static void Label(Rect rect, string text) => Record("label", rect, text);
		public static void DrawTexture(Rect rect, Texture texture) => Record("texture", rect, texture?.name);

		/// <summary>Returns the text typed into the field since the last frame, cut to maxLength, else the text given.</summary>
		public static string TextField(Rect rect, string text, int maxLength)
		{
			if (Engine.typed != null)
			{
				text = Engine.typed.Length > maxLength ? Engine.typed.Substring(0, maxLength) : Engine.typed;
				Engine.typed = null;
			}
			Record("field", rect, text);
			return text;
		}
	}

	public static class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivot) => GUI.matrix = new Matrix4x4 { rotation = GUI.matrix.rotation + angle, pivot = pivot };
	}

	public class GUILayoutOption { }

	/// <summary>Layout is not computed: every element is recorded with the rect of its area.</summary>
	public static class GUILayout
	{
		static Rect area;
		public static void BeginArea(Rect rect) => area = rect;
		public static void EndArea() { }
		public static void BeginHorizontal() { }
		public static void EndHorizontal() { }
		public static GUILayoutOption Width(float width) => new GUILayoutOption();
		public static GUILayoutOption Height(float height) => new GUILayoutOption();
		public static void Label(string text, params GUILayoutOption[] options) => GUI.Record("label", area, text);

		/// <summary>True on the frame that the start clicks this label.</summary>
		public static bool Button(string text, params GUILayoutOption[] options)
		{
			GUI.Record("button", area, text);
			return text == Engine.clickLabel;
		}
	}
}
