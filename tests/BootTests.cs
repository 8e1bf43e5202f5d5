// Job 1: the first scene's load button (InitialLoadScreen.showLoad + loadGame) loads "Gladiators".
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BootTests {

	[Fact]
	public void LoadButtonLoadsGladiators() {
		Host.Start();
		Assert.Equal("Boot", SceneManager.GetActiveScene().name);
		Assert.StartsWith("clicked Load", Host.Execute("click Load"));
		Engine.RunSeconds(0.1f);
		Assert.Equal("Gladiators", SceneManager.lastRequested);
		if (SceneManager.IsRegistered("Gladiators"))
			Assert.Equal("Gladiators", SceneManager.GetActiveScene().name);
	}
}
