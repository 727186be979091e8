// Stand-in for UnityEngine platform services: Input, Screen, Camera, Time, Application, Debug, SystemInfo.
// Host-side: Input.mousePosition and Input.SetMouseButton(button, held) (Down/Up last until the end of Engine.Frame);
// no touch screen (touchCount 0); Screen is 1080 x 1920; Application.openedURLs records OpenURL; time moves by Engine.Frame.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9, A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Mouse0 = 323, Mouse1, Mouse2 }

	public static class Input
	{
		static readonly bool[] s_Held = new bool[3];
		static readonly bool[] s_Down = new bool[3];
		static readonly bool[] s_Up = new bool[3];
		static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>(), s_KeysDown = new HashSet<KeyCode>(), s_KeysUp = new HashSet<KeyCode>();

		/// <summary>Mouse position in screen pixels; host-settable.</summary>
		public static Vector3 mousePosition { get; set; }
		public static Vector2 mouseScrollDelta { get; set; }
		public static int touchCount { get { return 0; } }
		public static Touch[] touches { get { return new Touch[0]; } }
		public static bool GetMouseButtonDown(int button) { return button >= 0 && button < 3 && s_Down[button]; }
		public static bool GetMouseButtonUp(int button) { return button >= 0 && button < 3 && s_Up[button]; }

		/// <summary>Host-side: presses (held = true) or releases a mouse button this frame.</summary>
		public static void SetMouseButton(int button, bool held)
		{
			if (s_Held[button] == held) return;
			s_Held[button] = held;
			if (held) s_Down[button] = true; else s_Up[button] = true;
		}
		/// <summary>Host-side: moves the mouse and presses button 0 there.</summary>
		public static void PressMouse(Vector3 position) { mousePosition = position; SetMouseButton(0, true); }
		/// <summary>Host-side: moves the mouse and releases button 0 there.</summary>
		public static void ReleaseMouse(Vector3 position) { mousePosition = position; SetMouseButton(0, false); }

		internal static void EndFrame()
		{
			for (int i = 0; i < 3; i++) { s_Down[i] = false; s_Up[i] = false; }
			s_KeysDown.Clear(); s_KeysUp.Clear();
		}
		internal static void ResetState()
		{
			for (int i = 0; i < 3; i++) { s_Held[i] = false; s_Down[i] = false; s_Up[i] = false; }
			s_Keys.Clear(); s_KeysDown.Clear(); s_KeysUp.Clear();
			mousePosition = Vector3.zero;
			mouseScrollDelta = Vector2.zero;
		}
	}

	public static class Screen
	{
		public static int width { get; set; } = 1080;
		public static int height { get; set; } = 1920;
	}

	/// <summary>Orthographic camera mapping; nothing is rendered (Render leaves the target blank).</summary>
	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5f;
		public RenderTexture targetTexture;
		float m_Aspect = -1f;

		public float aspect
		{
			get { return m_Aspect > 0 ? m_Aspect : (float)pixelWidth / pixelHeight; }
			set { m_Aspect = value; }
		}
		public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
		public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }

		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.LiveObjects())
					if (go.activeInHierarchy && go.CompareTag("MainCamera"))
					{
						Camera c = go.GetComponent<Camera>();
						if (c != null && c.enabled) return c;
					}
				return null;
			}
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			float h = orthographicSize, w = h * aspect;
			// Every camera is mapped as orthographic from its position alone: the orthographic
			// flag and the camera's rotation are ignored, unlike Unity, which uses both.
			return new Vector3((p.x / pixelWidth - 0.5f) * 2f * w + c.x, (p.y / pixelHeight - 0.5f) * 2f * h + c.y, c.z + p.z);
		}

		/// <summary>Nothing is drawn: a render clears the target texture to transparent.</summary>
		public void Render()
		{
			if (targetTexture != null) targetTexture.Clear();
		}
	}

	public static class Time
	{
		static float s_TimeScale = 1f;
		static float s_DeltaTime, s_UnscaledDeltaTime, s_Time, s_UnscaledTime;

		public static float time { get { return s_Time; } }
		public static float deltaTime { get { return s_DeltaTime; } }
		public static float unscaledDeltaTime { get { return s_UnscaledDeltaTime; } }
		public static float unscaledTime { get { return s_UnscaledTime; } }
		public static float timeScale
		{
			get { return s_TimeScale; }
			set { if (value < 0) throw new ArgumentException("Time.timeScale can't be negative"); s_TimeScale = value; }
		}
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int frameCount { get; private set; }

		internal static void BeginFrame(float dt)
		{
			frameCount++;
			s_UnscaledDeltaTime = dt;
			s_DeltaTime = dt * s_TimeScale;
			s_Time += s_DeltaTime;
			s_UnscaledTime += dt;
		}
		internal static void ResetState()
		{
			s_TimeScale = 1f;
			s_DeltaTime = s_UnscaledDeltaTime = s_Time = s_UnscaledTime = 0f;
			fixedDeltaTime = 0.02f;
			frameCount = 0;
		}
	}

	public static class Application
	{
		public static int targetFrameRate { get; set; } = -1;
		/// <summary>
		/// Always true here; in Unity this is false in the editor outside play mode.
		/// </summary>
		public static bool isPlaying { get { return true; } }

		/// <summary>Host-visible record: the last address given to OpenURL, and all of them.</summary>
		public static string lastOpenedURL { get; private set; }
		public static readonly List<string> openedURLs = new List<string>();
		public static bool quitRequested { get; private set; }

		public static void OpenURL(string url)
		{
			Console.WriteLine("OpenURL: " + url);
			lastOpenedURL = url;
			openedURLs.Add(url);
		}
		public static event Action<string, string, LogType> logMessageReceived;
		/// <summary>
		/// The stack-trace argument is always empty here; Unity passes the trace text.
		/// </summary>
		internal static void RaiseLog(string message, LogType type) { Action<string, string, LogType> h = logMessageReceived; if (h != null) h(message, "", type); }

		internal static void ResetState()
		{
			lastOpenedURL = null;
			openedURLs.Clear();
			quitRequested = false;
			targetFrameRate = -1;
		}
	}

	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public static class Debug
	{
		static void Write(string prefix, object message, LogType type)
		{
			string s = message == null ? "Null" : message.ToString();
			Console.WriteLine(prefix + s);
			Application.RaiseLog(s, type);
		}
		public static void Log(object message) { Write("", message, LogType.Log); }
		public static void LogWarning(object message) { Write("Warning: ", message, LogType.Warning); }
		public static void LogError(object message) { Write("Error: ", message, LogType.Error); }
		public static void LogException(Exception exception) { Write("Exception: ", exception, LogType.Exception); }
	}

	public static class SystemInfo
	{
		/// <summary>
		/// A settable fixed value; in Unity this reports the device memory and is read-only.
		/// </summary>
		public static int systemMemorySize { get; set; } = 4096;
	}
}
