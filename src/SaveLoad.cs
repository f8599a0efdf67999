/*
 * Saves and restores a player's progress as plain text files under "Saves/<profile>", and draws a
 * loading overlay while scenes change. SavePlayer writes the player's stats and switches as "[Key]
 * = value" lines, plus one file per inventory or equipment item. SaveLevel writes one file per
 * tagged scene object and then copies the profile into a dated backup. LoadSavedGame reads the
 * player file and calls LoadLevel, which shows the overlay, changes scene and starts
 * LoadLevelPart2. That coroutine restores equipment before inventory, applies each object's file
 * through LoadObject and LoadItems, and then hands over to LoadingOff. Object files are read by
 * line position and named after their objects, so the writers and readers must keep the same line
 * order and object names must be unique.
 */
using UnityEngine;

using System;
using System.IO;


using System.Collections;

[System.Serializable]
public class SaveLoad : MonoBehaviour
{

	/// <summary>
	/// Inventory component on this same GameObject, fetched in Start; SavePlayer reads its slots
	/// and LoadInventory puts restored items back through it.
	/// </summary>
	private Inventory Inventaire;

	/// <summary>
	/// Timer on this same GameObject; Update uses its "Loading" entry to pace the animated dots of
	/// the loading label.
	/// </summary>
	private Timer Timers;

	private object scriptObjet;

	/// <summary>
	/// When false, Start waits 0.2 seconds before building the hint lists; the constructor sets it
	/// to true.
	/// </summary>
	public bool onPlayer;

	/// <summary>
	/// Hand-off flag between the two LoadInventory coroutines: the equipment pass clears it when it
	/// starts and sets it when it finishes, and the inventory pass polls it every frame before
	/// doing anything.
	/// </summary>
	private bool canLoadInv;

	private AsyncOperation preloadStatus;

	private string mapAsyncLoadingName;

	/// <summary>
	/// Folder name under "Saves/" for every file this class reads or writes; Start copies it from
	/// StaticVariables.playerName.
	/// </summary>
	[UnityEngine.HideInInspector]
	public string profileName;

	/// <summary>
	/// Name of the loaded scene, refreshed only by GetInfos; per-level paths are built from it, so
	/// GetInfos must run after a scene change and before those paths are used.
	/// </summary>
	private string levelName;

	/// <summary>
	/// Path of the file that LoadObject opened most recently.
	/// </summary>
	private string fileName;

	/// <summary>
	/// Assigned to GUI.skin on every OnGUI call; it must define the "astuceLabel" style used for
	/// the hint text.
	/// </summary>
	public GUISkin skinLoading;

	/// <summary>
	/// Read from PlayerPrefs "Language" in Loading; 1 selects the French label and hints, and any
	/// other value selects the English ones.
	/// </summary>
	private int language;

	/// <summary>
	/// Index 0 is stretched into the top and bottom bars of the overlay and index 1 into the
	/// 5-pixel lines beside them, so at least two textures are required.
	/// </summary>
	public Texture2D[] squares;

	/// <summary>
	/// One entry is picked at random per load; its height sets the drawn size and its pixel at
	/// (0,0) sets the full-screen background colour.
	/// </summary>
	public Texture2D[] loadingScreens;

	/// <summary>
	/// Index shared by loadingScreens and loadingBackgroundColors, chosen in Loading.
	/// </summary>
	private int loadingScreen;

	public Texture2D[] background;

	/// <summary>
	/// 1x1 texture stretched over the whole screen behind the loading image.
	/// </summary>
	private Texture2D backgroundColorImage;

	/// <summary>
	/// Parallel to loadingScreens, one flat colour per image, built by
	/// CreateLoadingBackgroundColors.
	/// </summary>
	private Texture2D[] loadingBackgroundColors;

	/// <summary>
	/// True from Loading until LoadingOff; gates both the drawing in OnGUI and the animation in
	/// Update.
	/// </summary>
	private bool loading;

	/// <summary>
	/// Cycles through "...", "", "." and ".." so the label shows three, zero, one and then two
	/// dots.
	/// </summary>
	private string sLoadingPoints = "...";

	/// <summary>
	/// Alpha used for the background and the loading image; Loading sets it to 1, so the easing in
	/// Update only has an effect if something lowers it.
	/// </summary>
	private float loadingAlpha;

	/// <summary>
	/// Width and height in pixels of the drawn loading image, both taken from the texture's height,
	/// so the image is always drawn as a square.
	/// </summary>
	public int sizeLoadingImageSelected;

	private UnityScript.Lang.Array astucesLoading;

	private UnityScript.Lang.Array astucesLoadingEn;

	/// <summary>
	/// Hint chosen once per Loading call and drawn near the bottom bar.
	/// </summary>
	private string astuceLoadingSelected;

	/// <summary>
	/// Written as the first line "VERSION: 2" of every object file; LoadScriptObjet reads the card
	/// number only from files whose version is at least 1.
	/// </summary>
	private int currentVersion = 2;

	/// <summary>
	/// SavePos objects in name order, together with their names captured at the same time; the
	/// names outlive destroyed objects, so SaveLevel can still record them through AddToDestroyed.
	/// </summary>
	private GameObject[] savePosList;
	private string[] savePosNamesList;

	public SaveLoad()
	{
		onPlayer = true;
	}

	/// <summary>
	/// Coroutine: the profile, components and flat colours are set up before the first yield, while
	/// the hint lists are built only after the optional wait. SaveLevel runs it again, so each save
	/// also clears the backup folder.
	/// </summary>
	public virtual IEnumerator Start()
	{
		profileName = StaticVariables.playerName;
		// Removes every earlier backup together with the folder itself; CopyDirectory recreates it
		// at the next save, so only the backup of the latest save remains.
		if (Directory.Exists("Saves/%Backup%/")) FlushDirectory("Saves/%Backup%", true);
		Inventaire = (Inventory)GetComponent(typeof(Inventory));
		Timers = (Timer)GetComponent(typeof(Timer));
		CreateLoadingBackgroundColors();
		// Filled only on the first Start; after a scene change OnLevelWasLoaded rebuilds the list
		// instead.
		if (savePosList == null) StartCoroutine(ListObjects("SavePos"));
		if (!onPlayer) yield return new WaitForSeconds(0.2f);
		SetAstucesLoading();
	}

	public virtual void Update()
	{
		// Moves 5% of the remaining gap per frame, for example from 0.5 to 0.525.
		if (loading && loadingAlpha != 1) loadingAlpha = Mathf.Lerp(loadingAlpha, 1, 0.05f);
		// Each time the "Loading" cooldown of 0.5 reports true, the dots advance one step and the
		// timer is reset.
		if (loading && Timers.Cooldown("Loading", 0.5f))
		{
			if (sLoadingPoints == "...") sLoadingPoints = string.Empty; 
			else if (sLoadingPoints == string.Empty) sLoadingPoints = "."; 
			else if (sLoadingPoints == ".") sLoadingPoints = ".."; 
			else sLoadingPoints = "...";
			Timers.Reset("Loading");
		}
	}

	/// <summary>
	/// Unity calls this after a scene finishes loading, so the SavePos list always describes the
	/// current scene.
	/// </summary>
	public virtual void OnLevelWasLoaded( int level )
	{
		StartCoroutine(ListObjects("SavePos"));
	}

	/// <summary>
	/// Only the "SavePos" value does anything. The names are copied 0.1 seconds after the objects
	/// are found, so during that wait the name array holds nulls, and an entry whose object is
	/// destroyed in the meantime stays null.
	/// </summary>
	public virtual IEnumerator ListObjects( string objType )
	{
		if (objType == "SavePos")
		{
			savePosList = FindAndOrderGO("SavePos");
			savePosNamesList = new string[savePosList.Length];
			yield return new WaitForSeconds(0.1f);
			for ( var i = 0; i < savePosList.Length; i++ )
			{
				if (savePosList[i]) savePosNamesList[i] = savePosList[i].name;
			}
		}
	}

	public virtual void AddToDestroyed( string objName )
	{
		// One object name per line in the level folder; File.AppendAllText creates the file but
		// not the folder, which SaveLevel creates before calling this.
		var file = ((("Saves/" + profileName + "/") + levelName + "/destroyed.byd"));
		File.AppendAllText(file, (objName + "\n"));
	}

	/// <summary>
	/// Compares whole lines exactly against objName. On a match it destroys the scene object that
	/// GameObject.Find returns for that name and returns true, so the caller skips loading that
	/// object; without the file it returns false.
	/// </summary>
	public virtual bool MustBeDestroyed( string objName )
	{
		var file = ((("Saves/" + profileName + "/") + levelName + "/destroyed.byd"));
		if (File.Exists(file))
		{
			var savedObj = File.ReadAllLines(file);
			for ( var i = 0; i < savedObj.Length; i++ )
			{
				if (savedObj[i] == objName)
				{
					Destroy(GameObject.Find(objName));
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// The keys written here must match the strings tested in LoadSavedGame character for
	/// character; the loader finds each line by key, so the order of lines does not matter.
	/// </summary>
	public virtual void SavePlayer()
	{
		print("Saving Player infos");
		var file = ((("Saves/" + profileName) + "/player.byd"));
		var content = new UnityScript.Lang.Array();
		// Directory.CreateDirectory does nothing when the folder exists, so these three calls only
		// guarantee the folders before any file is written.
		Directory.CreateDirectory(("Saves/" + profileName));
		Directory.CreateDirectory(("Saves/" + profileName + "/Inv"));
		Directory.CreateDirectory(("Saves/" + profileName + "/Equip"));
		content.push( "[HairStyle] = " + ((ChangeApparencePlayer)GetComponent(typeof(ChangeApparencePlayer))).coiffureActuelle );
		content.push( "[CompteurInst] = " + StaticVariables.compteurInstances );
		var stats = (Stats)GetComponent(typeof(Stats));
		content.push( "[RespawnX] = " + stats.initPos.x );
		content.push( "[RespawnY] = " + stats.initPos.y );
		content.push( "[RespawnZ] = " + stats.initPos.z );
		content.push( "[RespawnRotY] = " + stats.respawnRotY );
		content.push( "[MapRespawn] = " + stats.mapRespawn );
		content.push( "[AmbientRespawn] = " + stats.respawnAmbient );
		content.push( "[LevelPlayer] = " + stats.level );
		content.push( "[LevelProgress] = " + stats.levelProgression );
		content.push( "[StatsPoints] = " + stats.ptsStats );
		content.push( "[HealthBase] = " + stats.vie.bBase );
		content.push( "[HealthCur] = " + stats.vie.cur );
		content.push( "[ManaBase] = " + stats.mana.bBase );
		content.push( "[ManaCur] = " + stats.mana.cur );
		content.push( "[XPCur] = " + stats.xp.x );
		content.push( "[Vitality] = " + stats.vitality.bBase );
		content.push( "[Str] = " + stats.force.bBase );
		content.push( "[Dex] = " + stats.dex.bBase );
		content.push( "[Agi] = " + stats.agi.bBase );
		content.push( "[Magic] = " + stats.magie.bBase );
		content.push( "[ResPoison] = " + stats.resPoison.bBase );
		// Blank separator line; LoadSavedGame ignores it because it contains no key.
		content.push( string.Empty );
		content.push( "[Skill_Unarmored_Base] = " + stats.sansArmure.@base );
		content.push( "[Skill_Unarmored_Progress] = " + stats.sansArmure.progress );
		content.push( "[Skill_LightArmor_Base] = " + stats.armureLegere.@base );
		content.push( "[Skill_LightArmor_Progress] = " + stats.armureLegere.progress );
		content.push( "[Skill_MediumArmor_Base] = " + stats.armureIntermediaire.@base );
		content.push( "[Skill_MediumArmor_Progress] = " + stats.armureIntermediaire.progress );
		content.push( "[Skill_HeavyArmor_Base] = " + stats.armureLourde.@base );
		content.push( "[Skill_HeavyArmor_Progress] = " + stats.armureLourde.progress );
		content.push( "[Skill_Shield_Base] = " + stats.parade.@base );
		content.push( "[Skill_Shield_Progress] = " + stats.parade.progress );
		content.push( "[Skill_Unarmed_Base] = " + stats.mainsNues.@base );
		content.push( "[Skill_Unarmed_Progress] = " + stats.mainsNues.progress );
		content.push( "[Skill_Cutting_Base] = " + stats.lame.@base );
		content.push( "[Skill_Cutting_Progress] = " + stats.lame.progress );
		content.push( "[Skill_Staff_Base] = " + stats.baton.@base );
		content.push( "[Skill_Staff_Progress] = " + stats.baton.progress );
		content.push( "[Skill_Blunt_Base] = " + stats.contondant.@base );
		content.push( "[Skill_Blunt_Progress] = " + stats.contondant.progress );
		content.push( "[Skill_Stabbing_Base] = " + stats.piquant.@base );
		content.push( "[Skill_Stabbing_Progress] = " + stats.piquant.progress );
		content.push( "[Skill_Archery_Base] = " + stats.arc.@base );
		content.push( "[Skill_Archery_Progress] = " + stats.arc.progress );
		content.push( "[Skill_Throw_Base] = " + stats.lancer.@base );
		content.push( "[Skill_Throw_Progress] = " + stats.lancer.progress );
		content.push( "[Skill_MagicalWeapon_Base] = " + stats.arcane.@base );
		content.push( "[Skill_MagicalWeapon_Progress] = " + stats.arcane.progress );
		content.push( "[Skill_Repair_Base] = " + stats.reparation.@base );
		content.push( "[Skill_Repair_Progress] = " + stats.reparation.progress );
		content.push( "[Skill_Dodge_Base] = " + stats.esquive.@base );
		content.push( "[Skill_Dodge_Progress] = " + stats.esquive.progress );
		// File.CreateText truncates any earlier player.byd, so keys removed from this list vanish
		// from the file.
		var stream = File.CreateText(file);
		
		for ( var i = 0; i < content.length; i++ )
		{
			 stream.WriteLine((content[i]) );
		}
		stream.Close();
		// One switch per line, in array order; LoadSavedGame rebuilds the array from these lines
		// in the same order.
		file = (("Saves/" + profileName) + "/switches.byd");
		stream = File.CreateText(file);
		var switches = (Switches)GetComponent(typeof(Switches));
		
		for ( var i = 0; i < switches.switches.length; i++ )
		{
			stream.WriteLine(switches.switches[i]);
		}
		stream.Close();
		print("Saving inventory");

		//DELETE ALL SAVED INV
		FlushDirectory((("Saves/" + profileName) + "/Inv"), false);
		// Clearing both folders first matters because each item has its own file; without it, an
		// item dropped or unequipped since the last save would come back on the next load.
		FlushDirectory((("Saves/" + profileName) + "/Equip"), false);

		var inv = Inventaire;

		// The equipment loop below sits inside this check too, so equipment is saved only when the
		// inventory array exists.
		if (inv.inventaire != null)
		{
			for ( var i = 0; i < inv.inventaire.Length; i++ )
			{
				// Uses Unity's object test, so a slot whose GameObject has been destroyed is
				// skipped like an empty one.
				if (inv.inventaire[i] != null && inv.inventaire[i].go)
				{
					CreateFileItem(inv.inventaire[i].go, "Inv", i, string.Empty, string.Empty);
					// Every extra stacked name gets its own file with the same content and slot; a
					// stack with names A, B and C yields A.byd (the object's own name), B.byd and
					// C.byd, all carrying "[Inventory slot] = i".
					if (inv.inventaire[i].stackNames.Length > 1)
					{
						for ( var j = 1; j < inv.inventaire[i].stackNames.Length; j++ )
						{
							CreateFileItem(inv.inventaire[i].go, "Inv", i, string.Empty, inv.inventaire[i].stackNames[j]);
						}
					}
				}
			}
			for ( var j = 0; j < inv.equipement.Length; j++ )
			{
				if (inv.equipement[j] != null && inv.equipement[j].go)
				{
					// Slot -1 means no "[Inventory slot]" line; the equipment slot name is written
					// instead, and LoadInventory's equipment pass reads it back.
					CreateFileItem(inv.equipement[j].go, "Equip", -1, inv.equipement[j].equipement, string.Empty);
				}
			}
		}

		print("Saving Player and Inventory: Success!");
	}

	/// <summary>
	/// Applies player.byd to the Stats component, restores switches, places the player at the
	/// respawn point and then loads the saved map with inventory restoration. Without the file it
	/// only prints a message and returns, leaving the game untouched.
	/// </summary>
	public virtual void LoadSavedGame()
	{
		string newMap = null;
		var posOrigine = default(Vector3);
		var originRot = default(int);
		var dead = default(bool);
		var file = (((("Saves/" + profileName) + "/player.byd")));
		string[] content = new string[]{};
		Directory.CreateDirectory(("Saves/" + profileName));
		Stats stats = null;
		print("=== LOADING SAVE GAME ===");
		if (!File.Exists(file))
		{
			print(((("Le fichier " + file) + " n'existe pas")));
			return;
		}
		content = File.ReadAllLines(file);
		print("Loading Player infos");
		// Game time is frozen while the values are applied and is set back to 1 before LoadLevel
		// runs.
		Time.timeScale = 0;
		for ( int i = 0, contentcount = content.Length; i < contentcount; i++ )
		{
			var line = content[i];
			// A separate test outside the chain below, so this key is matched independently of the
			// stats keys.
			if (line.Contains("[CompteurInst] = ")) StaticVariables.compteurInstances = UnityScript.Lang.UnityBuiltins.parseInt(line.Replace("[CompteurInst] = ", string.Empty));
			stats = (Stats)GetComponent(typeof(Stats));
			if (line.Contains("[RespawnX] = "))
			{
				stats.initPos.x = UnityScript.Lang.UnityBuiltins.parseFloat(line.Replace("[RespawnX] = ", string.Empty));
				posOrigine.x = stats.initPos.x;
			}
			else if (line.Contains("[RespawnY] = "))
			{
				stats.initPos.y = UnityScript.Lang.UnityBuiltins.parseFloat(line.Replace("[RespawnY] = ", string.Empty));
				posOrigine.y = stats.initPos.y;
			}
			else if (line.Contains("[RespawnZ] = "))
			{
				stats.initPos.z = UnityScript.Lang.UnityBuiltins.parseFloat(line.Replace("[RespawnZ] = ", string.Empty));
				posOrigine.z = stats.initPos.z;
			}
			else if (line.Contains("[RespawnRotY] = "))
			{
				stats.respawnRotY = UnityScript.Lang.UnityBuiltins.parseFloat(line.Replace("[RespawnRotY] = ", string.Empty));
				// The rotation is truncated to an int here, so a saved 123.7 places the player at
				// 123 degrees.
				originRot = (int)stats.respawnRotY;
			}
			else if (line.Contains("[MapRespawn] = "))
			{
				// If the file has no map line, newMap stays null and LoadLevel returns at once, so
				// no overlay is shown and no scene changes.
				newMap = line.Replace("[MapRespawn] = ", string.Empty);
				stats.mapRespawn = newMap;
			}
			else if (line.Contains("[AmbientRespawn] = ")) stats.respawnAmbient = UnityScript.Lang.UnityBuiltins.parseFloat(line.Replace("[AmbientRespawn] = ", string.Empty));
			else if (line.Contains("[LevelPlayer] = ")) stats.level = UnityScript.Lang.UnityBuiltins.parseInt(line.Replace("[LevelPlayer] = ", string.Empty));
			else if (line.Contains("[LevelProgress] = ")) stats.levelProgression = UnityScript.Lang.UnityBuiltins.parseInt(line.Replace("[LevelProgress] = ", string.Empty));
			else if (line.Contains("[StatsPoints] = ")) stats.ptsStats = UnityScript.Lang.UnityBuiltins.parseInt(line.Replace("[StatsPoints] = ", string.Empty));
			else if (line.Contains("[HealthBase] = "))
			{
				var value = UnityScript.Lang.UnityBuiltins.parseInt(line.Replace("[HealthBase] = ", string.Empty));
				stats.vie.bBase = value;
			}
			else if (line.Contains("[HealthCur] = "))
			{
				var value = UnityScript.Lang.UnityBuiltins.parseInt(line.Replace("[HealthCur] = ", string.Empty));
				// A saved health of 0 or less is loaded as 1 and flagged, so stats.MaxLife() runs
				// once all stats are in place.
				if (value <= 0)
				{
					value = 1;
					dead = true;
				}
				stats.vie.cur = value;
			}
			else if (line.Contains("[ManaBase] = "))
			{
				var value = UnityScript.Lang.UnityBuiltins.parseInt(line.Replace("[ManaBase] = ", string.Empty));
				stats.mana.bBase = value;
			}
			else if (line.Contains("[ManaCur] = "))
			{
				var value = UnityScript.Lang.UnityBuiltins.parseInt(line.Replace("[ManaCur] = ", string.Empty));
				stats.mana.cur = value;
			}
			else if (line.Contains("[XPCur] = "))
			{
				var value = UnityScript.Lang.UnityBuiltins.parseInt(line.Replace("[XPCur] = ", string.Empty));
				stats.xp.x = value;
				// CalculeXP runs as soon as XP is read; SavePlayer writes the level and level
				// progress lines before XP, so those are already applied at this point.
				stats.CalculeXP();
			}
			else if (line.Contains("[Vitality] = "))
			{
				var value = UnityScript.Lang.UnityBuiltins.parseInt(line.Replace("[Vitality] = ", string.Empty));
				stats.vitality.bBase = value;
			}
			else if (line.Contains("[Str] = "))
			{
				var value = UnityScript.Lang.UnityBuiltins.parseInt(line.Replace("[Str] = ", string.Empty));
				stats.force.bBase = value;
			}
			else if (line.Contains("[Dex] = "))
			{
				var value = UnityScript.Lang.UnityBuiltins.parseInt(line.Replace("[Dex] = ", string.Empty));
				stats.dex.bBase = value;
			}
			else if (line.Contains("[Agi] = "))
			{
				var value = UnityScript.Lang.UnityBuiltins.parseInt(line.Replace("[Agi] = ", string.Empty));
				stats.agi.bBase = value;
			}
			else if (line.Contains("[Magic] = "))
			{
				var value = UnityScript.Lang.UnityBuiltins.parseInt(line.Replace("[Magic] = ", string.Empty));
				stats.magie.bBase = value;
			}
			else if (line.Contains("[ResPoison] = "))
			{
				var value = UnityScript.Lang.UnityBuiltins.parseInt(line.Replace("[ResPoison] = ", string.Empty));
				stats.resPoison.bBase = value;
			}
			else if (line.Contains("[Skill_Unarmored_Base] = "))
			{
				var value = UnityScript.Lang.UnityBuiltins.parseInt(line.Replace("[Skill_Unarmored_Base] = ", string.Empty));
				stats.sansArmure.@base = value;
			}
			else if (line.Contains("[Skill_Unarmored_Progress] = "))
			{
				var value = UnityScript.Lang.UnityBuiltins.parseInt(line.Replace("[Skill_Unarmored_Progress] = ", string.Empty));
				stats.sansArmure.progress = value;
			}
			else if (line.Contains("[Skill_LightArmor_Base] = "))
			{
				var value = UnityScript.Lang.UnityBuiltins.parseInt(line.Replace("[Skill_LightArmor_Base] = ", string.Empty));
				stats.armureLegere.@base = value;
			}
			else if (line.Contains("[Skill_LightArmor_Progress] = "))
			{
				var value = UnityScript.Lang.UnityBuiltins.parseInt(line.Replace("[Skill_LightArmor_Progress] = ", string.Empty));
				stats.armureLegere.progress = value;
			}
			else if (line.Contains("[Skill_MediumArmor_Base] = "))
			{
				var value = UnityScript.Lang.UnityBuiltins.parseInt(line.Replace("[Skill_MediumArmor_Base] = ", string.Empty));
				stats.armureIntermediaire.@base = value;
			}
			else if (line.Contains("[Skill_MediumArmor_Progress] = "))
			{
				var value = UnityScript.Lang.UnityBuiltins.parseInt(line.Replace("[Skill_MediumArmor_Progress] = ", string.Empty));
				stats.armureIntermediaire.progress = value;
			}
			else if (line.Contains("[Skill_HeavyArmor_Base] = "))
			{
				var value = UnityScript.Lang.UnityBuiltins.parseInt(line.Replace("[Skill_HeavyArmor_Base] = ", string.Empty));
				stats.armureLourde.@base = value;
			}
			else if (line.Contains("[Skill_HeavyArmor_Progress] = "))
			{
				var value = UnityScript.Lang.UnityBuiltins.parseInt(line.Replace("[Skill_HeavyArmor_Progress] = ", string.Empty));
				stats.armureLourde.progress = value;
			}
			else if (line.Contains("[Skill_Shield_Base] = "))
			{
				var value = UnityScript.Lang.UnityBuiltins.parseInt(line.Replace("[Skill_Shield_Base] = ", string.Empty));
				stats.parade.@base = value;
			}
			else if (line.Contains("[Skill_Shield_Progress] = "))
			{
				var value = UnityScript.Lang.UnityBuiltins.parseInt(line.Replace("[Skill_Shield_Progress] = ", string.Empty));
				stats.parade.progress = value;
			}
			else if (line.Contains("[Skill_Unarmed_Base] = "))
			{
				var value = UnityScript.Lang.UnityBuiltins.parseInt(line.Replace("[Skill_Unarmed_Base] = ", string.Empty));
				stats.mainsNues.@base = value;
			}
			else if (line.Contains("[Skill_Unarmed_Progress] = "))
			{
				var value = UnityScript.Lang.UnityBuiltins.parseInt(line.Replace("[Skill_Unarmed_Progress] = ", string.Empty));
				stats.mainsNues.progress = value;
			}
			else if (line.Contains("[Skill_Cutting_Base] = "))
			{
				var value = UnityScript.Lang.UnityBuiltins.parseInt(line.Replace("[Skill_Cutting_Base] = ", string.Empty));
				stats.lame.@base = value;
			}
			else if (line.Contains("[Skill_Cutting_Progress] = "))
			{
				var value = UnityScript.Lang.UnityBuiltins.parseInt(line.Replace("[Skill_Cutting_Progress] = ", string.Empty));
				stats.lame.progress = value;
			}
			else if (line.Contains("[Skill_Staff_Base] = "))
			{
				var value = UnityScript.Lang.UnityBuiltins.parseInt(line.Replace("[Skill_Staff_Base] = ", string.Empty));
				stats.baton.@base = value;
			}
			else if (line.Contains("[Skill_Staff_Progress] = "))
			{
				var value = UnityScript.Lang.UnityBuiltins.parseInt(line.Replace("[Skill_Staff_Progress] = ", string.Empty));
				stats.baton.progress = value;
			}
			else if (line.Contains("[Skill_Blunt_Base] = "))
			{
				var value = UnityScript.Lang.UnityBuiltins.parseInt(line.Replace("[Skill_Blunt_Base] = ", string.Empty));
				stats.contondant.@base = value;
			}
			else if (line.Contains("[Skill_Blunt_Progress] = "))
			{
				var value = UnityScript.Lang.UnityBuiltins.parseInt(line.Replace("[Skill_Blunt_Progress] = ", string.Empty));
				stats.contondant.progress = value;
			}
			else if (line.Contains("[Skill_Stabbing_Base] = "))
			{
				var value = UnityScript.Lang.UnityBuiltins.parseInt(line.Replace("[Skill_Stabbing_Base] = ", string.Empty));
				stats.piquant.@base = value;
			}
			else if (line.Contains("[Skill_Stabbing_Progress] = "))
			{
				var value = UnityScript.Lang.UnityBuiltins.parseInt(line.Replace("[Skill_Stabbing_Progress] = ", string.Empty));
				stats.piquant.progress = value;
			}
			else if (line.Contains("[Skill_Archery_Base] = "))
			{
				var value = UnityScript.Lang.UnityBuiltins.parseInt(line.Replace("[Skill_Archery_Base] = ", string.Empty));
				stats.arc.@base = value;
			}
			else if (line.Contains("[Skill_Archery_Progress] = "))
			{
				var value = UnityScript.Lang.UnityBuiltins.parseInt(line.Replace("[Skill_Archery_Progress] = ", string.Empty));
				stats.arc.progress = value;
			}
			else if (line.Contains("[Skill_Throw_Base] = "))
			{
				var value = UnityScript.Lang.UnityBuiltins.parseInt(line.Replace("[Skill_Throw_Base] = ", string.Empty));
				stats.lancer.@base = value;
			}
			else if (line.Contains("[Skill_Throw_Progress] = "))
			{
				var value = UnityScript.Lang.UnityBuiltins.parseInt(line.Replace("[Skill_Throw_Progress] = ", string.Empty));
				stats.lancer.progress = value;
			}
			else if (line.Contains("[Skill_MagicalWeapon_Base] = "))
			{
				var value = UnityScript.Lang.UnityBuiltins.parseInt(line.Replace("[Skill_MagicalWeapon_Base] = ", string.Empty));
				stats.arcane.@base = value;
			}
			else if (line.Contains("[Skill_MagicalWeapon_Progress] = "))
			{
				var value = UnityScript.Lang.UnityBuiltins.parseInt(line.Replace("[Skill_MagicalWeapon_Progress] = ", string.Empty));
				stats.arcane.progress = value;
			}
			else if (line.Contains("[Skill_Repair_Base] = "))
			{
				var value = UnityScript.Lang.UnityBuiltins.parseInt(line.Replace("[Skill_Repair_Base] = ", string.Empty));
				stats.reparation.@base = value;
			}
			else if (line.Contains("[Skill_Repair_Progress] = "))
			{
				var value = UnityScript.Lang.UnityBuiltins.parseInt(line.Replace("[Skill_Repair_Progress] = ", string.Empty));
				stats.reparation.progress = value;
			}
			else if (line.Contains("[Skill_Dodge_Base] = "))
			{
				var value = UnityScript.Lang.UnityBuiltins.parseInt(line.Replace("[Skill_Dodge_Base] = ", string.Empty));
				stats.esquive.@base = value;
			}
			else if (line.Contains("[Skill_Dodge_Progress] = "))
			{
				var value = UnityScript.Lang.UnityBuiltins.parseInt(line.Replace("[Skill_Dodge_Progress] = ", string.Empty));
				stats.esquive.progress = value;
			}
		}
		// Called once after the whole file has been read, so every derived value sees all the new
		// base values together.
		stats.StatsUpdated();
		if (dead) stats.MaxLife();
		file = ((("Saves/" + profileName) + "/switches.byd"));
		var switches = (Switches)GetComponent(typeof(Switches));
		// Replaced with a fresh array, so switches set during the current session do not survive
		// the load.
		switches.switches = new UnityScript.Lang.Array();
		var fichier = File.ReadAllLines(file);
		for ( int j = 0, fichiercount = fichier.Length; j < fichiercount; j++ )
		{
			var commutateur = fichier[j];
			switches.switches.push(commutateur);
		}
		var infoQuest = (InfoQuest)GetComponent(typeof(InfoQuest));
		infoQuest.RebuildQuestList();
		// The player is positioned and rotated on the Y axis before the scene request, using the
		// values collected during parsing.
		transform.position = posOrigine;
		var rot = transform.eulerAngles;
		rot.y = originRot;
		transform.eulerAngles = rot;
		Time.timeScale = 1;
		print(("Loading level : " + newMap));
		// save is false, so the current level is not written over; loadInventory is true, so
		// LoadLevelPart2 restores equipment and inventory. If newMap equals the current scene,
		// only part two runs.
		LoadLevel(newMap, false, true);
		print("Loading level: Success");
	}

	/// <summary>
	/// Started twice in the same frame by LoadLevelPart2: with true for equipment, then with false
	/// for inventory. The inventory pass waits on canLoadInv, so items reach their slots only after
	/// everything has been equipped.
	/// </summary>
	public virtual IEnumerator LoadInventory( bool equip )
	{
		GetInfos();
		var path = "Saves/" + profileName + "/Inv/";
		if (equip)
		{
			print("Loading Equipment");
			// Moves a folder named Equipement to Equip when only the former exists, so both folder
			// names load.
			if (Directory.Exists((("Saves/" + profileName) + "/Equipement/")) && !Directory.Exists((("Saves/" + profileName) + "/Equip/"))) Directory.Move((((("Saves/" + profileName) + "/Equipement/"))), (((("Saves/" + profileName) + "/Equip/"))));
			path = (("Saves/" + profileName) + "/Equip/");
			// Cleared synchronously because the equipment coroutine is started first; the
			// inventory coroutine therefore sees false even if an earlier load left the flag set.
			canLoadInv = false;
		}
		else
		{
			print("Waiting for Equipment loading to finish");
			while (!canLoadInv)
			{
				// WaitForEndOfFrame is not affected by Time.timeScale, so this wait continues
				// while LoadLevelPart2 has time frozen.
				yield return new WaitForEndOfFrame();
			}
			print("Equipment loaded, continuing");
		}
		// Same rename for the inventory folder: Inventory becomes Inv when only the former exists.
		if (Directory.Exists((("Saves/" + profileName) + "/Inventory/")) && !Directory.Exists((("Saves/" + profileName) + "/Inv/")))
		{
			print("Upgrading Save to new system (Inventory -> Inv)");
			Directory.Move((((("Saves/" + profileName) + "/Inventory/"))), (((("Saves/" + profileName) + "/Inv/"))));
		}
		if (Directory.Exists(path))
		{
			var info = new System.IO.DirectoryInfo(path);
			var fileInfo = info.GetFiles();
			string[] fileContent = null;
			GameObject obj = null;
			for ( int i = 0, fileInfocount = fileInfo.Length; i < fileInfocount; i++ )
			{
				var files = fileInfo[i];
				var fileN = files.Name;
				if (fileN.Contains(".byd"))
				{
					fileContent = File.ReadAllLines(path + fileN);
					var objN = fileN.Replace(".byd", string.Empty);
					var loaded = (GameObject)Resources.Load("Stuff/" + fileContent[1].Replace("PREFAB: ", string.Empty), typeof(GameObject));
					if (!loaded)
					{
						print("Error in " + fileN + ": " + fileContent[1].Replace("PREFAB: ", string.Empty) + " n'existe pas");
					}
					else
					{
						obj = (GameObject)Instantiate(loaded);
						var sObj = (Objet)obj.GetComponent(typeof(Objet));
						// The name comes from the file name, not the clone: "X(Clone)" becomes
						// "X", and every "DROPED_BY" becomes "D".
						objN = objN.Replace("(Clone)", string.Empty);
						objN = objN.Replace("DROPED_BY", "D");
						obj.name = objN;
						LoadScriptObjet(obj.transform, fileContent);
						sObj.quickMode = true;
						if (equip)
						{
							// Equipment is first picked into slot 0; the loop then waits frame by
							// frame until the Objet reports enPlace, so pieces go in one at a
							// time.
							Inventaire.PickItem(obj.transform, sObj, false, 0);
							while (!sObj.enPlace)
							{
								yield return new WaitForEndOfFrame();
							}
						}
						var j = 0;
						var fileContent2 = fileContent;
						// Scans every line, so the slot line written at the end of the file is
						// found wherever it sits. For inventory, "[Inventory slot] = 4" picks the
						// item into slot 4, and each stacked copy from its own file targets the
						// same slot.
						for ( int fileContentcount = fileContent2.Length; j < fileContentcount; j++ )
						{
							var line = fileContent2[j];
							if (equip)
							{
								if (line.Contains("[Equipement slot] = ")) Inventaire.Equip(line.Replace("[Equipement slot] = ", string.Empty), 0);
							}
							else if (line.Contains("[Inventory slot] = ")) Inventaire.PickItem(obj.transform, sObj, false, UnityScript.Lang.UnityBuiltins.parseInt(line.Replace("[Inventory slot] = ", string.Empty)));
						}
						// quickMode is true only for the span in which the item is placed and
						// slotted.
						sObj.quickMode = false;
					}
				}
			}
			// Set only inside the folder check, so the inventory pass continues only after an
			// equipment pass that found its Equip folder.
			if (equip) canLoadInv = true;
		}
	}

	public virtual void CreateFileItem( GameObject objet )
	{
		// Default form: the folder is chosen from the object's tag, and no slot lines are written.
		CreateFileItem(objet, string.Empty, -1, string.Empty, string.Empty);
	}

	/// <summary>
	/// Chooses the file path, writes the VERSION line and then the layout for the object's kind.
	/// With tag "Creature", name "Wolf01", level "Forest" and profile "p", the file is
	/// "Saves/p/Forest/Creatures/Wolf01.byd". A custom path puts the file in
	/// "Saves/p/&lt;customPath&gt;/" under customFileName if one is given, otherwise under the
	/// object's name.
	/// </summary>
	public virtual void CreateFileItem( GameObject objet, string customPath, int invPos, string equip, string customFileName )
	{
		// Objects with a Trigger whose isSaved is false are never written.
		if (objet.GetComponent(typeof(Trigger)) && !((Trigger)objet.GetComponent(typeof(Trigger))).isSaved) return;
		string file = null;
		if (customPath == string.Empty)
		{
			if (objet.CompareTag("PickUp")) file = "Saves/" + profileName + "/" + levelName + "/Items/" + objet.name + ".byd";
			else if (objet.CompareTag("Creature")) file = "Saves/" + profileName + "/" + levelName + "/Creatures/" + objet.name + ".byd";
			else if (objet.CompareTag("Trigger")) file = "Saves/" + profileName + "/" + levelName + "/Triggers/" + objet.name + ".byd";
			else file = "Saves/" + profileName + "/" + levelName + "/" + objet.name + ".byd";
		}
		else if (customFileName != string.Empty) file = "Saves/" + profileName + "/" + customPath + "/" + customFileName + ".byd";
		else file = "Saves/" + profileName + "/" + customPath + "/" + objet.name + ".byd";
		// Two inventory items with the same name map to the same file; the later one overwrites
		// the earlier one, and only this message reports it.
		if (customPath == "Inv" && File.Exists(file)) print((("Error: The file " + file) + " already exists. It's probably caused by two items having the same name"));
		// This path is built only for the length warning and the log; the file itself is created
		// at the relative path held in file. Over 260 characters the file is still written.
		var path = (Application.dataPath + "/" + file);
		if (path.Length > 260) print("<color=#848602>" + objet.name + "</color> has a too long name !");
		print("Saving " + path + " -> " + path.Length + " chars");
		var content = File.CreateText(file);
		content.WriteLine((("VERSION: " + currentVersion)));
		// Pickups, inventory items and equipment use the Objet layout; every other object gets a
		// layout chosen by its tag below.
		if (objet.CompareTag("PickUp") || customPath == "Inv" || customPath == "Equip")
		{
			SaveObjet(content, (Objet)objet.GetComponent(typeof(Objet)));
		}
		else
		{
			// Creature layout: position x, y and z, faction, eloignementMaxPosDepart and
			// needingAttention, then optional lines that depend on the components present.
			// LoadObject reads those optional lines only when it finds the same components, so the
			// creature must carry the same components when loaded.
			if (objet.CompareTag("Creature"))
			{
				content.WriteLine(objet.transform.position.x);
				content.WriteLine(objet.transform.position.y);
				content.WriteLine(objet.transform.position.z);
				var npc = (NPC)objet.GetComponent(typeof(NPC));
				content.WriteLine(npc.faction);
				content.WriteLine(npc.eloignementMaxPosDepart);
				content.WriteLine(npc.needingAttention);
				var equipement = (Equipement)objet.GetComponent(typeof(Equipement));
				if (equipement) content.WriteLine("---");
				var inventory = (Inventory)objet.GetComponent(typeof(Inventory));
				if (inventory) content.WriteLine(inventory.respawned);
				var stats = (Stats)objet.GetComponent(typeof(Stats));
				if (stats) content.WriteLine(stats.vie.cur);
			}
			else if (objet.CompareTag("SavePos") || objet.CompareTag("Idole"))
			{
				// The renderer and collider lines exist only when those components are present,
				// followed by Euler angles x, y, z and local position x, y, z.
				if (objet.GetComponent<Renderer>()) content.WriteLine(objet.GetComponent<Renderer>().enabled);
				if (objet.GetComponent<Collider>()) content.WriteLine(objet.GetComponent<Collider>().isTrigger);
				var pos = objet.transform;
				content.WriteLine(pos.eulerAngles.x);
				content.WriteLine(pos.eulerAngles.y);
				content.WriteLine(pos.eulerAngles.z);
				content.WriteLine(pos.localPosition.x);
				content.WriteLine(pos.localPosition.y);
				content.WriteLine(pos.localPosition.z);
			}
			else if ((objet.CompareTag("Door") && objet.GetComponent(typeof(Trigger))) || objet.CompareTag("Trigger"))
			{
				var trigger = (Trigger)objet.GetComponent(typeof(Trigger));
				// With applyOnRoot, the state is taken from the Trigger on the hierarchy root
				// rather than from this object.
				if (trigger.applyOnRoot) trigger = (Trigger)objet.transform.root.GetComponent(typeof(Trigger));
				content.WriteLine(trigger.locked);
				content.WriteLine(trigger.opened);
				content.WriteLine(trigger.keySystemName);
				// Saving also plays the trigger's animation when its key name is "alreadyUsed".
				if (trigger.keySystemName == "alreadyUsed") trigger.PlayAnimation();
				if (objet.GetComponent(typeof(Door)))
				{
					var door = (Door)objet.GetComponent(typeof(Door));
					content.WriteLine(door.open);
				}
			}
			// Any non-item object with an NPCDialog gets this line, whatever its tag; it is the
			// last line that LoadObject reads.
			var dialog = (NPCDialog)objet.GetComponent(typeof(NPCDialog));
			if (dialog) content.WriteLine(("Dialogue: " + dialog.blocDisplayed));
		}
		// Slot lines go at the end; LoadInventory scans every line for them, while LoadScriptObjet
		// reads only fixed indices and never reaches them.
		if (equip != string.Empty) content.WriteLine(("[Equipement slot] = " + equip));
		if (invPos != -1) content.WriteLine(("[Inventory slot] = " + invPos));
		content.Close();
	}

	public virtual void SaveLevel()
	{
		// The parameterless form passes true; the parameter is not read in the body below.
		StartCoroutine(SaveLevel(true));
	}

	/// <summary>
	/// Coroutine: everything up to the 0.2-second wait runs synchronously inside StartCoroutine, so
	/// all files and the backup exist before the caller continues. StaticVariables.saving stays
	/// true until that wait has ended.
	/// </summary>
	public virtual IEnumerator SaveLevel( bool deleteDestroyedFile )
	{
		print("=== SAVING ===");
		GameObject[] obj = null;

		// Restarting Start clears Saves/%Backup%. savePosList is kept from the level's load, so a
		// SavePos destroyed since then is recorded below.
		StartCoroutine(Start());
		StaticVariables.saving = true;

		SavePlayer();
		// Refreshes levelName so the level folders below belong to the scene that is currently
		// loaded.
		GetInfos();

		System.IO.Directory.CreateDirectory((((("Saves/" + profileName) + "/") + levelName)));
		System.IO.Directory.CreateDirectory((((((("Saves/" + profileName) + "/") + levelName)) + "/Items")));
		System.IO.Directory.CreateDirectory((((((("Saves/" + profileName) + "/") + levelName)) + "/Creatures")));
		System.IO.Directory.CreateDirectory((((((("Saves/" + profileName) + "/") + levelName)) + "/Triggers")));
		// Only Items is emptied first: a pickup collected since the last save loses its file, and
		// LoadItems then destroys its scene copy. Creature and trigger files are simply
		// overwritten one by one.
		FlushDirectory((((((("Saves/" + profileName) + "/") + levelName)) + "/Items/")), false);
		obj = FindAndOrderGO("Creature");
		for ( int i = 0, objcount = obj.Length; i < objcount; i++ )
		{
			var objects = obj[i];
			if (objects.GetComponent(typeof(NPC))) CreateFileItem(objects);
			else if (Application.isEditor) print("Erreur: " + objects.transform.name + " n'est pas une Créature bien que taggé comme tel");
		}
		obj = savePosList;
		if (obj != null)
		{
			for ( int j = 0, objcount2 = obj.Length; j < objcount2; j++ )
			{
				var objects2 = obj[j];
				// A SavePos destroyed since the list was built is added to the destroyed list by
				// its remembered name at the same index.
				if (objects2) CreateFileItem(objects2);
				else AddToDestroyed(savePosNamesList[j]);
			}
		}
		obj = FindAndOrderGO("Door");
		for ( int k = 0, objcount3 = obj.Length; k < objcount3; k++ )
		{
			var objects3 = obj[k];
			if (objects3.GetComponent(typeof(Door))) CreateFileItem(objects3);
			else print("Erreur: " + objects3.transform.name + " n'est pas une Porte bien que taggé comme tel (root: " + objects3.transform.root.name + ")");
		}
		obj = FindAndOrderGO("Idole");
		for ( int l = 0, objcount4 = obj.Length; l < objcount4; l++ )
		{
			var objects4 = obj[l];
			CreateFileItem(objects4);
		}
		obj = FindAndOrderGO("Trigger");
		for ( int m = 0, objcount5 = obj.Length; m < objcount5; m++ )
		{
			var objects5 = obj[m];
			// isSaved is tested here and again inside CreateFileItem, so unsaved triggers never
			// get a file.
			if (objects5.GetComponent(typeof(Trigger)) && ((Trigger)objects5.GetComponent(typeof(Trigger))).isSaved) CreateFileItem(objects5);
		}
		obj = FindAndOrderGO("PickUp");
		for ( int n = 0, objcount6 = obj.Length; n < objcount6; n++ )
		{
			var item = obj[n];
			if (item.GetComponent(typeof(Objet))) CreateFileItem(item);
		}
		// Folder named month-day-year with two-digit month and day; a second save on the same day
		// overwrites that day's copy.
		var date = DateTime.Now.ToString("MM-dd-yyyy");
		// The backup sits inside the profile folder being copied; CopyDirectory skips folders
		// whose path contains "%Backup%", so it is never copied into itself.
		CopyDirectory("Saves/" + profileName, "Saves/" + profileName + "/%Backup%/" + date + "/");

		yield return new WaitForSeconds(0.2f);
		StaticVariables.saving = false;
		print("Saving level: Success");
	}

	/// <summary>
	/// Reverses CreateFileItem for creatures, SavePos, idoles, doors and triggers by reading lines
	/// in the same order they were written. Pickups are handled by LoadItems instead. Without a
	/// file the object keeps its scene state.
	/// </summary>
	public virtual void LoadObject( GameObject objet )
	{
		if (objet.GetComponent(typeof(Trigger)) && !((Trigger)objet.GetComponent(typeof(Trigger))).isSaved) return;
		GetInfos();
		if (objet.CompareTag("Creature")) fileName = "Saves/" + profileName + "/" + levelName + "/Creatures/" + objet.name + ".byd";
		else if (objet.CompareTag("Trigger")) fileName = "Saves/" + profileName + "/" + levelName + "/Triggers/" + objet.name + ".byd";
		else fileName = "Saves/" + profileName + "/" + levelName + "/" + objet.name + ".byd";
		var savedValue = default(int);
		if (!File.Exists(fileName)) return;
		using var content = File.OpenText(fileName);
		var fileVersion = UnityScript.Lang.UnityBuiltins.parseInt(content.ReadLine().Replace("VERSION: ", string.Empty));
		if (objet.CompareTag("Creature"))
		{
			var respawnChance = default(int);
			// Objects with TasSkeleton skip the three saved position lines and keep their scene
			// position, while the reader stays aligned with the remaining lines.
			if (objet.GetComponent(typeof(TasSkeleton)))
			{
				var i = 0;
				while (i < 3)
				{
					content.ReadLine();
					i++;
				}
			}
			else
			{
				var position = objet.transform.position;
				position.x = UnityScript.Lang.UnityBuiltins.parseFloat(content.ReadLine());
				objet.transform.position = position;
				position = objet.transform.position;
				position.y = UnityScript.Lang.UnityBuiltins.parseFloat(content.ReadLine());
				objet.transform.position = position;
				position = objet.transform.position;
				position.z = UnityScript.Lang.UnityBuiltins.parseFloat(content.ReadLine());
				objet.transform.position = position;
			}
			var npc = (NPC)objet.GetComponent(typeof(NPC));
			// The faction was written as its enum name, so Enum.Parse turns the text back into the
			// value.
			npc.faction = (Faction)Enum.Parse(typeof(Faction), content.ReadLine());
			npc.eloignementMaxPosDepart = UnityScript.Lang.UnityBuiltins.parseFloat(content.ReadLine());
			npc.needingAttention = bool.Parse(content.ReadLine());
			npc.NeedAttention(npc.needingAttention);
			// The percentage is truncated to an int, so 30.9 becomes 30.
			respawnChance = (int)npc.percentChanceRespawn;
			var equipement = (Equipement)objet.GetComponent(typeof(Equipement));
			if (equipement) content.ReadLine();
			var inventory = (Inventory)objet.GetComponent(typeof(Inventory));
			// Read only when an Inventory exists, matching the optional line the writer adds for
			// the same component.
			if (inventory) inventory.respawned = bool.Parse(content.ReadLine());
			var stats = (Stats)objet.GetComponent(typeof(Stats));
			if (stats)
			{
				savedValue = UnityScript.Lang.UnityBuiltins.parseInt(content.ReadLine());
				// vie.Calcule runs before vie.max is used below.
				stats.vie.Calcule();
				if (savedValue == 0)
				{
					// A saved health of 0 gives a respawn roll: Random.Range(0, 101) returns 0 to
					// 100, so a chance of 30 respawns on 31 of 101 values, at full max health.
					// Otherwise the creature's components are disabled, Depop is called and health
					// stays 0.
					if (respawnChance > 0 && UnityEngine.Random.Range(0, 101) <= respawnChance)
					{
						savedValue = (int)stats.vie.max;
						if (objet.GetComponent(typeof(Equipement))) ((Equipement)objet.GetComponent(typeof(Equipement))).DisableStuffAtStart();
						if (objet.GetComponent(typeof(Inventory))) ((Inventory)objet.GetComponent(typeof(Inventory))).respawned = true;
					}
					else
					{
						if (objet.GetComponent(typeof(TasSkeleton))) ((TasSkeleton)objet.GetComponent(typeof(TasSkeleton))).enabled = false;
						if (objet.GetComponent(typeof(Equipement))) ((Equipement)objet.GetComponent(typeof(Equipement))).enabled = false;
						stats.Depop();
					}
				}
				stats.vie.cur = savedValue;
			}
		}
		else if (objet.CompareTag("SavePos") || objet.CompareTag("Idole"))
		{
			// Each of these lines is read only when the matching component exists, mirroring the
			// writer, so the following lines stay aligned.
			if (objet.GetComponent<Renderer>()) objet.GetComponent<Renderer>().enabled = bool.Parse(content.ReadLine());
			if (objet.GetComponent<Collider>()) objet.GetComponent<Collider>().isTrigger = bool.Parse(content.ReadLine());
			var pos = objet.transform;
			var angles = pos.eulerAngles;
			angles.x = UnityScript.Lang.UnityBuiltins.parseFloat(content.ReadLine());
			pos.eulerAngles = angles;
			angles = pos.eulerAngles;
			angles.y = UnityScript.Lang.UnityBuiltins.parseFloat(content.ReadLine());
			pos.eulerAngles = angles;
			angles = pos.eulerAngles;
			angles.z = UnityScript.Lang.UnityBuiltins.parseFloat(content.ReadLine());
			pos.eulerAngles = angles;
			var localPosition = pos.localPosition;
			localPosition.x = UnityScript.Lang.UnityBuiltins.parseFloat(content.ReadLine());
			pos.localPosition = localPosition;
			localPosition = pos.localPosition;
			localPosition.y = UnityScript.Lang.UnityBuiltins.parseFloat(content.ReadLine());
			pos.localPosition = localPosition;
			localPosition = pos.localPosition;
			localPosition.z = UnityScript.Lang.UnityBuiltins.parseFloat(content.ReadLine());
			pos.localPosition = localPosition;
		}
		else if ((objet.CompareTag("Door") && objet.GetComponent(typeof(Trigger))) || objet.CompareTag("Trigger"))
		{
			var trigger = (Trigger)objet.GetComponent(typeof(Trigger));
			if (trigger.applyOnRoot) trigger = (Trigger)objet.transform.root.GetComponent(typeof(Trigger));
			var stateRead = bool.Parse(content.ReadLine());
			// UnlockFromSave is called only when the trigger is locked now and the save says
			// unlocked.
			if (trigger.locked && !stateRead) trigger.UnlockFromSave();
			trigger.locked = stateRead;
			trigger.opened = bool.Parse(content.ReadLine());
			if (trigger.opened && trigger.openCloseFurniture) trigger.OpenCloseFurniture(true);
			trigger.keySystemName = content.ReadLine();
			// On load the animation plays only when animTrigger is also "Open"; the save path
			// plays it for any animTrigger.
			if ((trigger.keySystemName == "alreadyUsed") && (trigger.animTrigger == "Open")) trigger.PlayAnimation();
			if (objet.GetComponent(typeof(Door)))
			{
				var door = (Door)objet.GetComponent(typeof(Door));
				door.open = bool.Parse(content.ReadLine());
			}
		}
		var dialog = (NPCDialog)objet.GetComponent(typeof(NPCDialog));
		// The dialog line comes last for every kind of object, after all tag-specific lines.
		if (dialog) dialog.blocDisplayed = UnityScript.Lang.UnityBuiltins.parseInt(content.ReadLine().Replace("Dialogue: ", string.Empty));
		content.Close();
	}

	public virtual void LoadLevel()
	{
		// Passing the scene that is already loaded skips the scene change, so only LoadLevelPart2
		// reapplies the saved state, without saving and without loading the inventory.
		LoadLevel(Application.loadedLevelName, false, false);
	}

	public virtual void LoadLevel( string newLevel, bool save, bool loadInventory )
	{
		// Null, empty and the literal text "null" all stop here, before the overlay is shown.
		if (string.IsNullOrEmpty(newLevel) || newLevel == "null" || newLevel == string.Empty)return;
		Loading();
		StaticVariables.WipeCreatures();
		// GetInfos still sees the old scene at this point, so the level being left is saved;
		// SaveLevel's synchronous part writes all its files before the scene request below.
		if (save)
		{
			GetInfos();
			SaveLevel();
		}
		if (newLevel != string.Empty && newLevel != Application.loadedLevelName)
		{
			print(("Loading " + newLevel + " (Application)"));
			UnityEngine.SceneManagement.SceneManager.LoadScene(newLevel);
			print(("Successfully loaded " + newLevel + " (Application)"));
		}
	    // Time must run because LoadLevelPart2 begins with a WaitForSeconds, which uses scaled
	    // time and would never finish at a time scale of 0.
	    if (Time.timeScale < 1) Time.timeScale = 1;
	    StartCoroutine(LoadLevelPart2(newLevel, save, loadInventory));
	}

	/// <summary>
	/// Waits 0.2 seconds for the new scene, freezes time, then applies the saved state in this
	/// order: inventory coroutines, creatures, doors, triggers, SavePos, idoles and items. A level
	/// with no save folder keeps its scene defaults.
	/// </summary>
	public virtual IEnumerator LoadLevelPart2( string newLevel, bool save, bool loadInventory )
	{
		yield return new WaitForSeconds(0.2f);
		Time.timeScale = 0;
		GetInfos();
		print("Loading PART 2 (" + newLevel + ", " + save + ", " + loadInventory + ")");
		// Equipment is started first so it clears canLoadInv before the inventory pass checks it.
		if (loadInventory)
		{
			StartCoroutine(LoadInventory(true));
			StartCoroutine(LoadInventory(false));
		}
		// Uses newLevel rather than levelName, so the folder matches the scene that was requested.
		var dir = "Saves/" + profileName + "/" + newLevel;
		if (Directory.Exists(dir))
		{
			print("Loading Creatures");
			var obj = FindAndOrderGO("Creature");
			for ( int i = 0, objcount = obj.Length; i < objcount; i++ )
			{
				var element = obj[i];
				if (!element.GetComponent(typeof(NPC))) print("Erreur: " + element.name + " est taggué comme Creature mais n'a pas de NPC.js");
				else LoadObject(element);
			}
			print("Loading Doors");
			obj = FindAndOrderGO("Door");
			for ( int j = 0, objcount2 = obj.Length; j < objcount2; j++ )
			{
				var element2 = obj[j];
				if (element2.GetComponent(typeof(Door))) LoadObject(element2);
			}
			print("Loading Triggers");
			obj = FindAndOrderGO("Trigger");
			for ( int k = 0, objcount3 = obj.Length; k < objcount3; k++ )
			{
				var element3 = obj[k];
				if (element3.GetComponent(typeof(Trigger)) && ((Trigger)element3.GetComponent(typeof(Trigger))).isSaved) LoadObject(element3);
			}
			print("Loading SavePos objects");
			obj = savePosList;
			// Falls back to a fresh search when the list has not been built yet or is empty.
			if (obj == null || obj.Length == 0) obj = FindAndOrderGO("SavePos");
			for ( int l = 0, objcount4 = obj.Length; l < objcount4; l++ )
			{
			    // SavePos objects in the destroyed list are removed from the scene and not loaded.
			    if (MustBeDestroyed(obj[l].name))continue;
			    LoadObject(obj[l]);
			}
			print("Loading Idoles");
			obj = FindAndOrderGO("Idole");
			for ( int m = 0, objcount5 = obj.Length; m < objcount5; m++ )
			{
				var element5 = obj[m];
				LoadObject(element5);
			}
			print("Loading items");
			LoadItems();
		}
		Time.timeScale = 1;
		// Time runs again so LoadingOff's 2-second delay can elapse; with save true, the new level
		// is then saved once it has been loaded.
		StartCoroutine(LoadingOff(2, save));
	}

	/// <summary>
	/// The folder is created first so that flushing a profile with no folder still works;
	/// FlushDirectory then deletes "Saves/&lt;folder&gt;" with everything in it.
	/// </summary>
	public virtual void DeleteSave( string folder )
	{
		System.IO.Directory.CreateDirectory(("Saves/" + folder));
		FlushDirectory("Saves/" + folder, true);
	}

	/// <summary>
	/// Recursive copy that overwrites existing files; a subfolder is skipped when its path contains
	/// "%Backup%".
	/// </summary>
	public virtual void CopyDirectory( string sourcePath, string destPath )
	{
		string folder = null;
		if (!Directory.Exists(destPath)) Directory.CreateDirectory(destPath);
		for ( int i = 0, filecount = Directory.GetFiles(sourcePath).Length; i < filecount; i++ )
		{
			var file = Directory.GetFiles(sourcePath)[i];
			folder = Path.Combine(destPath, Path.GetFileName(file));
			File.Copy(file, folder, true);
		}
		for ( int i = 0, foldercount = Directory.GetDirectories(sourcePath).Length; i < foldercount; i++ )
		{
			var folders = Directory.GetDirectories(sourcePath)[i];
			folder = Path.Combine(destPath, Path.GetFileName(folders));
			if (!folders.Contains("%Backup%")) CopyDirectory(folders, folder);
		}
	}

	/// <summary>
	/// Deletes every file, and every subfolder with all its contents; the top folder itself goes
	/// only when delete is true. Directory.Delete without recursion needs an empty folder, which
	/// the flush provides.
	/// </summary>
	public virtual void FlushDirectory( string dir, bool delete )
	{
		var directory = new System.IO.DirectoryInfo(dir);
		var files = directory.GetFiles();
		for ( int i = 0, filescount = files.Length; i < filescount; i++ )
		{
			var file = files[i];
			File.Delete(file.FullName);
		}
		// The list is read once: each subfolder is gone once flushed.
		var subDirectories = directory.GetDirectories();
		for ( int i = 0, subDirectoryCount = subDirectories.Length; i < subDirectoryCount; i++ )
		{
			var subDirectory = subDirectories[i];
			FlushDirectory(subDirectory.FullName, true);
		}
		if (delete) Directory.Delete(dir);
	}

	public virtual void GetInfos()
	{
		// Only writer of levelName; every per-level path built afterwards depends on this call.
		levelName = Application.loadedLevelName;
	}

	/// <summary>
	/// Returns the objects with the given tag ordered by name, so saving and loading visit them in
	/// the same order. For objects "Wolf2", "Bear" and "Wolf1" it returns Bear, Wolf1, Wolf2. Only
	/// active objects are found by FindGameObjectsWithTag.
	/// </summary>
	public virtual GameObject[] FindAndOrderGO( string tagObj )
	{
		GameObject[] objets = null;
		var names = new UnityScript.Lang.Array();
		var ordered = new UnityScript.Lang.Array();
		objets = GameObject.FindGameObjectsWithTag(tagObj);
		for ( int i = 0, objetscount = objets.Length; i < objetscount; i++ )
		{
			var objet = objets[i];
			names.Push(objet.name);
		}
		names.Sort();
		// In the Editor, every pair of equal names prints a message, since same-named objects
		// share one save file.
		if (Application.isEditor)
		{
			for ( int i = 0; i < names.length; i++ )
			{
				for ( int j = 0; j < names.length; j++ )
				{
					if (i != j && (string)names[i] == (string)names[j]) print("Erreur: " + names[i] + " ont un nom identique alors qu'ils vont etre sauvegardés !");
				}
			}
		}
		// Rebuilds the list by walking the sorted names and appending the objects whose name
		// matches each one.
		for ( int k = 0; k < names.length; k++ )
		{
			var element = (string)names[k];
			for ( int l = 0, objetscount2 = objets.Length; l < objetscount2; l++ )
			{
				var balise = objets[l];
				if (balise.name == element) ordered.Push(balise);
			}
		}
		return (GameObject[])ordered.ToBuiltin(typeof(GameObject));
	}

	/// <summary>
	/// Writes the fixed Objet layout that LoadScriptObjet reads by index. After the caller's
	/// VERSION line at 0 come PREFAB at 1, position at 3–5, rotation at 7–9, puissance at 11–12,
	/// valeurArmure at 13–14, porteeCac at 15, durability at 16–18 after its header, canBeRepair at
	/// 19, sale values at 21–22, names and descriptions at 24–28, colour at 29–32 and the card
	/// number at 33. The "=...=" lines at 2, 6, 10, 16, 20 and 23 are never parsed. A null Objet
	/// writes just "NULL".
	/// </summary>
	public virtual void SaveObjet( object file, Objet obj )
	{
		var writer = (TextWriter)file;
		if (obj)
		{
			writer.WriteLine(("PREFAB: " + obj.fileName));
			writer.WriteLine("=Position XYZ:=");
			writer.WriteLine(obj.transform.position.x);
			writer.WriteLine(obj.transform.position.y);
			writer.WriteLine(obj.transform.position.z);
			writer.WriteLine("=Rotation(EulerAngles) XYZ:=");
			writer.WriteLine(obj.transform.eulerAngles.x);
			writer.WriteLine(obj.transform.eulerAngles.y);
			writer.WriteLine(obj.transform.eulerAngles.z);
			writer.WriteLine("=Stats (Puissance/VA/Portee)=");
			writer.WriteLine(obj.puissance.x);
			writer.WriteLine(obj.puissance.y);
			writer.WriteLine(obj.valeurArmure.x);
			writer.WriteLine(obj.valeurArmure.y);
			writer.WriteLine(obj.porteeCac);
			writer.WriteLine("=Durabilite=");
			writer.WriteLine(obj.durability.x);
			writer.WriteLine(obj.durability.y);
			writer.WriteLine(obj.canBeRepair);
			writer.WriteLine("=Vente=");
			writer.WriteLine(obj.enVente);
			writer.WriteLine(obj.valeurMarchande);
			writer.WriteLine("=Divers=");
			writer.WriteLine(obj.nameSystem);
			writer.WriteLine(obj.names[0]);
			writer.WriteLine(obj.names[1]);
			writer.WriteLine(obj.description[0]);
			writer.WriteLine(obj.description[1]);
			writer.WriteLine(obj.appliqueCouleur);
			writer.WriteLine(obj.couleurUnie.r);
			writer.WriteLine(obj.couleurUnie.g);
			writer.WriteLine(obj.couleurUnie.b);
			// The card number is written only for objects with a CardGame component, as the last
			// line of the layout at index 33.
			if (((CardGame)obj.transform.GetComponent(typeof(CardGame))) && currentVersion >= 1)writer.WriteLine(((CardGame)obj.transform.GetComponent(typeof(CardGame))).numCard);
		}
		else writer.WriteLine("NULL");
	}

	/// <summary>
	/// Reads the SaveObjet layout by fixed index, skipping the header lines, so any change to the
	/// writer's order must be copied here. Slot lines after the layout are ignored.
	/// </summary>
	public virtual void LoadScriptObjet( Transform trans, string[] fileContent )
	{
		var objScript = (Objet)trans.GetComponent(typeof(Objet));
		var fileVersion = UnityScript.Lang.UnityBuiltins.parseInt(fileContent[0].Replace("VERSION: ", string.Empty));
		var posX = default(float);
		var posY = default(float);
		var posZ = default(float);
		var rotX = default(float);
		var rotY = default(float);
		var rotZ = default(float);
		posX = UnityScript.Lang.UnityBuiltins.parseFloat(fileContent[3]);
		var position = trans.position;
		position.x = posX;
		trans.position = position;
		posY = UnityScript.Lang.UnityBuiltins.parseFloat(fileContent[4]);
		position = trans.position;
		position.y = posY;
		trans.position = position;
		posZ = UnityScript.Lang.UnityBuiltins.parseFloat(fileContent[5]);
		position = trans.position;
		position.z = posZ;
		trans.position = position;
		rotX = UnityScript.Lang.UnityBuiltins.parseFloat(fileContent[7]);
		var angles = trans.eulerAngles;
		angles.x = rotX;
		trans.eulerAngles = angles;
		rotY = UnityScript.Lang.UnityBuiltins.parseFloat(fileContent[8]);
		angles = trans.eulerAngles;
		angles.y = rotY;
		trans.eulerAngles = angles;
		rotZ = UnityScript.Lang.UnityBuiltins.parseFloat(fileContent[9]);
		angles = trans.eulerAngles;
		angles.z = rotZ;
		trans.eulerAngles = angles;
		objScript.puissance.x = UnityScript.Lang.UnityBuiltins.parseFloat(fileContent[11]);
		objScript.puissance.y = UnityScript.Lang.UnityBuiltins.parseFloat(fileContent[12]);
		objScript.valeurArmure.x = UnityScript.Lang.UnityBuiltins.parseFloat(fileContent[13]);
		objScript.valeurArmure.y = UnityScript.Lang.UnityBuiltins.parseFloat(fileContent[14]);
		objScript.porteeCac = UnityScript.Lang.UnityBuiltins.parseFloat(fileContent[15]);
		objScript.durability.x = UnityScript.Lang.UnityBuiltins.parseFloat(fileContent[17]);
		objScript.durability.y = UnityScript.Lang.UnityBuiltins.parseFloat(fileContent[18]);
		// Called after both durability values have been read.
		objScript.CalculePuissanceWithDurability();
		objScript.canBeRepair = bool.Parse(fileContent[19]);
		objScript.enVente = bool.Parse(fileContent[21]);
		objScript.valeurMarchande = UnityScript.Lang.UnityBuiltins.parseInt(fileContent[22]);
		objScript.nameSystem = fileContent[24];
		objScript.names[0] = fileContent[25];
		objScript.names[1] = fileContent[26];
		objScript.description[0] = fileContent[27];
		objScript.description[1] = fileContent[28];
		objScript.appliqueCouleur = bool.Parse(fileContent[29]);
		// The colour lines are always present, but they are applied only when appliqueCouleur is
		// true; each value is read as an integer and cast to byte.
		if (objScript.appliqueCouleur)
		{
			objScript.couleurUnie.r = (byte)UnityScript.Lang.UnityBuiltins.parseInt(fileContent[30]);
			objScript.couleurUnie.g = (byte)UnityScript.Lang.UnityBuiltins.parseInt(fileContent[31]);
			objScript.couleurUnie.b = (byte)UnityScript.Lang.UnityBuiltins.parseInt(fileContent[32]);
			objScript.SetColorUnie();
		}
		var cardScript = (CardGame)trans.GetComponent(typeof(CardGame));
		if (cardScript && fileVersion >= 1)
		{
			cardScript.numCard = UnityScript.Lang.UnityBuiltins.parseInt(fileContent[33]);
			// Start is called again after numCard has been set.
			cardScript.Start();
		}
	}

	/// <summary>
	/// Reconciles the level's pickups with their files in two passes. First, each scene pickup with
	/// a file of its name gets the saved values, and one without a file is destroyed. Then every
	/// file with no object of that name instantiates its prefab from "Stuff/" and takes the file's
	/// name. For example, "Torch.byd" with no "Torch" in the scene creates a new object named
	/// "Torch".
	/// </summary>
	public virtual void LoadItems()
	{
		GetInfos();
		var path = "Saves/" + profileName + "/" + levelName + "/Items/";
		if (!Directory.Exists(path)) return;
		var info = new System.IO.DirectoryInfo(path);
		// The file list is read once, before the first pass.
		var fileInfo = info.GetFiles();
		string[] fileContent = null;
		print("Loading PickUps");
		var savedObjects = GameObject.FindGameObjectsWithTag("PickUp");
		for ( int i = 0, savedObjectscount = savedObjects.Length; i < savedObjectscount; i++ )
		{
			var obj3 = savedObjects[i];
			if (File.Exists(path + obj3.name + ".byd"))
			{
				fileContent = File.ReadAllLines(path + obj3.name + ".byd");
				LoadScriptObjet(obj3.transform, fileContent);
			}
			else Destroy(obj3);
		}
		for ( int j = 0, fileInfocount = fileInfo.Length; j < fileInfocount; j++ )
		{
			var files = fileInfo[j];
			var fileN = files.Name;
			if (fileN.Contains(".byd"))
			{
				fileContent = File.ReadAllLines(path + fileN);
				var objN = fileN.Replace(".byd", string.Empty);
				var obj2 = GameObject.Find(objN);
				if (!obj2)
				{
					var r = "Stuff/" + fileContent[1].Replace("PREFAB: ", string.Empty);
					print("Loading resource " + r);
					var loaded = (GameObject)Resources.Load(r, typeof(GameObject));
					if (!loaded)
					{
						print("Error in " + fileN + ": " + fileContent[1].Replace("PREFAB: ", string.Empty) + " n'existe pas");
						continue;
					}
					obj2 = (GameObject)Instantiate(loaded);
					obj2.name = objN;
					LoadScriptObjet(obj2.transform, fileContent);
				}
			}
		}
		print("Loading Items : Success!");
	}

	/// <summary>
	/// While loading, draws the full-screen background and the centred image at loadingAlpha, then
	/// the opaque bars, the label and the hint. On a 1920x1080 screen with a 512-pixel image, the
	/// image sits at (704, 284). The English label is 285 pixels wide at x = 960 - 142.5 = 817.5.
	/// </summary>
	public virtual void OnGUI()
	{
		GUI.skin = skinLoading;
		var resHeight = Screen.height;
		var resWidth = Screen.width;
		if (loading)
		{
			GUI.depth = 0;
			var textSize = new Vector2(285, 80);
			var uiHeight = 100;
			GUI.skin.label.fontSize = 64;
			// French uses font size 55 and a 345-pixel box instead of 64 and 285, so "Chargement"
			// fits.
			if (language == 1)
			{
				GUI.skin.label.fontSize = 55;
				textSize.x = 345;
			}
			var textPos = resWidth / 2 - textSize.x / 2;
			var col = GUI.color;
			col.a = loadingAlpha;
			GUI.color = col;
			GUI.DrawTexture(new Rect(0, 0, resWidth, resHeight), backgroundColorImage);
			GUI.DrawTexture(new Rect(resWidth / 2 - sizeLoadingImageSelected / 2, resHeight / 2 - sizeLoadingImageSelected / 2, sizeLoadingImageSelected, sizeLoadingImageSelected), loadingScreens[loadingScreen]);
			// Alpha is reset to 1, so the bars and text are always opaque.
			col = GUI.color;
			col.a = 1;
			GUI.color = col;
			GUI.DrawTexture(new Rect(0, 0, resWidth, uiHeight), squares[0]);
			GUI.DrawTexture(new Rect(0, resHeight - uiHeight, resWidth, uiHeight), squares[0]);
			GUI.DrawTexture(new Rect(0, uiHeight, resWidth, 5), squares[1]);
			GUI.DrawTexture(new Rect(0, resHeight - uiHeight - 5, resWidth, 5), squares[1]);
			if (language == 1) GUI.Label(new Rect(textPos, 10, textSize.x, textSize.y), ("Chargement" + sLoadingPoints));
			else GUI.Label(new Rect(textPos, 10, textSize.x, textSize.y), ("Loading" + sLoadingPoints));
			var astuceW = 800;
			var astuceY = Screen.height - 130;
			// A centred 800-pixel-wide label starting 130 pixels above the bottom edge, drawn with
			// the skin's "astuceLabel" style.
			GUI.Label(new Rect(Screen.width / 2 - astuceW / 2, astuceY, astuceW, 150), astuceLoadingSelected, "astuceLabel");
		}
	}

	/// <summary>
	/// Turns the overlay on only when at least one loading image exists; otherwise nothing is
	/// shown, and a message is printed only in the Editor. It also expects a GameObject named
	/// "MainMenu", since GetComponent is called on what GameObject.Find returns.
	/// </summary>
	public virtual void Loading()
	{
		language = PlayerPrefs.GetInt("Language", 0);
		if (loadingScreens.Length > 0)
		{
			// The integer Random.Range excludes its upper bound, so the index runs from 0 to
			// Length - 1.
			loadingScreen = UnityEngine.Random.Range(0, loadingScreens.Length);
			backgroundColorImage = loadingBackgroundColors[loadingScreen];
			sizeLoadingImageSelected = loadingScreens[loadingScreen].height;
			astuceLoadingSelected = GetAstucesLoading();
			var main = (MainMenu)GameObject.Find("MainMenu").GetComponent(typeof(MainMenu));
			loading = true;
			StaticVariables.Loading(true);
			loadingAlpha = 1;
		}
		else if (Application.isEditor) print("SaveLoad from GameObject " + gameObject.name + "can't display a loadingScreen");
	}

	/// <summary>
	/// Builds a 1x1 texture for each loading image from that image's pixel at (0,0), the
	/// bottom-left corner in Unity. The images must be readable for GetPixel. Point filtering and
	/// clamping keep the stretched texture one flat colour, and Apply uploads the pixel.
	/// </summary>
	public virtual void CreateLoadingBackgroundColors()
	{
		loadingBackgroundColors = new Texture2D[loadingScreens.Length];
		for ( int i = 0, loadingBackgroundColorscount = loadingBackgroundColors.Length; i < loadingBackgroundColorscount; i++ )
		{
			loadingBackgroundColors[i] = new Texture2D(1, 1, TextureFormat.ARGB32, false);
			loadingBackgroundColors[i].SetPixel(0, 0, loadingScreens[i].GetPixel(0, 0));
			loadingBackgroundColors[i].filterMode = FilterMode.Point;
			loadingBackgroundColors[i].wrapMode = TextureWrapMode.Clamp;
			loadingBackgroundColors[i].Apply();
		}
	}

	/// <summary>
	/// After the delay, optionally saves the new level with SaveLevel(false), enables the camera
	/// tagged MainCamera and turns the overlay off.
	/// </summary>
	public virtual IEnumerator LoadingOff( float delay, bool save )
	{
		if (delay > 0) yield return new WaitForSeconds(delay);
		if (save)
		{
			GetInfos();
			StartCoroutine(SaveLevel(false));
		}
		GameObject.FindWithTag("MainCamera").GetComponent<Camera>().enabled = true;
		loading = false;
		StaticVariables.Loading(false);
	}

	/// <summary>
	/// Builds the French and English hint lists. The bound key names from cInput are inserted when
	/// the lists are built, so a key rebound later appears only after the lists are rebuilt, which
	/// Start does on each run.
	/// </summary>
	public virtual void SetAstucesLoading()
	{
		astucesLoading = new UnityScript.Lang.Array();
		astucesLoadingEn = new UnityScript.Lang.Array();
		astucesLoading.push( "Les choses changent parfois à l'auberge, pense à y faire un tour de temps en temps." );
		astucesLoading.push( "Ton équipement peut-être recyclé pour créer divers objets." );
		astucesLoading.push( "Avec le temps, ton équipement s'use et perd en efficacité, pense à le réparer avec l'outil adéquat." );
		astucesLoading.push( "Une pièce d'équipement tombant à 0 de durabilité n'est pas détruite, juste moins efficace." );
		astucesLoading.push( "Ton équipement peut-être détruit pour obtenir des pièces de récup' en bois, métal, étoffe,..." );
		astucesLoading.push( "Tu peux déplacer certains objets en maintenant la touche " + cInput.GetText("Grab items") + ". Cela permet par exemple d'ouvrir les caisses." );
		astucesLoading.push( "Shift + " + cInput.GetText("Next item") + " / " + cInput.GetText("Previous item") + " permet de voir ton personnage à la troisème personne. Idéal pour admirer ton nouvel équipement !" );
		astucesLoading.push( "Place de la nourriture crue sur un feu pour la cuire." );
		astucesLoading.push( "Pense à dormir dans un lit pour sauvegarder ta partie et changer ton point de respawn." );
		astucesLoading.push( "Dormir dans un lit changera ton point de respawn et sauvegardera la partie." );
		astucesLoading.push( "Si tu es perdu, pense a consulter ton journal de quête dans la fenêtre d'inventaire." );
		astucesLoading.push( "N'hésites pas à jeter des objets par terre si tu manques de place d'inventaire, il attendront ton retour bien sagement ;)" );
		astucesLoading.push( "Le jeu ne se résume pas qu'à sa quête principale, explore bien partout pour ne rien louper !" );
		astucesLoading.push( "Jette tes fioles vides dans de l'eau pour les remplir" );
		astucesLoadingEn.push( "Things change at the inn from time to time." );
		astucesLoadingEn.push( "Your stuff can be recycled to create new items." );
		astucesLoadingEn.push( "Over time, your equipment wears out and loses in efficiency, don't forget to repair it with the appropriate tool." );
		astucesLoadingEn.push( "Your equipment can't break, it just lose efficiency along its durability." );
		astucesLoadingEn.push( "You can break your stuff to get some wooden, metal, cloth... scrap." );
		astucesLoadingEn.push( "Shift + " + cInput.GetText("Next item") + "/" + cInput.GetText("Previous item") + " let you see your character from a 3rd person view. Great to see how that new cloak looks on you!" );
		astucesLoadingEn.push( "You can move some items with " + cInput.GetText("Grab items") + ". This is used to open crates, for example." );
		astucesLoadingEn.push( "Drop your raw food on a fire to cook it." );
		astucesLoadingEn.push( "Don't forget to sleep in a bed to save your progress and change your respawn point." );
		astucesLoadingEn.push( "Sleeping in a bed will change your respawn point and save the game." );
		astucesLoadingEn.push( "Lost? Now might be a good time to read your quest log in the inventory window." );
		astucesLoadingEn.push( "Don't hesitate to drop items on the ground if you need some inventory space, they won't go anywhere ;)" );
		astucesLoadingEn.push( "Your main quest is not all there is to do in this game, be sure to explore everything to acquire side quests!" );
		astucesLoadingEn.push( "Throw an empty vial in water to fill it" );
		astucesLoading.push( "Le Myrmidion est bercé par la douce lumière bleue du Myrne. Cette énorme entité n'est ni vraiment un dieu, ni vraiment un astre." );
		astucesLoadingEn.push( "The Myrmidion is soothed by the Myrne's blue light. This enormous entity is neither truly a god nor truly a star." );
	}

	/// <summary>
	/// Builds the lists on first use if Start has not done so yet. Language 1 draws from the French
	/// list and any other value from the English one; each list is sampled on its own, so the lists
	/// do not need to line up.
	/// </summary>
	public virtual string GetAstucesLoading()
	{
		if (astucesLoading == null) SetAstucesLoading();
		string selectedItem;
		if (language == 1)
		{
			object objSelect = astucesLoading[UnityEngine.Random.Range(0, astucesLoading.length)];
			selectedItem = (string)objSelect;
		}
		else
		{
			object objSelect2 = astucesLoadingEn[UnityEngine.Random.Range(0, astucesLoadingEn.length)];
			selectedItem = (string)objSelect2;
		}
		return selectedItem;
	}

}
