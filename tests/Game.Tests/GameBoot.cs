using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Boots the game as the host does, on a fresh data folder, with the game servers' stand-in on a free loopback port.
// Each boot puts the game's static fields back as a new process has them, since all tests share one process.
public static class GameBoot
{
	static GameServer.Server server;
	static Dictionary<FieldInfo, object> statics;

	public static string ServerUrl
	{
		get
		{
			if (server == null)
			{
				server = new GameServer.Server();
				server.Start();
			}
			return server.Url;
		}
	}

	public static string Start(RuntimePlatform platform = RuntimePlatform.WindowsPlayer)
	{
		string data = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(data);
		Engine.Reset();
		ResetStatics();
		Input.Reset();
		Debug.errorCount = 0;
		GameHost.Boot(data, platform, ServerUrl);
		return data;
	}

	static void ResetStatics()
	{
		bool first = statics == null;
		if (first)
		{
			statics = new Dictionary<FieldInfo, object>();
			foreach (Type t in typeof(GameContent).Assembly.GetTypes())
				if (!t.ContainsGenericParameters)
				{
					RuntimeHelpers.RunClassConstructor(t.TypeHandle);
					foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsLiteral)
							statics[f] = Copy(f.GetValue(null));
				}
		}
		foreach (KeyValuePair<FieldInfo, object> pair in statics)
		{
			FieldInfo f = pair.Key;
			if (!f.IsInitOnly)
				f.SetValue(null, Copy(pair.Value));
			else if (pair.Value is ICollection && ((ICollection)pair.Value).Count == 0)
			{
				MethodInfo clear = f.FieldType.GetMethod("Clear", Type.EmptyTypes);
				if (clear != null)
					clear.Invoke(f.GetValue(null), null);
			}
		}
	}

	static object Copy(object value)
	{
		if (value is ICollection && !(value is Array) && value.GetType().IsGenericType)
			return Activator.CreateInstance(value.GetType(), value);
		return value;
	}
}
