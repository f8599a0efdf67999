using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays in the example's world, started in a folder of its own.
/// </summary>
public class SaveLoadTests
{
	private SaveLoad saveLoad;

	public SaveLoadTests()
	{
		Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
		PlayerPrefs.SetInt("Language", 0);
		Program.Build("Tester");
		Program.Run(0.5f);
		saveLoad = Program.saveLoad;
	}

	/// <summary>
	/// Calls Loading until the tip holds the words (a tip is drawn at random), then one frame.
	/// </summary>
	private string[] LoadingScreenWith( string words )
	{
		for ( var i = 0; i < 500 && !Engine.labels.Any(l => l.Contains(words)); i++ )
		{
			saveLoad.Loading();
			Engine.Frame(0.1f);
		}
		return Engine.labels.ToArray();
	}

	[Fact]
	public void DeleteSaveRemovesTheProfileAndLeavesTheOthers()
	{
		Directory.CreateDirectory("Saves/A/Village/Items");
		Directory.CreateDirectory("Saves/B");
		File.WriteAllText("Saves/A/player.byd", "x");
		File.WriteAllText("Saves/A/Village/Items/Epee.byd", "x");
		File.WriteAllText("Saves/B/player.byd", "x");
		saveLoad.DeleteSave("A");
		Assert.False(Directory.Exists("Saves/A"));
		Assert.True(File.Exists("Saves/B/player.byd"));
	}

	[Fact]
	public void LoadingScreenCyclesItsDotsOverTheImageCornerColourWithATipAndTheBoundKeys()
	{
		saveLoad.LoadLevel("Foret", false, false);
		var titles = Enumerable.Range(0, 20).Select(i => { Engine.Frame(0.1f); return Engine.labels[0]; }).Distinct().OrderBy(t => t);
		Assert.Equal(new[] { "Loading", "Loading.", "Loading..", "Loading..." }, titles);
		Assert.Equal(new Rect(0, 0, Screen.width, Screen.height), Engine.drawn[0].rect);
		Assert.Equal(Engine.drawn[1].texture.GetPixel(0, 0), Engine.drawn[0].texture.GetPixel(0, 0));
		Program.Run(0);
		Assert.Empty(Engine.labels);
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
