using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class BootTests {

	[Fact]
	public void GameManagerSurvivesTheLoadAndOpensTheTitleAfterATenthOfASecond() {
		Engine.Reset();
		Engine.scenes[0] = () => new GameObject("GameManager").AddComponent<GameManager>();
		Engine.scenes[1] = () => { };
		Engine.LoadLevel(0);
		var manager = GameManager.Instance;
		for (int i = 0; i < 5; i++) Engine.Frame(1 / 60f);
		Assert.Equal(0, Application.loadedLevel);
		for (int i = 0; i < 3; i++) Engine.Frame(1 / 60f);
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(60, Application.targetFrameRate);
		Assert.True(manager);
		Assert.Same(manager, GameManager.Instance);
	}
}
