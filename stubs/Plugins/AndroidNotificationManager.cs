// Stand-in for Android Native's local notifications (AndroidNotificationManager): there is no device
// notification centre; what is scheduled is kept (id, title, text, seconds), printed, and cancelled.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scheduling only records and prints the notification, with ids counting from one per component;
/// clearFromPrefs is ignored in this stub, which saves nothing.
/// </summary>
public class AndroidNotificationManager : MonoBehaviour
{
	public class ScheduledNotification
	{
		public readonly int id;
		public readonly string title;
		public readonly string text;
		public readonly int seconds;

		internal ScheduledNotification(int id, string title, string text, int seconds)
		{
			this.id = id;
			this.title = title;
			this.text = text;
			this.seconds = seconds;
		}
	}

	private readonly List<ScheduledNotification> scheduled = new List<ScheduledNotification>();
	private int lastId;

	public IReadOnlyList<ScheduledNotification> ScheduledNotifications { get { return scheduled.AsReadOnly(); } }

	public int ScheduleLocalNotification(string title, string message, int seconds)
	{
		int id = ++lastId;
		scheduled.Add(new ScheduledNotification(id, title, message, seconds));
		Debug.Log("[notification] scheduled #" + id + " in " + seconds + " s: " + title + " / " + message);
		return id;
	}

	public void CancelLocalNotification(int id, bool clearFromPrefs = true)
	{
		scheduled.RemoveAll(n => n.id == id);
		Debug.Log("[notification] cancelled #" + id);
	}

	public void CancelAllLocalNotifications()
	{
		scheduled.Clear();
		Debug.Log("[notification] cancelled all");
	}
}
