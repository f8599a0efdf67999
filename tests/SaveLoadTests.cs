/*
 * Tests the save and load cycle of SaveLoad in a world that Program.Build creates for the profile
 * Tester, with frames driven through the engine host. Each test gets a fresh temporary working
 * directory, so the relative Saves paths start empty. Tests run one at a time because the engine
 * lists, PlayerPrefs and StaticVariables are static and shared. Helpers spawn items from the Stuff
 * resources, hand them to the player's Inventory through PickItem, and repeat Loading until a
 * wanted tip shows. Tests either write save files by hand and check the restored objects, or save
 * through SaveLoad and read the files back.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays in the example's world, started in a folder of its own.
/// </summary>
public class SaveLoadTests
{
	private SaveLoad saveLoad;

	/// <summary>
	/// Inventory and Stats come from the object that holds SaveLoad, so these are the player's, not
	/// a creature's.
	/// </summary>
	private Inventory inventory { get { return (Inventory)saveLoad.GetComponent(typeof(Inventory)); } }

	private Stats stats { get { return (Stats)saveLoad.GetComponent(typeof(Stats)); } }

	public SaveLoadTests()
	{
		// A new empty folder as working directory keeps one test's save files from being seen by
		// the next.
		Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
		// Language 0 gives the English loading texts that one test checks; the French test sets 1
		// instead.
		PlayerPrefs.SetInt("Language", 0);
		// The flag is static and could be left on by an earlier test, so it is cleared before the
		// world is built.
		StaticVariables.Loading(false);
		Program.Build("Tester");
		Program.Run(0.5f);
		saveLoad = Program.saveLoad;
	}

	/// <summary>
	/// Calls Loading until the tip holds the words (a tip is drawn at random), then one frame.
	/// </summary>
	private string[] LoadingScreenWith( string words )
	{
		// Tips are drawn at random, so this retries up to 500 times; if the words never appear,
		// the last labels come back and the caller's assertion fails.
		for ( var i = 0; i < 500 && !Engine.labels.Any(l => l.Contains(words)); i++ )
		{
			saveLoad.Loading();
			// Each frame clears the labels before OnGUI runs, so the labels hold only this frame's
			// drawing.
			Engine.Frame(0.1f);
		}
		return Engine.labels.ToArray();
	}

	/// <summary>
	/// A new item of that prefab in the level, with that name.
	/// </summary>
	private static GameObject Item( string prefab, string name )
	{
		// Resources.Load gives the stored prefab, which is out of the scene; Instantiate makes a
		// live copy called name(Clone), which is then renamed.
		var item = (GameObject)Object.Instantiate(Resources.Load("Stuff/" + prefab, typeof(GameObject)));
		item.name = name;
		return item;
	}

	private void Carry( string prefab, string name, int slot )
	{
		var item = Item(prefab, name);
		inventory.PickItem(item.transform, (Objet)item.GetComponent(typeof(Objet)), false, slot);
	}

	[Fact]
	public void SaveWritesThePlayerTheInventoryTheLevelAndTheDaysBackup()
	{
		stats.ptsStats = 9;
		stats.lame.@base = 33;
		((Switches)saveLoad.GetComponent(typeof(Switches))).switches.push("QueteLoup");
		Carry("Epee", "Epee", 2);
		// Both potions go to slot 3 and stack, so Potion1 holds the slot and Potion2 only joins
		// its stackNames, yet each gets its own file below.
		Carry("Potion", "Potion1", 3);
		Carry("Potion", "Potion2", 3);
		// The helmet lands in slot 0, then Equip moves it to the Tete slot and empties slot 0, so
		// it is saved under Equip, not Inv.
		Carry("Casque", "Casque", 0);
		inventory.Equip("Tete", 0);
		saveLoad.SaveLevel();
		Program.Run(1);
		var player = File.ReadAllLines("Saves/Tester/player.byd");
		Assert.Contains("[StatsPoints] = 9", player);
		Assert.Contains("[Skill_Cutting_Base] = 33", player);
		Assert.Equal(new[] { "QueteLoup" }, File.ReadAllLines("Saves/Tester/switches.byd"));
		Assert.Equal(new[] { "Epee.byd", "Potion1.byd", "Potion2.byd" }, Directory.GetFiles("Saves/Tester/Inv").Select(Path.GetFileName).Order());
		// The last line of an item file records where the item goes back: its inventory slot, or
		// the equipment slot's name.
		Assert.Equal("[Inventory slot] = 3", File.ReadAllLines("Saves/Tester/Inv/Potion2.byd").Last());
		Assert.Equal("[Equipement slot] = Tete", File.ReadAllLines("Saves/Tester/Equip/Casque.byd").Last());
		Assert.Equal(new[] { "VERSION: 2", "5", "0", "5", "Hostile", "10", "False", "---", "False", "30", "Dialogue: 0" }, File.ReadAllLines("Saves/Tester/Village/Creatures/Loup.byd"));
		Assert.Equal(new[] { "VERSION: 2", "True", "False", "ClePorte", "False" }, File.ReadAllLines("Saves/Tester/Village/Porte.byd"));
		// The backup folder is named after today's date as month-day-year.
		foreach (var file in new[] { "Lit", "Idole", "Triggers/Coffre", "Items/Epee", "%Backup%/" + DateTime.Now.ToString("MM-dd-yyyy") + "/Inv/Potion2" })
		{
			// Each file may sit under the level's folder or the profile's folder; the message
			// names the one that is absent.
			Assert.True(File.Exists("Saves/Tester/Village/" + file + ".byd") || File.Exists("Saves/Tester/" + file + ".byd"), file);
		}
	}

	[Fact]
	public void LoadBringsBackThePlayerAtFullLifeInTheSavedMapWithItsSwitchesAndItems()
	{
		Directory.CreateDirectory("Saves/Tester/Inv");
		Directory.CreateDirectory("Saves/Tester/Equip");
		// HealthCur 0 against HealthBase 140 checks that loading fills life; XPCur 350 at level 2
		// needs (2 + 1) * 100 = 300, so level 3 with 50 left and 5 points.
		File.WriteAllLines("Saves/Tester/player.byd", new[] { "[RespawnX] = 101.5", "[RespawnRotY] = 90", "[MapRespawn] = Foret", "[LevelPlayer] = 2", "[HealthBase] = 140", "[HealthCur] = 0", "[XPCur] = 350", "[Skill_Dodge_Base] = 23" });
		File.WriteAllLines("Saves/Tester/switches.byd", new[] { "QueteLoup" });
		saveLoad.CreateFileItem(Item("Potion", "Potion"), "Inv", 3, string.Empty, string.Empty);
		// The second potion is saved under the name Potion2 in the same slot, so both must come
		// back as one stack of two.
		saveLoad.CreateFileItem(Item("Potion", "Potion"), "Inv", 3, string.Empty, "Potion2");
		saveLoad.CreateFileItem(Item("Casque", "Casque"), "Equip", -1, "Tete", string.Empty);
		var switches = ((Switches)saveLoad.GetComponent(typeof(Switches))).switches;
		// Oubli is in memory but not in switches.byd, so its absence after loading shows the list
		// is replaced, not merged.
		switches.push("Oubli");
		saveLoad.LoadSavedGame();
		Program.Run(1);
		Assert.Equal("Foret", Application.loadedLevelName);
		// RespawnRotY must set both the stored respawnRotY and the player's current rotation.
		Assert.Equal((101.5f, 90f, 90f), (saveLoad.transform.position.x, saveLoad.transform.eulerAngles.y, stats.respawnRotY));
		Assert.Equal((140, 3, 50f, 5, 23), (stats.vie.cur, stats.level, stats.xp.x, stats.ptsStats, stats.esquive.@base));
		Assert.Equal(new object[] { "QueteLoup" }, ((Switches)saveLoad.GetComponent(typeof(Switches))).switches);
		Assert.Equal(new object[] { "QueteLoup" }, ((InfoQuest)saveLoad.GetComponent(typeof(InfoQuest))).quetes);
		Assert.Equal("Casque", inventory.equipement[0].go.name);
		Assert.Equal(new[] { "Potion", "Potion2" }, inventory.inventaire[3].stackNames);
		Assert.Null(inventory.inventaire[0].go);
	}

	[Fact]
	public void APickedItemLeavesTheLevelIntoTheFirstFreeSlotWhenAnotherItemHoldsItsOwn()
	{
		Carry("Potion", "Potion1", 3);
		// Slot 3 holds a potion, not a sword, so the sword goes to the first free slot, 0.
		Carry("Epee", "Epee7", 3);
		Assert.Equal(("Potion1", "Epee7"), (inventory.inventaire[3].go.name, inventory.inventaire[0].go.name));
		// PickItem deactivates the item, and Find sees only active objects.
		Assert.Null(GameObject.Find("Epee7"));
	}

	[Fact]
	public void LoadWithNoSaveChangesNothing()
	{
		saveLoad.LoadSavedGame();
		Program.Run(1);
		// With no save files, the starting level Village and the initial life 100 stay as built.
		Assert.Equal(("Village", 100), (Application.loadedLevelName, stats.vie.cur));
	}

	[Fact]
	public void OldSavesLoadTheirItemsThroughTheRenamedFolders()
	{
		// Items are written under Inventory and Equipement rather than Inv and Equip; loading must
		// still restore them, and the Inv and Equip folders exist afterwards.
		Directory.CreateDirectory("Saves/Tester/Inventory");
		Directory.CreateDirectory("Saves/Tester/Equipement");
		File.WriteAllLines("Saves/Tester/player.byd", new[] { "[MapRespawn] = Village" });
		File.WriteAllLines("Saves/Tester/switches.byd", new string[0]);
		saveLoad.CreateFileItem(Item("Epee", "Epee"), "Inventory", 5, string.Empty, string.Empty);
		saveLoad.CreateFileItem(Item("Casque", "Casque"), "Equipement", -1, "Tete", string.Empty);
		saveLoad.LoadSavedGame();
		Program.Run(1);
		Assert.Equal(("Epee", "Casque"), (inventory.inventaire[5].go.name, inventory.equipement[0].go.name));
		Assert.True(Directory.Exists("Saves/Tester/Inv") && Directory.Exists("Saves/Tester/Equip"));
	}

	[Fact]
	public void AnItemBlockComesBackAsItWasSaved()
	{
		var carte = Item("Carte", "Carte");
		var objet = (Objet)carte.GetComponent(typeof(Objet));
		carte.transform.position = new Vector3(1, 2, 3);
		carte.transform.eulerAngles = new Vector3(0, 45, 0);
		objet.puissance = new Vector2(20, 40);
		objet.valeurArmure = new Vector2(4, 5);
		objet.porteeCac = 2.5f;
		// Durability 10 of 40 gives 0.5 + 0.5 * 10 / 40 = 0.625, so power (20, 40) becomes the
		// (12.5, 25) asserted below.
		objet.durability = new Vector2(10, 40);
		objet.enVente = true;
		objet.valeurMarchande = 99;
		objet.names = new[] { "Reine", "Queen" };
		objet.description = new[] { "Une carte", "A card" };
		objet.appliqueCouleur = true;
		objet.couleurUnie = new Color32(200, 100, 50, 255);
		((CardGame)carte.GetComponent(typeof(CardGame))).numCard = 2;
		Directory.CreateDirectory("Saves/Tester/Carte");
		saveLoad.CreateFileItem(carte, "Carte", -1, string.Empty, string.Empty);
		var copy = Item("Carte", "Copy");
		// The block is applied to a fresh copy of the same prefab, so every compared value has to
		// come from the file.
		saveLoad.LoadScriptObjet(copy.transform, File.ReadAllLines("Saves/Tester/Carte/Carte.byd"));
		var loaded = (Objet)copy.GetComponent(typeof(Objet));
		Assert.Equal((carte.transform.position, carte.transform.eulerAngles), (copy.transform.position, copy.transform.eulerAngles));
		Assert.Equal((objet.puissance, objet.valeurArmure, objet.porteeCac, objet.durability, objet.enVente, objet.valeurMarchande), (loaded.puissance, loaded.valeurArmure, loaded.porteeCac, loaded.durability, loaded.enVente, loaded.valeurMarchande));
		Assert.Equal(objet.names.Concat(objet.description), loaded.names.Concat(loaded.description));
		Assert.Equal(new Vector2(12.5f, 25), loaded.puissanceEffective);
		var material = copy.GetComponent<Renderer>().material;
		Assert.Equal(((byte)200, (byte)100, (byte)50), (loaded.couleurUnie.r, loaded.couleurUnie.g, loaded.couleurUnie.b));
		// Instantiate cloned the cartes array but kept its elements, so the copy's cartes[2] is
		// the same texture as the original's.
		Assert.Equal(((Color)loaded.couleurUnie, ((CardGame)carte.GetComponent(typeof(CardGame))).cartes[2]), (material.color, material.mainTexture));
	}

	private static T Find<T>( string name ) where T : Component
	{
		// Find skips inactive and destroyed objects, so a missing object makes this throw on null
		// instead of returning null.
		return GameObject.Find(name).GetComponent<T>();
	}

	[Fact]
	public void ChangeLevelSavesTheLevelLeftAndAppliesTheSavedStateOfTheNewOne()
	{
		Directory.CreateDirectory("Saves/Tester/Foret/Creatures");
		Directory.CreateDirectory("Saves/Tester/Foret/Triggers");
		Directory.CreateDirectory("Saves/Tester/Foret/Items");
		// Per the assertions below, the second line gives position x, the fourth z, then faction,
		// eloignementMaxPosDepart and needingAttention, the tenth line life, and the Dialogue line
		// blocDisplayed.
		File.WriteAllLines("Saves/Tester/Foret/Creatures/Loup.byd", new[] { "VERSION: 2", "150", "0", "9", "Amical", "4", "True", "---", "False", "12", "Dialogue: 3" });
		File.WriteAllLines("Saves/Tester/Foret/Triggers/Coffre.byd", new[] { "VERSION: 2", "False", "True", "alreadyUsed" });
		// Trigger files give locked, opened and keySystemName in that order; the door's fifth line
		// sets Door.open.
		File.WriteAllLines("Saves/Tester/Foret/Porte.byd", new[] { "VERSION: 2", "False", "False", "ClePorte", "True" });
		// Per the assertions, the second line is the renderer's enabled, the third the collider's
		// isTrigger, the fifth rotation y and the seventh position x.
		File.WriteAllLines("Saves/Tester/Foret/Lit.byd", new[] { "VERSION: 2", "False", "True", "0", "90", "0", "102", "0", "8" });
		saveLoad.CreateFileItem(Item("Potion", "Potion7"), "Foret/Items", -1, string.Empty, string.Empty);
		// Leaving Village must save it first, which the check on Village's creature file shows.
		saveLoad.LoadLevel("Foret", true, false);
		Program.Run(0);
		Assert.True(File.Exists("Saves/Tester/Village/Creatures/Loup.byd"));
		var loup = Find<NPC>("Loup");
		Assert.Equal((150f, 9f, Faction.Amical, 4f, true), (loup.transform.position.x, loup.transform.position.z, loup.faction, loup.eloignementMaxPosDepart, loup.needingAttention));
		Assert.Equal((12, 3), (Find<Stats>("Loup").vie.cur, Find<NPCDialog>("Loup").blocDisplayed));
		var coffre = Find<Trigger>("Coffre");
		Assert.Equal((false, true, "alreadyUsed"), (coffre.locked, coffre.opened, coffre.keySystemName));
		Assert.Equal((false, true), (Find<Trigger>("Porte").locked, Find<Door>("Porte").open));
		var lit = Find<Renderer>("Lit");
		Assert.Equal((false, true, 90f, 102f), (lit.enabled, Find<Collider>("Lit").isTrigger, lit.transform.eulerAngles.y, lit.transform.position.x));
		Assert.Null(GameObject.Find("Epee"));
		Assert.False(StaticVariables.loading);
		// Leaving Foret saves this new position, so the return trip must show 160, not the 150
		// written by hand.
		loup.transform.position = new Vector3(160, 0, 0);
		saveLoad.LoadLevel("Village", true, false);
		Program.Run(0);
		saveLoad.LoadLevel("Foret", true, false);
		Program.Run(0);
		Assert.Equal((160f, "Potion7"), (Find<NPC>("Loup").transform.position.x, GameObject.Find("Potion7").name));
		Assert.Null(GameObject.Find("Epee"));
		// An item file whose prefab is missing, read before or after another, leaves the other loaded.
		var potion = File.ReadAllLines("Saves/Tester/Foret/Items/Potion7.byd");
		var hache = potion.Select(l => l.Replace("PREFAB: Potion", "PREFAB: Hache")).ToArray();
		// Both orders are tried, so the file with the absent prefab must neither stop items read
		// after it nor undo those read before.
		foreach (var (missing, kept) in new[] { ("Potion8", "Potion9"), ("Potion9", "Potion8") })
		{
			File.WriteAllLines("Saves/Tester/Foret/Items/" + missing + ".byd", hache);
			File.WriteAllLines("Saves/Tester/Foret/Items/" + kept + ".byd", potion);
			saveLoad.LoadLevel();
			Program.Run(0);
			Assert.True(GameObject.Find(kept), kept);
			Object.Destroy(GameObject.Find(kept));
		}
	}

	[Fact]
	public void ADeadCreatureComesBackAtFullHealthWhenItsRespawnChanceWinsElseLeavesTheLevel()
	{
		saveLoad.SaveLevel();
		Program.Run(1);
		// The tenth line is life, so 0 makes the wolf count as dead when the level loads.
		File.WriteAllLines("Saves/Tester/Village/Creatures/Loup.byd", new[] { "VERSION: 2", "5", "0", "5", "Hostile", "10", "False", "---", "False", "0", "Dialogue: 0" });
		// With a chance of 100, the wolf is expected back with life 30 and respawned set; with 0,
		// it is expected gone.
		Find<NPC>("Loup").percentChanceRespawn = 100;
		saveLoad.LoadLevel();
		Program.Run(0);
		Assert.Equal((30, true), (Find<Stats>("Loup").vie.cur, Find<Inventory>("Loup").respawned));
		Find<NPC>("Loup").percentChanceRespawn = 0;
		saveLoad.LoadLevel();
		Program.Run(0);
		Assert.Null(GameObject.Find("Loup"));
	}

	[Fact]
	public void ADestroyedObjectIsGoneWhenItsLevelIsLoaded()
	{
		saveLoad.SaveLevel();
		Program.Run(1);
		// The level load must then remove Lit, and the level's destroyed.byd must list it.
		saveLoad.AddToDestroyed("Lit");
		saveLoad.LoadLevel();
		Program.Run(0);
		Assert.Null(GameObject.Find("Lit"));
		Assert.Equal(new[] { "Lit" }, File.ReadAllLines("Saves/Tester/Village/destroyed.byd"));
		// A SavePos destroyed in play is recorded by the next save.
		saveLoad.LoadLevel("Foret", true, false);
		Program.Run(1);
		Object.Destroy(GameObject.Find("Lit"));
		saveLoad.SaveLevel();
		Program.Run(1);
		saveLoad.LoadLevel();
		Program.Run(0);
		Assert.Null(GameObject.Find("Lit"));
		Assert.Equal(new[] { "Lit" }, File.ReadAllLines("Saves/Tester/Foret/destroyed.byd"));
	}

	[Fact]
	public void DeleteSaveRemovesTheProfileAndLeavesTheOthers()
	{
		Directory.CreateDirectory("Saves/A/Village/Items");
		Directory.CreateDirectory("Saves/A/Inv");
		Directory.CreateDirectory("Saves/B");
		File.WriteAllText("Saves/A/player.byd", "x");
		File.WriteAllText("Saves/A/Village/Items/Epee.byd", "x");
		File.WriteAllText("Saves/B/player.byd", "x");
		// Only Saves/A, nested folders and all, must go, while Saves/B stays.
		saveLoad.DeleteSave("A");
		Assert.False(Directory.Exists("Saves/A"));
		Assert.True(File.Exists("Saves/B/player.byd"));
	}

	[Fact]
	public void LoadingScreenCyclesItsDotsOverTheImageCornerColourWithATipAndTheBoundKeys()
	{
		saveLoad.LoadLevel("Foret", false, false);
		// Twenty frames of 0.1 s: the first label of each frame is the title, and its distinct
		// values give the four dot states.
		var titles = Enumerable.Range(0, 20).Select(i => { Engine.Frame(0.1f); return Engine.labels[0]; }).Distinct().OrderBy(t => t);
		Assert.Equal(new[] { "Loading", "Loading.", "Loading..", "Loading..." }, titles);
		Assert.Equal(new Rect(0, 0, Screen.width, Screen.height), Engine.drawn[0].rect);
		// The full-screen backdrop must share its corner pixel with the image drawn after it.
		Assert.Equal(Engine.drawn[1].texture.GetPixel(0, 0), Engine.drawn[0].texture.GetPixel(0, 0));
		Program.Run(0);
		// Once the world runs on, the loading screen draws nothing more.
		Assert.Empty(Engine.labels);
		// The second label is the tip, which must name the key combinations.
		Assert.Contains("Shift + Mouse Wheel Up/Mouse Wheel Down let you", LoadingScreenWith("Shift + ")[1]);
	}

	[Fact]
	public void LoadingScreenSpeaksFrenchWhenLanguageIsOne()
	{
		PlayerPrefs.SetInt("Language", 1);
		var labels = LoadingScreenWith("touche");
		Assert.StartsWith("Chargement", labels[0]);
		Assert.Contains("maintenant la touche E.", labels[1]);
	}
}
