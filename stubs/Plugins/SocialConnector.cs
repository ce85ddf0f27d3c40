// Stand-in for SocialConnector (the share-sheet plug-in): Share prints the share sheet it would open
// (service, text, image path).
using UnityEngine;

public class SocialConnector
{
	public enum ServiceType { Twitter, Facebook, Line }

	public static void Share(string text, string imagePath, ServiceType service)
	{
		string line = "[share] " + service + ": " + text;
		if (!string.IsNullOrEmpty(imagePath)) line += " (image: " + imagePath + ")";
		Debug.Log(line);
	}
}
