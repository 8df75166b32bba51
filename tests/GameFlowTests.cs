using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameFlowTests : Fresh
{
	[Fact]
	public void CreditsFadeTheThanksInAndOutThenTheSecondTextInAndQuit()
	{
		Load(4);
		Text thanks = Levels.Get<Text>("Thanks");
		Text team = Levels.Get<Text>("Team");
		Host.Run(1.1f);
		Assert.StartsWith("GGJ ritüdelimizi", thanks.text);
		Assert.Equal(1, thanks.color.a, 3);
		Assert.False(team.enabled);
		Host.Run(6.1f);
		Assert.False(thanks.enabled);
		Assert.Equal(0, thanks.color.a, 3);
		Host.Run(2);
		Assert.True(team.enabled);
		Host.Run(1.1f);
		Assert.Equal(1, team.color.a, 3);
		Assert.False(Host.hasQuit);
		Host.Run(5);
		Assert.True(Host.hasQuit);
	}
}
