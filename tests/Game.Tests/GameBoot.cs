using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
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
	static List<Type> rerun = new List<Type>();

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

	/// <summary>data: the data folder of an earlier boot (a restart); server: another stand-in's address.</summary>
	public static string Start(RuntimePlatform platform = RuntimePlatform.WindowsPlayer, string data = null, string server = null)
	{
		data = data ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(data);
		Engine.Reset();
		Application.platform = platform;
		ResetStatics();
		Input.Reset();
		Debug.errorCount = 0;
		GameHost.Boot(data, platform, server ?? ServerUrl);
		return data;
	}

	static void ResetStatics()
	{
		bool first = statics == null;
		if (first)
		{
			statics = new Dictionary<FieldInfo, object>();
			// all static constructors first: one may subscribe to another type's static event
			foreach (Type t in typeof(GameContent).Assembly.GetTypes())
				if (!t.ContainsGenericParameters)
					RuntimeHelpers.RunClassConstructor(t.TypeHandle);
			foreach (Type t in typeof(GameContent).Assembly.GetTypes())
				if (!t.ContainsGenericParameters)
				{
					FieldInfo[] fields = t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
					foreach (FieldInfo f in fields)
						if (!f.IsLiteral)
							statics[f] = Copy(f.GetValue(null));
					// a static constructor may read the platform: run it again where it sets no readonly field
					if (t.TypeInitializer != null && !Array.Exists(fields, f => f.IsInitOnly))
						rerun.Add(t);
				}
			return;
		}
		foreach (KeyValuePair<FieldInfo, object> pair in statics)
		{
			FieldInfo f = pair.Key;
			if (!f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType))
				f.SetValue(null, Copy(pair.Value));
			else if (pair.Value is ICollection && ((ICollection)pair.Value).Count == 0)
			{
				MethodInfo clear = f.FieldType.GetMethod("Clear", Type.EmptyTypes);
				if (clear != null)
					clear.Invoke(f.GetValue(null), null);
			}
		}
		foreach (Type t in rerun)
		{
			// reflection does not run a type initializer twice; a call from emitted code does
			DynamicMethod call = new DynamicMethod("rerun", null, Type.EmptyTypes, t, true);
			ILGenerator il = call.GetILGenerator();
			il.Emit(OpCodes.Call, t.TypeInitializer);
			il.Emit(OpCodes.Ret);
			((Action)call.CreateDelegate(typeof(Action)))();
		}
		// events last, as the static constructors left them once
		foreach (KeyValuePair<FieldInfo, object> pair in statics)
			if (!pair.Key.IsInitOnly && typeof(Delegate).IsAssignableFrom(pair.Key.FieldType))
				pair.Key.SetValue(null, pair.Value);
	}

	static object Copy(object value)
	{
		if (value is ICollection && !(value is Array) && value.GetType().IsGenericType)
			return Activator.CreateInstance(value.GetType(), value);
		return value;
	}
}
