/*
 * Checks the per-frame update loop: a manager added through GameWatch gets one OnUpdate per
 * EngineDriver.Step. Setting MainManager.Instance.IsRunning to false holds back only managers
 * without IgnorePause.
 */
using FGameMain;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class GameMainTests
    {
        /// <summary>
        /// Counts OnUpdate calls, so each assertion reads as the number of frames that reached the
        /// manager.
        /// </summary>
        class Counter : BaseManager
        {
            public int Updates;

            public override void OnUpdate(float dt)
            {
                Updates++;
            }
        }

        [Fact]
        public void ManagersUpdateEachFrameAndStopWhilePausedUnlessIgnorePause()
        {
            using var game = new TestGame();
            var plain = new Counter();
            var ignoring = new Counter { IgnorePause = true };
            GameWatch.AddManager(plain);
            GameWatch.AddManager(ignoring);

            for (int i = 0; i < 3; i++)
                EngineDriver.Step();
            Assert.Equal(3, plain.Updates);
            Assert.Equal(3, ignoring.Updates);

            // Pauses the game, so over three steps only the IgnorePause counter keeps counting,
            // from 3 to 6.
            MainManager.Instance.IsRunning = false;
            for (int i = 0; i < 3; i++)
                EngineDriver.Step();
            Assert.Equal(3, plain.Updates);
            Assert.Equal(6, ignoring.Updates);

            MainManager.Instance.IsRunning = true;
            EngineDriver.Step();
            Assert.Equal(4, plain.Updates);
        }
    }
}
