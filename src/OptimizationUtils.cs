using UnityEngine;

/// <summary>
/// Frees memory at scene changes, list rebuilds, pauses and purchases.
/// </summary>
public static class OptimizationUtils
{
	/// <summary>
	/// Unloads assets nothing refers to and collects garbage once the memory in use has reached
	/// memoryLimitMB megabytes (the callers pass 260); below that it does nothing.
	/// </summary>
	public static void UnloadResourceAssets(float memoryLimitMB)
	{
		if (System.GC.GetTotalMemory(false) / (1024f * 1024f) < memoryLimitMB)
		{
			return;
		}
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}
}
