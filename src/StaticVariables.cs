using UnityEngine;

using System.Collections.Generic;

[System.Serializable]
public class StaticVariables
{
	public static string playerName;

	public static int compteurInstances;

	public static bool saving;

	public static bool loading;

	/// <summary>
	/// Each NPC joins this list when it starts.
	/// </summary>
	public static List<GameObject> creatures = new List<GameObject>();

	public static void Loading( bool state )
	{
		loading = state;
	}

	public static void WipeCreatures()
	{
		creatures.Clear();
	}
}
