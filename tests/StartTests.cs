using Xunit;

public class StartTests
{
    [Theory]
    [InlineData("ReflexVR_Menu")]
    [InlineData("ReflexVR_Session")]
    [InlineData("ReflexVR_Stroop")]
    [InlineData("ReflexVR_Balloons")]
    public void EachSceneLoadsAndRunsWithoutException(string scene)
    {
        using (Play play = new Play())
        {
            string output = play.Run("load " + scene, "wait 5");
            Assert.DoesNotContain("Exception", output);
            Assert.Contains("ReflexVR", play.Run("print SceneHandler"), System.StringComparison.Ordinal);
        }
    }
}
