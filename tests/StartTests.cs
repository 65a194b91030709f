/*
 * Loads each of four scenes in a fresh Play folder, then checks that no exception text was printed
 * and that a landmark object in the scene reports active.
 */
using Xunit;

public class StartTests
{
    [Theory]
    [InlineData("ReflexVR_Menu", "Canvas/MainMenu")]
    [InlineData("ReflexVR_Session", "CanvasUI")]
    [InlineData("ReflexVR_Stroop", "StroopCanvas")]
    [InlineData("ReflexVR_Balloons", "WallManager")]
    public void EachSceneLoadsAndRunsWithoutException(string scene, string landmark)
    {
        using (Play play = new Play())
        {
            string output = play.Run("load " + scene, "wait 5");
            Assert.DoesNotContain("Exception", output);
            // Show keeps only the text after ": " on the last printed line, so the landmark's
            // state must begin with "active".
            Assert.StartsWith("active", play.Show(landmark));
        }
    }
}
