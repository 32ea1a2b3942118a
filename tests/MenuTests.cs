using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void EachPageOpensFromTheMainMenuAndItsBackReturns()
	{
		Play.Start();
		Assert.NotNull(Play.Find("MainMenu(Clone)"));
		foreach (var (button, page) in new[] { ("Options", "OptionMenu"), ("Help", "Help(Clone)"), ("Info", "CreditsPage"), ("Start", "PlayerSelect(Clone)") })
		{
			Play.Do("tap " + button);
			Assert.NotNull(Play.Find(page));
			Assert.Null(Play.Find("MainMenu(Clone)"));
			Play.Do("tap Back");
			Assert.Null(Play.Find(page));
			Assert.NotNull(Play.Find("MainMenu(Clone)"));
		}
		Assert.Empty(Engine.Errors);
	}
}
