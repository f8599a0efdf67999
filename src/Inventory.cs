using UnityEngine;

using System;
using System.Linq;

/// <summary>
/// An inventory slot (go and its stack) or an equipment slot (go and the slot's name).
/// </summary>
[System.Serializable]
public class Emplacement
{
	public GameObject go;

	public string[] stackNames = new string[0];

	public string equipement;
}

[System.Serializable]
public class Inventory : MonoBehaviour
{
	public Emplacement[] inventaire = new Emplacement[0];

	public Emplacement[] equipement = new Emplacement[0];

	public bool respawned;

	/// <summary>
	/// The item goes on the stack of the same item in that slot, or into the first free slot when
	/// another item holds it. It leaves the level and is carried by its owner.
	/// </summary>
	public virtual void PickItem( Transform item, Objet objet, bool message, int slot )
	{
		var held = inventaire[slot].go;
		if (held && ((Objet)held.GetComponent(typeof(Objet))).nameSystem != objet.nameSystem) slot = Array.FindIndex(inventaire, e => !e.go);
		if (slot < 0) return;
		var place = inventaire[slot];
		if (!place.go) place.go = item.gameObject;
		place.stackNames = place.stackNames.Append(item.name).ToArray();
		item.parent = transform;
		item.gameObject.SetActive(false);
		objet.enPlace = true;
	}

	/// <summary>
	/// Moves the item of inventaire[inventorySlot] into the equipment slot of that name.
	/// </summary>
	public virtual void Equip( string slotName, int inventorySlot )
	{
		var place = inventaire[inventorySlot];
		Array.Find(equipement, e => e.equipement == slotName).go = place.go;
		place.go = null;
		place.stackNames = new string[0];
	}
}
