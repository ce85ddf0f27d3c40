// Stand-in for the i-mobile ad SDK's Unity plug-in (IMobileSdkAdsUnityPlugin, IMobileIconParams): there is
// no ad network; each icon view shown gets an id and only keeps its visibility (printing a line when it changes).
using System.Collections.Generic;
using UnityEngine;

public class IMobileSdkAdsUnityPlugin
{
	public enum AdType { Icon }

	private static readonly Dictionary<int, bool> visibility = new Dictionary<int, bool>();
	private static int lastId;

	public static void registerInline(string partnerId, string mediaId, string spotId) { }

	public static void start(string spotId) { }

	public static int show(string spotId, AdType adType, int left, int top, IMobileIconParams iconParams)
	{
		int id = ++lastId;
		visibility[id] = true;
		return id;
	}

	public static void setVisibility(int adViewId, bool visible)
	{
		if (visible != isVisible(adViewId)) Debug.Log("[ad] icon #" + adViewId + " " + (visible ? "shown" : "hidden"));
		visibility[adViewId] = visible;
	}

	public static bool isVisible(int adViewId)
	{
		return visibility.TryGetValue(adViewId, out bool visible) && visible;
	}
}

public class IMobileIconParams
{
	public int iconNumber;
	public string iconTitleFontColor;
	public bool iconTitleShadowEnable;
}
