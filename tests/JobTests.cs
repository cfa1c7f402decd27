using UnityEngine;
using Xunit;

public class JobTests
{
	[Fact]
	public void ClickLoadsTheFirstLevel()
	{
		Engine.builder = name =>
		{
			if (name == "title")
				new GameObject("title").AddComponent<ClickToPlay>();
		};
		Application.LoadLevel("title");
		Engine.Frame();
		Input.mouseHeld = true;
		Engine.Frame();
		Input.mouseHeld = false;
		Assert.Equal("level_1", Engine.level);
	}
}
