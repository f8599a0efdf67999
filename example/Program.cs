// The host's part that Unity plays in the game: the two levels and the player with their Inspector
// values, the item prefabs under Resources "Stuff/", the key bindings and the frame loop. Each line
// of standard input calls one job of SaveLoad.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

/// <summary>
/// Builds a two-level game world around a persistent player, then drives it from standard input,
/// where each command line calls one SaveLoad method and then runs frames so its effects play out.
/// Build registers the scenes, item prefabs and key bindings before the player exists, and loads
/// "Village" last. Main first runs half a second of frames, then reads commands until end of input
/// or "quit". Run and the command loop share the saveLoad field and the last printed screen text,
/// so each change of the screen prints once.
/// </summary>
public static class Program
{
	public static SaveLoad saveLoad;

	/// <summary>
	/// Holds the last screen text. A blank screen updates it without printing, so text that returns
	/// after a blank screen prints again.
	/// </summary>
	private static string labels = string.Empty;

	public static void Main( string[] args )
	{
		// The first argument names the save profile, and "Player" is used when there is none.
		Build(args.Length > 0 ? args[0] : "Player");
		Run(0.5f);
		string line;
		while ((line = Console.ReadLine()) != null && line != "quit")
		{
			// A count of 2 keeps the rest of the line, spaces included, as one argument, so
			// "destroyed Old Chest" passes "Old Chest".
			var words = line.Trim().Split(' ', 2);
			var arg = words.Length > 1 ? words[1] : string.Empty;
			try
			{
				if (words[0] == "save") saveLoad.SaveLevel();
				else if (words[0] == "load") saveLoad.LoadSavedGame();
				else if (words[0] == "goto") saveLoad.LoadLevel(arg, true, false);
				else if (words[0] == "reload") saveLoad.LoadLevel();
				else if (words[0] == "destroyed") saveLoad.AddToDestroyed(arg);
				else if (words[0] == "delete") saveLoad.DeleteSave(arg);
				else Console.WriteLine("Commands: save, load, goto LEVEL, reload, destroyed NAME, delete PROFILE, quit");
				// Frames run only when the command did not throw. They also run after the help
				// text is printed.
				Run(1);
			}
			catch (Exception e)
			{
				// Unity logs a script's exception and goes on.
				Console.WriteLine(e);
			}
		}
	}

	/// <summary>
	/// Runs frames of 0.1 s of game time, for seconds at least, then until the loading screen is
	/// down, and prints what is written on screen whenever it changes.
	/// </summary>
	public static void Run( float seconds )
	{
		// Frames stop after at least the given time and once loading is false. The cap of 1000
		// frames bounds a run at 100 s of game time even if loading never ends.
		for ( var frame = 0; frame < 1000 && (frame * 0.1f < seconds || StaticVariables.loading); frame++ )
		{
			Engine.Frame(0.1f);
			var shown = string.Join(" | ", Engine.labels);
			if (shown != labels && (labels = shown) != string.Empty) Console.WriteLine("[screen] " + shown);
		}
	}

	public static void Build( string profile )
	{
		Engine.Reset();
		StaticVariables.playerName = profile;
		// Each scene is a factory that creates its objects when loaded. Foret is offset by 100 on
		// x, so the two levels place their objects at different positions.
		Engine.scenes["Village"] = () => Level(0);
		Engine.scenes["Foret"] = () => Level(100);
		// The prefabs must exist before "Village" loads, because Level instantiates "Stuff/Epee".
		Item("Epee", o => { o.puissance = new Vector2(8, 12); o.porteeCac = 1.5f; o.valeurMarchande = 30; o.names = new[] { "Épée", "Sword" }; });
		Item("Casque", o => { o.valeurArmure = new Vector2(3, 3); o.valeurMarchande = 20; o.names = new[] { "Casque", "Helmet" }; });
		Item("Potion", o => { o.valeurMarchande = 5; o.names = new[] { "Potion", "Potion" }; });
		Item("Carte", o => { o.names = new[] { "Carte", "Card" }; o.gameObject.AddComponent<CardGame>().cartes = new[] { Plain(1, 0, 0, 4), Plain(0, 1, 0, 4), Plain(0, 0, 1, 4) }; });
		cInput.SetKey("Grab items", "E");
		cInput.SetKey("Next item", "Mouse Wheel Up");
		cInput.SetKey("Previous item", "Mouse Wheel Down");

		var player = new GameObject("Player") { tag = "Player" };
		// The player persists across scene loads, so its SaveLoad, inventory and stats carry from
		// one level to the next.
		Object.DontDestroyOnLoad(player);
		saveLoad = player.AddComponent<SaveLoad>();
		saveLoad.skinLoading = new GUISkin { customStyles = new[] { new GUIStyle { name = "astuceLabel" } } };
		saveLoad.squares = new[] { Plain(0, 0, 0, 1), Plain(0.5f, 0.5f, 0.5f, 1) };
		saveLoad.loadingScreens = new[] { Plain(0.2f, 0.3f, 0.6f, 512), Plain(0.6f, 0.3f, 0.2f, 512) };
		var inventory = player.AddComponent<Inventory>();
		inventory.inventaire = new Emplacement[10];
		// Each slot needs its own Emplacement because a new array holds nulls, and
		// Inventory.PickItem reads inventaire[slot].go.
		for ( var i = 0; i < inventory.inventaire.Length; i++ ) inventory.inventaire[i] = new Emplacement();
		// Inventory.Equip finds these slots by name, so the accepted names are "Tete" and "Arme".
		inventory.equipement = new[] { new Emplacement { equipement = "Tete" }, new Emplacement { equipement = "Arme" } };
		player.AddComponent<Timer>();
		var stats = player.AddComponent<Stats>();
		stats.level = 1;
		stats.mapRespawn = "Village";
		stats.vie = new Stat { bBase = 100, cur = 100 };
		stats.mana = new Stat { bBase = 50, cur = 50 };
		player.AddComponent<Switches>();
		player.AddComponent<InfoQuest>();
		player.AddComponent<ChangeApparencePlayer>();
		var mainMenu = new GameObject("MainMenu");
		mainMenu.AddComponent<MainMenu>();
		Object.DontDestroyOnLoad(mainMenu);
		SceneManager.LoadScene("Village");
	}

	/// <summary>
	/// A level's objects, one of each kind that SaveLoad saves, placed from x on.
	/// </summary>
	private static void Level( float x )
	{
		new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
		var loup = new GameObject("Loup") { tag = "Creature" };
		loup.transform.position = new Vector3(x + 5, 0, 5);
		var npc = loup.AddComponent<NPC>();
		npc.faction = Faction.Hostile;
		npc.eloignementMaxPosDepart = 10;
		loup.AddComponent<Stats>().vie = new Stat { bBase = 30, cur = 30 };
		loup.AddComponent<Inventory>();
		loup.AddComponent<Equipement>();
		loup.AddComponent<NPCDialog>();
		var porte = new GameObject("Porte") { tag = "Door" };
		porte.AddComponent<Door>();
		var trigger = porte.AddComponent<Trigger>();
		trigger.locked = true;
		trigger.keySystemName = "ClePorte";
		porte.AddComponent<Animation>();
		var lit = new GameObject("Lit") { tag = "SavePos" };
		lit.transform.position = new Vector3(x + 2, 0, 8);
		lit.AddComponent<Renderer>();
		lit.AddComponent<Collider>();
		new GameObject("Idole") { tag = "Idole" }.AddComponent<Renderer>();
		var coffre = new GameObject("Coffre") { tag = "Trigger" };
		trigger = coffre.AddComponent<Trigger>();
		trigger.locked = true;
		trigger.keySystemName = "CleCoffre";
		trigger.openCloseFurniture = true;
		coffre.AddComponent<Animation>();
		// Uses the prefab registered by Item. Renaming the copy keeps its name equal to the
		// prefab's.
		var epee = (GameObject)Object.Instantiate(Resources.Load("Stuff/Epee", typeof(GameObject)));
		epee.name = "Epee";
		epee.transform.position = new Vector3(x + 1, 0, 1);
	}

	/// <summary>
	/// An item prefab under Resources "Stuff/NAME".
	/// </summary>
	private static void Item( string name, Action<Objet> values )
	{
		var prefab = new GameObject(name) { tag = "PickUp" };
		prefab.AddComponent<Renderer>();
		var objet = prefab.AddComponent<Objet>();
		// Both names take the prefab name, so the item maps back to "Stuff/" plus its name.
		objet.fileName = objet.nameSystem = name;
		objet.durability = new Vector2(50, 50);
		objet.description = new[] { name, name };
		// The values run after the defaults, so they can override durability or description.
		values(objet);
		Engine.AddResource("Stuff/" + name, prefab);
	}

	/// <summary>
	/// A blank one-colour placeholder for a missing image.
	/// </summary>
	private static Texture2D Plain( float r, float g, float b, int size )
	{
		// Every pixel is set to the same opaque colour, so the cost grows with the square of size:
		// a 512 texture sets 262,144 pixels.
		var texture = new Texture2D(size, size, TextureFormat.ARGB32, false);
		for ( var y = 0; y < size; y++ )
		{
			for ( var x = 0; x < size; x++ ) texture.SetPixel(x, y, new Color(r, g, b, 1));
		}
		return texture;
	}
}
