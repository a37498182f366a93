using UnityEngine.SceneManagement;
using Xunit;

public class StartTests : TestBase
{
    [Fact]
    public void NewPlayerGoesThroughLoadingToTutorial()
    {
        Host.Boot();
        Assert.Equal("Level 0", SceneManager.GetActiveScene().name);
        NoErrors();
    }
}
