/*
 * Drives the Lab panel's buttons through the World helpers and checks the scene afterwards. Each
 * test starts a fresh game and enters the Lab, then clicks buttons by "panel/name" path. It then
 * asserts on which objects are shown or gone, sprite paths, colours, the tip, transforms, items
 * and which panels are open. Timed effects are checked by moving the simulated clock with
 * PlayerLoop.Run, which runs 0.05-second frames until the asked time has passed. One test calls
 * ButtonActions.Instance.ChangeColor directly with a comma-separated text instead of clicking.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.World;

namespace Game.Tests
{
    /// <summary>
    /// The Lab's buttons, one per response action, clicked as the player does.
    /// </summary>
    public class ActionTests
    {
        /// <summary>
        /// Every test starts here: a new game, then the Stage01 door button, which leaves Lab open
        /// and Stage01 closed (as the goto test below asserts).
        /// </summary>
        private static void EnterLab()
        {
            World.NewGame();
            World.Click("Stage01/btnLabDoor");
        }

        [Fact]
        public void ShowHideAndDestroyChangeTheirTargetsAndChildOnlySparesOthers()
        {
            EnterLab();
            World.Click("Lab/btnShow");
            World.Click("Lab/btnHide");
            World.Click("Lab/btnDestroy");
            World.Click("Lab/btnChest");

            Assert.True(Shown("Lab", "ghost"));
            Assert.False(Shown("Lab", "spider"));
            // Find yields a Transform, and Assert.False on it uses Unity's object-to-bool
            // conversion, which is false for null or a destroyed object.
            Assert.False(World.Find("Lab", "vase"));
            Assert.False(World.Find("Lab", "lockSeal"));
            Assert.True(World.Find("Lab", "plaque"));
        }

        [Fact]
        public void ReplaceImageAndChangeColorRepaintTheirTargets()
        {
            EnterLab();
            World.Click("Lab/btnReplace");
            World.Click("Lab/btnReplaceInline");
            World.Click("Lab/btnColor");

            Assert.Equal("Sprites/Lab/lampOn", Sprite("Lab", "lamp"));
            Assert.Equal("Sprites/Lab/posterTorn", Sprite("Lab", "poster"));
            // Assert.Equal goes through Color.Equals, which compares channels exactly rather than
            // with the 1e-5 tolerance of ==; new Color(1, 0, 0) has alpha 1.
            Assert.Equal(new Color(1, 0, 0), World.Find("Lab", "bottle").GetComponent<Image>().color);
        }

        [Fact]
        public void ChangeColorTakesFractionalChannels()
        {
            EnterLab();

            // The text names the target, then red, green and blue; 0.5 and 0.25 are exact in
            // float, so the exact Equals below can match.
            ButtonActions.Instance.ChangeColor(World.Panel<ProjBasePanelCtrl>("Lab"), null, "bottle,1,0.5,0.25");

            Assert.Equal(new Color(1, 0.5f, 0.25f), World.Find("Lab", "bottle").GetComponent<Image>().color);
        }

        [Theory]
        [InlineData("btnSwitch", "The switch is stuck on.")]
        [InlineData("btnLever", "The lever will not move back.")]
        public void ChangeStateMakesTheNextClickAnswerWithTheState2Row(string button, string state2Tip)
        {
            EnterLab();
            World.Click("Lab/" + button);
            Assert.NotEqual(state2Tip, Tip());

            World.Click("Lab/" + button);

            Assert.Equal(state2Tip, Tip());
        }

        [Theory]
        [InlineData("btnAnimClip", "cauldron", "bubbled")]
        [InlineData("btnAnimInline", "beaker", "fizzed")]
        [InlineData("btnAnimOwn", "robot", "danced")]
        public void DoAnimationPlaysAClipAndTheNextStepWaitsForIt(string button, string target, string tip)
        {
            EnterLab();
            World.Click("Lab/" + button);

            Assert.True(World.Find("Lab", target).GetComponent<Animation>().isPlaying);
            Assert.Null(Tip());
            // Run(1.1f) steps 0.05-second frames until 1.1 s have passed, about 22 frames, after
            // which the tip must be set.
            PlayerLoop.Run(1.1f);
            Assert.Equal(tip, Tip());
        }

        [Fact]
        public void WaitDelaysTheStepAfterIt()
        {
            EnterLab();
            World.Click("Lab/btnWait");
            Assert.True(Shown("Lab", "spark"));

            PlayerLoop.Run(1.1f);

            Assert.False(Shown("Lab", "spark"));
        }

        [Fact]
        public void MoveByRotateAndScaleTweenOverTheirDuration()
        {
            EnterLab();
            World.Click("Lab/btnMove");
            // Before any frame runs, x must already lie within -499 to -301, so not yet at the
            // -300 it reaches after the run below.
            Assert.InRange(World.Find("Lab", "crate").localPosition.x, -499f, -301f);
            World.Click("Lab/btnRotate");
            World.Click("Lab/btnScale");

            // 2.1 seconds at 0.05 s a frame is about 42 frames, long enough that the checks below
            // expect all three tweens finished.
            PlayerLoop.Run(2.1f);

            // Vector3.Equals is exact, so the crate must land on (-300, 50, 0) exactly, while the
            // rotation check allows two decimals.
            Assert.Equal(new Vector3(-300, 50, 0), World.Find("Lab", "crate").localPosition);
            Assert.Equal(90f, World.Find("Lab", "gear").localEulerAngles.z, 2);
            Assert.Equal(new Vector3(2, 2, 1), World.Find("Lab", "balloon").localScale);
        }

        [Theory]
        [InlineData("btnPopup")]
        [InlineData("btnPopupInline")]
        public void GotoStageOpensTheLabAndPopupPanelOpensThePopup(string button)
        {
            EnterLab();
            Assert.True(World.Panel<ProjBasePanelCtrl>("Lab").IsOpen);
            Assert.False(World.Panel<ProjBasePanelCtrl>("Stage01").IsOpen);

            World.Click("Lab/" + button);

            Assert.True(World.Panel<PopupPanelCtrl>("PopupPanel").IsOpen);
        }

        [Fact]
        public void SetBVGivesTheValueThatGetItemReadsAsTheItemId()
        {
            EnterLab();
            World.Click("Lab/btnSetBV");
            World.Click("Lab/btnDrawer");

            Assert.Contains("401", GameData2.GetItems());
            Assert.False(World.Find("Lab", "btnFlask"));
        }

        [Fact]
        public void PlusWinsOverDashAsTheStepSeparator()
        {
            EnterLab();
            World.Click("Lab/btnDash");
            World.Click("Lab/btnPlus");

            Assert.True(Shown("Lab", "rat"));
            Assert.Equal(650f, World.Find("Lab", "rat").localPosition.x);
            Assert.Equal(-450f, World.Find("Lab", "mouse").localPosition.x);
            Assert.Equal("squeak", Tip());
        }

        [Fact]
        public void InlineTextWinsOverTheResponseFields()
        {
            EnterLab();
            World.Click("Lab/btnShowInline");
            World.Click("Lab/btnNoteInline");

            Assert.True(Shown("Lab", "bat"));
            Assert.False(Shown("Lab", "ghost"));
            Assert.Equal("Eureka", Tip());
        }

        [Fact]
        public void MalformedChangeStateOrReplaceImageTextChangesNothing()
        {
            EnterLab();
            World.Click("Lab/btnReplaceBad");
            World.Click("Lab/btnStateBad");
            World.Click("Lab/btnStateBad");

            // The malformed texts leave both sprites at their starting paths, and two clicks still
            // leave the tip at stateOne.
            Assert.Equal("Sprites/Lab/poster", Sprite("Lab", "poster"));
            Assert.Equal("Sprites/Lab/lamp", Sprite("Lab", "lamp"));
            Assert.Equal("stateOne", Tip());
        }

        [Fact]
        public void ATargetOnAnotherPanelIsFoundThere()
        {
            EnterLab();
            // The Transform is taken before the click, so the check after it tests that this very
            // object was destroyed, not just that a lookup fails; btnBox on the same panel must
            // survive.
            Transform window = World.Find("Stage01", "btnWindow");

            World.Click("Lab/btnDestroyOther");

            Assert.False(window);
            Assert.True(World.Find("Stage01", "btnBox"));
        }
    }
}
