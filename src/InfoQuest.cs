/*
 * RebuildQuestList drops the old journal and refills quetes with each entry of the same object's
 * Switches list, in order.
 */
using UnityEngine;

[System.Serializable]
public class InfoQuest : MonoBehaviour
{
	/// <summary>
	/// The quest journal.
	/// </summary>
	public UnityScript.Lang.Array quetes = new UnityScript.Lang.Array();

	public virtual void RebuildQuestList()
	{
		var sw = (Switches)GetComponent(typeof(Switches));
		quetes = new UnityScript.Lang.Array();
		for ( var i = 0; i < sw.switches.length; i++ )
		{
			quetes.push(sw.switches[i]);
		}
	}
}
