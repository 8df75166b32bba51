using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The stand-in's state is global: each test starts from a fresh one.
public abstract class Fresh : IDisposable
{
	protected Fresh()
	{
		Host.Reset();
		Levels.Register();
	}

	// Loads the example's level N as the game would reach it.
	protected static void Load(int level)
	{
		Host.LoadLevel(level);
	}

	// Down for one frame, then up for one.
	protected static void Press(params KeyCode[] keys)
	{
		Hold(0, keys);
		Host.Frame();
	}

	protected static void Hold(float seconds, params KeyCode[] keys)
	{
		foreach (KeyCode key in keys)
		{
			Host.SetKey(key, true);
		}
		Host.Frame();
		Host.Run(seconds);
		foreach (KeyCode key in keys)
		{
			Host.SetKey(key, false);
		}
	}

	public void Dispose()
	{
		Host.Reset();
	}
}
