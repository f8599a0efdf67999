using UnityEngine;

[System.Serializable]
public class Trigger : MonoBehaviour
{
	public bool isSaved = true;

	/// <summary>
	/// The state is kept on the root's Trigger.
	/// </summary>
	public bool applyOnRoot;

	public bool locked;

	public bool opened;

	/// <summary>
	/// The key that unlocks it, or "alreadyUsed" once a key has.
	/// </summary>
	public string keySystemName;

	public string animTrigger = "Open";

	public bool openCloseFurniture;

	public virtual void PlayAnimation()
	{
		((Animation)GetComponent(typeof(Animation))).Play(animTrigger);
	}

	/// <summary>
	/// Unlocks it as a used key would, without the key.
	/// </summary>
	public virtual void UnlockFromSave()
	{
		locked = false;
		keySystemName = "alreadyUsed";
	}

	public virtual void OpenCloseFurniture( bool open )
	{
		opened = open;
		((Animation)GetComponent(typeof(Animation))).Play(open ? "Open" : "Close");
	}
}
