/*
 * Collects error and exception log messages with their stack traces and shows them in red in a
 * full-screen IMGUI window. The log subscription is made in Awake and removed in OnDestroy. Each
 * error forces the window open. Clear empties the list, and Close hides the window until the next
 * error arrives.
 */
using System.Collections.Generic;
using UnityEngine;

public class ErrorListener : MonoBehaviour
{
	#region 参数
	private List<string> m_LogsErrorList = new List<string>();
	/// <summary>
	/// The window size is taken from the screen when the component is created.
	/// </summary>
	private Rect m_WindowRect = new Rect(0, 0, Screen.width, Screen.height);

	private bool m_WindowOpen;
	private Vector2 m_ScrollPosition = Vector2.zero;
	#endregion

	#region OnGUI
	private void OnGUI()
	{
		if (m_WindowOpen)
		{
			// GUILayout.Window returns the rect after any dragging, so storing it keeps the window
			// where the user moved it.
			m_WindowRect = GUILayout.Window(0 , m_WindowRect, ConsoleWindow, "Console");
		}
	}

	private void ConsoleWindow(int windowID)
	{
		GUILayout.BeginHorizontal();
		if(GUILayout.Button("Clear",GUILayout.MaxWidth(200)))
		{
			m_LogsErrorList.Clear();
		}

		if(GUILayout.Button("Close", GUILayout.MaxWidth(200)))
		{
			m_WindowOpen = false;
		}
		GUILayout.EndHorizontal();

		m_ScrollPosition = GUILayout.BeginScrollView(m_ScrollPosition);

		foreach(string log in m_LogsErrorList)
		{
			// The previous content color is restored after each entry so the red does not carry
			// over to GUI drawn later.
			var col = GUI.contentColor;
			GUI.contentColor = Color.red;
			GUILayout.TextArea(log);
			GUI.contentColor = col;
		}

		GUILayout.EndScrollView();

	}
	#endregion

	#region 日志逻辑相关
	/// <summary>
	/// Listens to the log while this console lives.
	/// </summary>
	private void Awake()
	{
		Application.logMessageReceived += HandleLogWindow;
	}

	private void OnDestroy()
	{
		Application.logMessageReceived -= HandleLogWindow;
	}

	void HandleLogWindow(string condition, string stackTrace, LogType type)
	{
		if (type == LogType.Error || type == LogType.Exception)
		{
			if (!m_WindowOpen)
			{
				m_WindowOpen = true;
			}

			m_LogsErrorList.Add( string.Format("{0}\n{1}",condition, stackTrace));
		}
	}
	#endregion
}
