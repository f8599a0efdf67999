using UnityEngine;

using System.Collections.Generic;

[System.Serializable]
public class Timer : MonoBehaviour
{
	private Dictionary<string, float> debuts = new Dictionary<string, float>();

	/// <summary>
	/// True once delay seconds of game time have passed since Reset(name). A timer never reset
	/// counts from its first Cooldown.
	/// </summary>
	public virtual bool Cooldown( string name, float delay )
	{
		if (!debuts.ContainsKey(name)) Reset(name);
		return Time.time - debuts[name] >= delay;
	}

	public virtual void Reset( string name )
	{
		debuts[name] = Time.time;
	}
}
