using UnityEngine;

[System.Serializable]
public class Objet : MonoBehaviour
{
	/// <summary>
	/// The prefab's name under Resources/Stuff.
	/// </summary>
	public string fileName;

	public Vector2 puissance;

	/// <summary>
	/// The power in use, that falls with durability.
	/// </summary>
	public Vector2 puissanceEffective;

	public Vector2 valeurArmure;

	/// <summary>
	/// x: what is left; y: the most.
	/// </summary>
	public Vector2 durability;

	public float porteeCac;

	public bool canBeRepair;

	public bool enVente;

	public int valeurMarchande;

	public string nameSystem;

	public string[] names = new string[2];

	public string[] description = new string[2];

	public bool appliqueCouleur;

	public Color32 couleurUnie;

	public bool quickMode;

	public bool enPlace;

	/// <summary>
	/// A worn-out item is not destroyed: at 0 durability it keeps half its power.
	/// </summary>
	public virtual void CalculePuissanceWithDurability()
	{
		var part = durability.y > 0 ? 0.5f + 0.5f * durability.x / durability.y : 1;
		puissanceEffective = new Vector2(puissance.x * part, puissance.y * part);
	}

	public virtual void SetColorUnie()
	{
		GetComponent<Renderer>().material.color = couleurUnie;
	}
}
