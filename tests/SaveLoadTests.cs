using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SaveLoadTests
{
	public SaveLoadTests()
	{
		Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
		Engine.Reset();
	}

	[Fact]
	public void DeleteSaveRemovesTheProfileAndLeavesTheOthers()
	{
		Directory.CreateDirectory("Saves/A/Village/Items");
		Directory.CreateDirectory("Saves/B");
		File.WriteAllText("Saves/A/player.byd", "x");
		File.WriteAllText("Saves/A/Village/Items/Epee.byd", "x");
		File.WriteAllText("Saves/B/player.byd", "x");
		new GameObject("Player").AddComponent<SaveLoad>().DeleteSave("A");
		Assert.False(Directory.Exists("Saves/A"));
		Assert.True(File.Exists("Saves/B/player.byd"));
	}
}
