// A stand-in of the Unity engine: input, the immediate GUI and WWW. The host sets the input; the GUI
// keeps the controls drawn in a frame for the host to show.
using System.Net;
using System.Net.Http;

namespace UnityEngine
{
	public static class Input
	{
		public static Vector3 mousePosition;
		static bool button;
		internal static bool buttonDown, buttonUp;
		internal static string key = "", typed = "";

		public static bool GetMouseButton(int index) => button;
		public static bool GetMouseButtonDown(int index) => buttonDown;
		public static bool GetKey(string name) => key == name;

		// The host's input, taken by the next frame.
		public static void SetButton(bool down)
		{
			buttonDown = down && !button;
			buttonUp = !down && button;
			button = down;
		}

		public static void PressKey(string name) => key = name;
		public static void Type(string text) => typed += text;

		internal static void EndFrame()
		{
			buttonDown = buttonUp = false;
			key = typed = "";
		}

		internal static void Reset()
		{
			EndFrame();
			button = false;
			mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0.0f);
		}
	}

	public enum KeyCode { None, Return, Escape }

	public class Event
	{
		public KeyCode keyCode;

		// The key pressed this frame.
		public static Event current => new Event { keyCode = Input.key == "return" ? KeyCode.Return : Input.key == "escape" ? KeyCode.Escape : KeyCode.None };
	}

	public static class GUI
	{
		public static void Label(Rect position, string text) => Draw("Label", position, text);

		// True when the left button went down inside the rectangle this frame.
		public static bool Button(Rect position, string text)
		{
			Draw("Button", position, text);
			return Input.buttonDown && position.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
		}

		// Adds what was typed this frame, up to the maximum length.
		public static string TextField(Rect position, string text, int maxLength)
		{
			text += Input.typed;
			if (text.Length > maxLength)
				text = text.Substring(0, maxLength);
			Draw("TextField", position, text);
			return text;
		}

		public static void SetNextControlName(string name) { }
		public static void FocusControl(string name) { }

		// Kept with the centre in mouse pixels, y from the bottom, so the host can say where to click.
		static void Draw(string kind, Rect r, string text) =>
			Engine.controls.Add(kind + " \"" + text + "\" at " + (r.x + r.width / 2) + " " + (Screen.height - r.y - r.height / 2));
	}

	// A real HTTP GET, made when the object is created.
	public class WWW
	{
		static readonly HttpClient client = new HttpClient();
		public string text = "";
		public string error;

		public WWW(string url)
		{
			try
			{
				HttpResponseMessage response = client.Send(new HttpRequestMessage(HttpMethod.Get, url));
				text = response.Content.ReadAsStringAsync().Result;
				if (!response.IsSuccessStatusCode)
					error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (System.Exception e)
			{
				error = e.Message;
			}
		}

		public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
	}
}
