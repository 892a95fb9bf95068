// Part of the store stand-ins: the native side's answers, queued by the billing calls and raised on the next frame by a hidden object, as the plug-ins' messages reach their managers.
using System;
using System.Collections.Generic;
using UnityEngine;

internal class StoreCallbacks : MonoBehaviour
{
	static readonly List<Action> queue = new List<Action>();
	static StoreCallbacks instance;

	internal static void Post(Action answer)
	{
		queue.Add(answer);
		if (instance == null)
		{
			GameObject go = new GameObject("StoreCallbacks");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<StoreCallbacks>();
		}
	}

	void Update()
	{
		Action[] due = queue.ToArray();
		queue.Clear();
		foreach (Action answer in due)
		{
			try
			{
				answer();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			queue.Clear();
		}
	}
}
