// Stands in for the Android native dialog plugin: prints the dialog, and the start's `dialog` command answers it through its listeners.
using System.Collections.Generic;
using UnityEngine;

public class AndroidDialog
{
	private static AndroidDialog m_Open = null;

	private Dictionary<string, List<DataEventHandlerFunction>> m_Listeners = new Dictionary<string, List<DataEventHandlerFunction>>();

	public static AndroidDialog Create(string title, string message)
	{
		Debug.Log("AndroidDialog: " + title);
		Debug.Log("AndroidDialog: " + message);
		m_Open = new AndroidDialog();
		return m_Open;
	}

	public void addEventListener(string eventName, DataEventHandlerFunction handler)
	{
		if (!m_Listeners.ContainsKey(eventName))
		{
			m_Listeners[eventName] = new List<DataEventHandlerFunction>();
		}
		m_Listeners[eventName].Add(handler);
	}

	public void removeEventListener(string eventName, DataEventHandlerFunction handler)
	{
		if (m_Listeners.ContainsKey(eventName))
		{
			m_Listeners[eventName].Remove(handler);
		}
	}

	// The device's part: the user closes the open dialog with a button; its "complete" listeners get the result.
	public static void AnswerOpen(AndroidDialogResult result)
	{
		AndroidDialog dialog = m_Open;
		if (dialog == null)
		{
			Debug.Log("AndroidDialog: no dialog is open");
			return;
		}
		m_Open = null;
		Debug.Log("AndroidDialog: answered " + result);
		if (dialog.m_Listeners.ContainsKey("complete"))
		{
			foreach (DataEventHandlerFunction handler in dialog.m_Listeners["complete"].ToArray())
			{
				handler(new CEvent(dialog, (int)result));
			}
		}
	}
}
