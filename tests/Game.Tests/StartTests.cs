/*
 * Each test starts a fresh world through World, then reads panels by name from PanelManager: the
 * first checks panel lookup, the second that a new game opens Stage01 and that its next button
 * moves on to Stage02.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void GetPanelLoadsAWokenPanelUnderItsNameAndNullForAnUnknownOne()
        {
            World.Start();
            ProjBasePanelCtrl panel = PanelManager.Instance.GetPanel("PopupPanel");

            Assert.Equal("PopupPanel", panel.name);
            // A second lookup must return the same object, so GetPanel reuses a loaded panel.
            Assert.Same(panel, PanelManager.Instance.GetPanel("PopupPanel"));
            Assert.NotNull(panel.FindCached<Transform>("btnClose"));
            Assert.Null(PanelManager.Instance.GetPanel("NoSuchPanel"));
        }

        [Fact]
        public void NewGameOpensTheFirstStageWithItsNavigation()
        {
            World.NewGame();

            Assert.False(World.Panel<EnterPanelCtrl>("EnterPanel").IsOpen);
            Assert.True(World.Panel<ProjBasePanelCtrl>("Stage01").IsOpen);
            Assert.True(World.Find("NavPanel", "btnGotoNext").gameObject.activeInHierarchy);
            Assert.False(World.Find("NavPanel", "btnGotoPre").gameObject.activeInHierarchy);

            // Click also runs a second of frames, so the asserts below see the switch.
            World.Click("NavPanel/btnGotoNext");

            Assert.False(World.Panel<ProjBasePanelCtrl>("Stage01").IsOpen);
            Assert.True(World.Panel<ProjBasePanelCtrl>("Stage02").IsOpen);
            Assert.True(World.Find("NavPanel", "btnGotoPre").gameObject.activeInHierarchy);
        }
    }
}
