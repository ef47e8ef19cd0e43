/*
 * Logs every mouse down and up event from MouseInputSource as text such as "Down <button> (x, y)"
 * and draws the whole log on each OnGUI pass. Handlers are attached in Awake and detached in
 * OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;

public class MouseClickPrinter : MonoBehaviour
{
	readonly List<string> _messages = new List<string>();

	public void Awake()
	{
		MouseInputSource.Instance.MouseDown += MouseDown;
		MouseInputSource.Instance.MouseUp += MouseUp;
	}

	public void OnDestroy()
	{
		MouseInputSource.Instance.MouseDown -= MouseDown;
		MouseInputSource.Instance.MouseUp -= MouseUp;
	}

	void MouseUp(MouseClickData data)
	{
		AddMessage("Up " + data.Button + GetPosition(data));
	}

	string GetPosition( MouseClickData data )
	{
		return " (" + GuiUtility.FormatFloatShort(data.Position.X) + ", " + GuiUtility.FormatFloatShort(data.Position.Y) + ")";
	}

	void MouseDown( MouseClickData data )
	{
		AddMessage("Down " + data.Button + GetPosition(data));
	}

	void AddMessage( string message )
	{
		_messages.Add(message);
	}

	public void OnGUI()
	{
		int i = 0;
		foreach (var message in _messages)
		{
			// Each message gets its own 30-pixel row, so the third message (i = 2) is drawn at y =
			// 60; the list only grows.
			int dy = 30 * i;
			++i;
			GUI.Label(new Rect(50, dy, 500, 30), message);
		}
	}
}
