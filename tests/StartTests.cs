/*
 * Checks that the start shows the hall window with the version, and that reloading scene 0 does
 * not build the core again: the same UI root and hall window remain, the hidden hall is shown
 * again, and the core-loaded log line appears once.
 */
using System.Linq;
using UIFrameWork;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void GameEnterShowsHallWindowWithVersion()
        {
            using var game = new TestGame();
            HallWindow hall = UIModule.Ins.GetWindow<HallWindow>();
            Assert.NotNull(hall);
            Assert.True(hall.gameObject.activeInHierarchy);
            Assert.Equal("v" + Application.version, hall.dataCompt.VersionText.text);
            string shown = game.Run("show");
            Assert.Contains("scene: 开始界面", shown);
            Assert.Contains(": v" + Application.version, shown);
        }

        [Fact]
        public void SecondGameEnterDoesNotInitialiseAgain()
        {
            using var game = new TestGame();
            GameObject firstRoot = GameObject.Find("UIRoot");
            HallWindow hall = UIModule.Ins.GetWindow<HallWindow>();
            hall.HideWindow();

            // Reloads the start scene after hiding the hall.
            SceneManager.LoadScene(0);
            game.Run("wait 0.1");

            // Counts the load message over all output since this game started.
            Assert.Equal(1, Count("游戏核心加载完成", game.Output.ToString()));
            Assert.Same(firstRoot, GameObject.Find("UIRoot"));
            Assert.Same(hall, UIModule.Ins.GetWindow<HallWindow>());
            Assert.True(hall.gameObject.activeInHierarchy);
            Assert.Single(firstRoot.GetComponentsInChildren<HallWindowDataComponent>());
        }

        /// <summary>
        /// Counts output lines that contain the text, not the number of occurrences.
        /// </summary>
        static int Count(string what, string text)
        {
            return text.Split('\n').Count(l => l.Contains(what));
        }
    }
}
