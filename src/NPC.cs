using UnityEngine;

public enum Faction { Neutre, Amical, Hostile }

[System.Serializable]
public class NPC : MonoBehaviour
{
	public Faction faction;

	/// <summary>
	/// How far it may go from where it started.
	/// </summary>
	public float eloignementMaxPosDepart;

	public bool needingAttention;

	/// <summary>
	/// The chance, out of 100, that it comes back once dead.
	/// </summary>
	public float percentChanceRespawn;

	/// <summary>
	/// The sign above its head that it wants the player.
	/// </summary>
	public GameObject signeAttention;

	public virtual void Start()
	{
		StaticVariables.creatures.Add(gameObject);
	}

	public virtual void NeedAttention( bool need )
	{
		needingAttention = need;
		if (signeAttention) signeAttention.SetActive(need);
	}
}
