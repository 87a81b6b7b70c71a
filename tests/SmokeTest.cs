using UnityEngine;
using Xunit;

public class SmokeTest
{
	[Fact]
	public void StartUpShowsTheLaunchScreen()
	{
		Scene scene = TestGame.Start();
		Assert.Contains("Play", scene.Screen());
	}
}
