// Stand-in for Android Native's push notifications (GoogleCloudMessageService): there is no push server,
// so initialising OneSignal does nothing.
using UnityEngine;

public class GoogleCloudMessageService : MonoBehaviour
{
	public void InitOneSignalNotifications() { }
}
