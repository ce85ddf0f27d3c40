// Stand-in for AdStir's video reward plug-in (AdstirVideoReward): there is no ad network; a video loads at
// once (OnLoad), and one that is shown plays through at once (OnStart, OnComplete, OnClose).
using System;
using UnityEngine;

public class AdstirVideoReward
{
	public static Action<int> OnLoad;
	public static Action<int> OnFailToLoad;
	public static Action<int> OnStart;
	public static Action<int> OnComplete;
	public static Action<int> OnCancel;
	public static Action<int> OnClose;
	public static Action<int> OnTestOpen;

	public static void SetMediaUserID(string userId) { }

	public static void Init(string mediaId, int[] spots) { }

	public static void Load(int spot) { OnLoad?.Invoke(spot); }

	public static void Show(int spot)
	{
		Debug.Log("[ad] video shown");
		OnStart?.Invoke(spot);
		OnComplete?.Invoke(spot);
		OnClose?.Invoke(spot);
	}
}
