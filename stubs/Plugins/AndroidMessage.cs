// Stand-in for Android Native's message dialog (AndroidMessage): Create prints the dialog it would show.
using UnityEngine;

public class AndroidMessage
{
	private AndroidMessage() { }

	public static AndroidMessage Create(string title, string message)
	{
		Debug.Log("[dialog] " + title + ": " + message);
		return new AndroidMessage();
	}
}
