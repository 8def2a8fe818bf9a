/*
 * Checks the stamina meter: click costs, the empty-meter tip, ad refills, timed regeneration and
 * how a new run picks its starting value. Most tests start a new game in Stage02 and read
 * StaminaCtrl.Instance fields directly. A new game starts at 20, and a candle click costs 3.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class StaminaTests
    {
        private static StaminaCtrl NewGameInStage02()
        {
            World.NewGame();
            World.Click("NavPanel/btnGotoNext");
            return StaminaCtrl.Instance;
        }

        private static bool TipShown()
        {
            // Uses activeInHierarchy, so the tip counts as shown only when it and all its parents
            // are active.
            return StaminaCtrl.Instance.tip.activeInHierarchy;
        }

        [Fact]
        public void AClickCostsItsStaminaAfterItsBatch()
        {
            StaminaCtrl stamina = NewGameInStage02();

            World.Click("Stage02/btnCandle");

            // 20 − 3 = 17, shown on the label, and the candle's batch has then opened TipPanel.
            Assert.Equal(17, stamina.Stamina);
            Assert.Equal("17", stamina.txt_value.text);
            Assert.True(World.Panel<TipPanelCtrl>("TipPanel").IsOpen);
        }

        [Fact]
        public void AnEmptyMeterShowsItsTipAndRunsNoBatch()
        {
            StaminaCtrl stamina = NewGameInStage02();
            // Two lever clicks empty the meter, and three seconds pass before the candle click.
            World.Click("Stage02/btnLever");
            World.Click("Stage02/btnLever");
            PlayerLoop.Run(3);

            World.Click("Stage02/btnCandle");

            // At 0, the candle click takes nothing, shows the stamina tip and opens no TipPanel.
            Assert.Equal(0, stamina.Stamina);
            Assert.True(TipShown());
            Assert.False(World.Panel<TipPanelCtrl>("TipPanel").IsOpen);
        }

        [Fact]
        public void AWatchedAdAddsItsPointsAndHidesTheTip()
        {
            StaminaCtrl stamina = NewGameInStage02();
            World.Click("Stage02/btnLever");
            World.Click("Stage02/btnLever");
            World.Click("Stage02/btnCandle");

            // The ad adds 2 points. A candle click then leaves 0, so the meter does not go below
            // zero.
            World.Click("tipStamina/btnAds");

            Assert.Equal(2, stamina.Stamina);
            Assert.False(TipShown());
            World.Click("Stage02/btnCandle");
            Assert.Equal(0, stamina.Stamina);
        }

        [Fact]
        public void APointComesBackEachPeriodAsTheCountdownStartsAgain()
        {
            StaminaCtrl stamina = NewGameInStage02();
            World.Click("Stage02/btnCandle");

            // waited counts 0.05 per frame; frames run until the point returns, with 301 as the
            // bound.
            for (float waited = 0; stamina.Stamina == 17 && waited < 301; waited += 0.05f)
            {
                PlayerLoop.Frame();
            }

            Assert.Equal(18, stamina.Stamina);
            // One point comes back, 17 to 18, and the countdown restarts at 05:00.
            Assert.Equal("05:00", stamina.txt_time.text);
        }

        [Fact]
        public void TimeSpentFullIsNotPaidOutAfterAClick()
        {
            StaminaCtrl stamina = NewGameInStage02();
            // 650 seconds spent at the full 20 are not banked: five seconds after the candle
            // click, the meter still reads 17.
            PlayerLoop.Run(650);

            World.Click("Stage02/btnCandle");
            PlayerLoop.Run(5);

            Assert.Equal(17, stamina.Stamina);
        }

        [Fact]
        public void TheMeterStaysWithinZeroAndItsMaximum()
        {
            StaminaCtrl stamina = NewGameInStage02();
            // Plus at the maximum of 20 leaves the meter at 20.
            World.Click("Stamina/btn_plus");
            Assert.Equal(20, stamina.Stamina);

            World.Click("Stage02/btnLever");
            World.Click("Stage02/btnCandle");
            World.Click("Stage02/btnLever");

            Assert.Equal(0, stamina.Stamina);
        }

        [Fact]
        public void ANewRunStartsFromTheLowerOfTheTwoSaves()
        {
            NewGameInStage02();
            // The two stores disagree, 12 and 5; the restart takes the lower value, 5.
            PlayerPrefs.SetInt("Stamina", 12);
            PlayerDataStore.SetValue("Stamina", 5);

            World.Start();

            Assert.Equal(5, StaminaCtrl.Instance.Stamina);
            Assert.Equal("5", StaminaCtrl.Instance.txt_value.text);
        }
    }
}
