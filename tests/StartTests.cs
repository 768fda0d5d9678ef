/*
 * Checks the start of the program. The splash fades its logo in and out and then requests the
 * Loader scene, and a new life opens in the tutorial with the clock stopped until the tutorial
 * ends.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
    [Fact]
    public void SplashFadesInAndOutThenLoadsTheGame()
    {
        // The splash runs without Play, so the engine is reset here.
        Engine.Reset();
        Splash splash = Scene.StartSplash();
        Engine.Advance(1);
        Assert.True(splash.logo.GetComponent<CanvasGroup>().alpha > 0.4f);
        Assert.Null(SceneManager.sceneToLoad);
        Engine.Advance(4);
        Assert.Equal("Loader", SceneManager.sceneToLoad);
        Assert.True(splash.logo.GetComponent<CanvasGroup>().alpha <= 0f);
    }

    [Fact]
    public void NewLifeStartsInTheTutorialAndTheClockRunsAfterIt()
    {
        using (Play play = new Play())
        {
            Assert.Equal("Day 1 - 0:00", play.Text("dayTimeText"));
            Assert.Equal("$0.00", play.Text("cashText"));
            Assert.True(play.master.masterTutObj.activeSelf);
            Assert.True(play.master.tutObjs[0].activeSelf);
            play.Wait(30);
            Assert.Equal("Day 1 - 0:00", play.Text("dayTimeText"));

            play.EndTutorial();
            Assert.False(play.master.tutObjs[0].activeSelf);
            // One game minute takes timeScale seconds. The extra 0.01 carries the wait past the
            // fifth minute boundary, and 60 more minutes then give 1:05.
            play.Wait(play.master.timeScale * 5 + 0.01);
            Assert.Equal("Day 1 - 0:05", play.Text("dayTimeText"));
            play.Wait(play.master.timeScale * 60);
            Assert.Equal("Day 1 - 1:05", play.Text("dayTimeText"));
        }
    }
}
