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

	public void Dispose()
	{
		Host.Reset();
	}
}
