using UnityEngine;
using Xunit;

public class SceneTests
{
    public SceneTests()
    {
        TestHost.Fresh();
        SceneBuilders.Register();
    }

    [Fact]
    public void MainMenuPlaysMusicThenPepaTalks()
    {
        Engine.Boot("MainMenu");
        Engine.Run(1f);
        Assert.True(TestHost.Printed("[audio] Play Loop 1 song"));
        Assert.False(TestHost.Printed("[audio] Play hp-1"));
        Engine.Run(1.5f);
        Assert.True(TestHost.Printed("[audio] Play hp-1"));
    }
}
