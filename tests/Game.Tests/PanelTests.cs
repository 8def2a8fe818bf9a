/*
 * Drives the game's UI through the shared World helpers and checks what panels, popups, dialogue,
 * stage navigation and the panel manager do. Most tests start a game and click "Panel/object"
 * paths. Printed captures what an action prints, and its sound lines begin with ♪. PlayerLoop.Run
 * advances play by the given seconds, so animations, fades and typed text can be checked partway
 * through or after they finish. Every test begins with World.NewGame or World.Start, then reads
 * state back through PanelManager.Instance.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.World;

namespace Game.Tests
{
    public class PanelTests
    {
        /// <summary>
        /// First line of the radio dialogue; the typing tests compare the shown text against it,
        /// first as a prefix and then as the finished line.
        /// </summary>
        private const string RadioLine = "The radio crackles: \"...is anyone there? Look behind the painting.\"";

        /// <summary>
        /// A caller's popup, as PopupBase is made to be used.
        /// </summary>
        private class Notice : PopupBase
        {
            /// <summary>
            /// Each construction loads its own copy of the Notice prefab, so two creates leave two
            /// Notice(Clone) objects on the layer.
            /// </summary>
            public Notice()
            {
                Load("Prefabs/UI/Notice");
            }

            /// <summary>
            /// Exposes panelObject so tests can check its parent and, through Unity's overloaded
            /// bool test, whether it has been destroyed.
            /// </summary>
            public GameObject View => panelObject;
        }

        /// <summary>
        /// Looks the panel up by name on each call; used to check panels that must stay open while
        /// a close animation runs.
        /// </summary>
        private static bool IsOpen(string panel) => PanelManager.Instance.GetPanel(panel).IsOpen;

        /// <summary>
        /// Starts a new game and takes the next arrow from Stage01 to Stage02, where the painting,
        /// radio, desk and exit buttons are.
        /// </summary>
        private static void AtStage02()
        {
            World.NewGame();
            World.Click("NavPanel/btnGotoNext");
        }

        [Fact]
        public void APopupWithATipShowsTheAdButtonAndKeepsTheTipOnceTheAdIsWatched()
        {
            AtStage02();
            // Opening the painting's popup plays the popup sound; the ad part is an instantiated
            // clone, so its children sit under ads(Clone).
            Assert.Contains("♪ Audio/popup", Printed(() => World.Click("Stage02/btnPainting")));
            Assert.True(Shown("Item013", "ads(Clone)/btnAds"));
            // Before the ad is watched, the ad button shows and the clue text is hidden.
            Assert.False(Shown("Item013", "ads(Clone)/txtClue"));

            // Watching the ad swaps the two: the button hides and the clue shows the item's tip
            // text.
            Assert.Contains("[ad] rewarded ad shown", Printed(() => World.Click("Item013/btnAds")));
            Assert.False(Shown("Item013", "ads(Clone)/btnAds"));
            Assert.True(Shown("Item013", "ads(Clone)/txtClue"));
            Assert.Equal("The clock's hands point to the code: 7 and 3.", PanelManager.Instance.GetPanel("Item013").transform.Find("ads(Clone)/txtClue").GetComponent<Text>().text);

            // Closing and reopening shows that the watched state persists: the button stays hidden
            // and the clue stays visible.
            World.Click("Item013/btnClose");
            World.Click("Stage02/btnPainting");
            Assert.False(Shown("Item013", "ads(Clone)/btnAds"));
            Assert.True(Shown("Item013", "ads(Clone)/txtClue"));
        }

        [Fact]
        public void ClosingThePopupFliesItsObjectShrinkingToTheClueButton()
        {
            AtStage02();
            World.Click("Stage02/btnPainting");
            Transform note = World.Find("Item013", "note");
            Vector3 clue = World.Find("Misc", "btn_clue").position;

            string heard = Printed(() =>
            {
                // Program.Click followed by a half-second run stops the close animation partway,
                // so the note is caught between its start and the clue button.
                Program.Click("Item013/btnClose");
                PlayerLoop.Run(0.5f);
            });
            // The close sound is counted with a regex rather than found with Contains, so a second
            // play of it would fail the test.
            Assert.Single(Regex.Matches(heard, "♪ Audio/close"));
            // While its object is still flying, the panel reports itself open.
            Assert.True(IsOpen("Item013"));
            // Mid-flight the scale lies strictly between 1 and 0, and the x position lies at least
            // one unit short of the clue button's x.
            Assert.InRange(note.localScale.x, 0.01f, 0.99f);
            Assert.InRange(note.position.x, 1f, clue.x - 1f);

            // One more second, 1.5 s in all, ends the flight: the panel closes and the note ends
            // scaled to zero exactly on the clue button.
            PlayerLoop.Run(1);
            Assert.False(IsOpen("Item013"));
            Assert.Equal(Vector3.zero, note.localScale);
            Assert.Equal(clue, note.position);
        }

        [Fact]
        public void ShowImageShowsTheImageInTheImagePopup()
        {
            World.Start();
            PopupPanelCtrl popup = PanelManager.Instance.GetPanelOf<PopupPanelCtrl>();
            // ShowImage takes a resource path; the popup opens and the sprite on its bg image is
            // named by that same path.
            popup.ShowImage("Sprites/Stage02/photo");

            Assert.True(popup.IsOpen);
            Assert.Equal("Sprites/Stage02/photo", popup.FindCached<Image>("bg").sprite.name);
        }

        [Fact]
        public void ADialogueBranchTypesItsLinesAndClosesAtItsEnd()
        {
            AtStage02();
            World.Click("Stage02/btnRadio");
            Text txtMsg = World.Find("MessagePanel", "txtMsg").GetComponent<Text>();
            Assert.True(IsOpen("MessagePanel"));
            // xUnit's StartsWith takes the expected prefix first, so this checks that RadioLine
            // starts with the shown text. The length range then rules out both empty and finished
            // text, which means the line is still being typed.
            Assert.StartsWith(txtMsg.text, RadioLine);
            Assert.InRange(txtMsg.text.Length, 1, RadioLine.Length - 1);

            // Three seconds are enough for the whole line to be typed.
            PlayerLoop.Run(3);
            Assert.Equal(RadioLine, txtMsg.text);
            // Each background click moves to the next line; the click after the last line closes
            // the panel.
            World.Click("MessagePanel/btnBg");
            Assert.Equal("Then only static.", txtMsg.text);
            World.Click("MessagePanel/btnBg");
            Assert.False(IsOpen("MessagePanel"));
        }

        [Fact]
        public void AClickWhileTypingShowsTheWholeLineAndTheNextClickTheNextLine()
        {
            AtStage02();
            World.Click("Stage02/btnRadio");
            Text txtMsg = World.Find("MessagePanel", "txtMsg").GetComponent<Text>();

            // A click while the line is still typing completes it at once rather than moving on.
            World.Click("MessagePanel/btnBg");
            Assert.Equal(RadioLine, txtMsg.text);
            // Five more seconds change nothing: a finished line waits for a click instead of
            // advancing by itself.
            PlayerLoop.Run(5);
            Assert.Equal(RadioLine, txtMsg.text);
            World.Click("MessagePanel/btnBg");
            Assert.Equal("Then only static.", txtMsg.text);
        }

        [Fact]
        public void AnUnknownBranchDoesNothingNeitherAloneNorDuringADialogue()
        {
            AtStage02();
            MessagePanelCtrl messages = PanelManager.Instance.GetPanelOf<MessagePanelCtrl>();
            // An unknown branch name opens nothing, even after a second of play.
            messages.GotoPlot("NoSuchBranch");
            PlayerLoop.Run(1);
            Assert.False(messages.IsOpen);

            World.Click("Stage02/btnRadio");
            PlayerLoop.Run(3);
            // Called during a dialogue, it leaves the running branch alone, so the next click
            // still reaches the radio's second line.
            messages.GotoPlot("NoSuchBranch");
            World.Click("MessagePanel/btnBg");
            Assert.Equal("Then only static.", World.Find("MessagePanel", "txtMsg").GetComponent<Text>().text);
        }

        [Fact]
        public void TheEndingClosesTheGameResetsTheSaveAndShowsTheTitle()
        {
            AtStage02();
            // An item is added first, so the empty item list checked afterwards shows that the
            // ending cleared the save.
            GameData2.AddItem("note");
            PlayTheEnding();

            Assert.False(IsOpen("MessagePanel"));
            Assert.False(IsOpen("Stage02"));
            Assert.False(IsOpen("ItemPanel"));
            Assert.False(Shown("NavPanel", "btnGotoPre"));
            Assert.Empty(GameData2.GetItems());
            Assert.True(IsOpen("EnterPanel"));
        }

        /// <summary>
        /// Clicks exit, then four background clicks through the ending dialogue, then runs a second
        /// of play. The tests that call it rely on the ending taking exactly that many clicks.
        /// </summary>
        private static void PlayTheEnding()
        {
            World.Click("Stage02/btnExit");
            for (int i = 0; i < 4; i++)
            {
                World.Click("MessagePanel/btnBg");
            }
            PlayerLoop.Run(1);
        }

        [Fact]
        public void ANewGameAfterTheEndingHasAnEmptyBarAndPuzzlesToSolveAgain()
        {
            World.NewGame();
            World.Click("Stage01/btnDrawer");
            // One click path from Stage01 that solves Puzzle102. It runs once before the ending
            // and once after the new game, to show the puzzle can be solved again.
            const string solve = "NavPanel/btnGotoNext Stage02/btnPuzzleDoor PuzzleRoom/btnMural Puzzle102/btnTile1 Puzzle102/btnTile2";
            Array.ForEach(solve.Split(' '), World.Click);
            // The parent arrow returns from the puzzle room, so the ending's Stage02/btnExit click
            // has its button to hit.
            World.Click("NavPanel/btnGotoParent");
            PlayTheEnding();

            World.Click("EnterPanel/btnNew");

            // After the new game the item bar shows its btnItem1 button again and holds no key
            // from the earlier run.
            Assert.True(Shown("ItemPanel", "btnItem1"));
            Assert.False(Shown("ItemPanel", "key"));
            Array.ForEach(solve.Split(' '), World.Click);
            // This run's own solve lists Puzzle102 and lights the mural again.
            Assert.Contains("Puzzle102", GameData2.GetSolvedPuzzles());
            Assert.True(Shown("PuzzleRoom", "props/mural_lit"));
        }

        [Fact]
        public void TheParentArrowClosesTheStageAndOpensItsParentWithTheNavSound()
        {
            World.NewGame();
            World.Click("Stage01/btnLabDoor");
            Assert.True(IsOpen("Lab"));

            // The parent arrow plays the nav sound at once; the stage swap is checked only after a
            // second of play.
            Assert.Contains("♪ Audio/Se/nav", Printed(() => World.Click("NavPanel/btnGotoParent")));
            PlayerLoop.Run(1);
            Assert.False(IsOpen("Lab"));
            Assert.True(IsOpen("Stage01"));
        }

        [Fact]
        public void AStageReopenedWhileFadingOutStaysOpenAndOpensClearWithoutAFade()
        {
            World.NewGame();
            ProjBasePanelCtrl stage = PanelManager.Instance.GetPanel("Stage01");
            // Program.Click starts Stage01 fading out toward Stage02, and the immediate back click
            // reopens Stage01 while that fade is still running.
            Program.Click("NavPanel/btnGotoNext");
            World.Click("NavPanel/btnGotoPre");
            PlayerLoop.Run(1);
            // After a second, Stage01 shows its content with the mask alpha at 0, and Stage02 is
            // not open.
            Assert.True(Shown("Stage01", "btnBox"));
            Assert.Equal(0f, stage.FadeMask.color.a);
            Assert.False(IsOpen("Stage02"));

            stage.Close();
            PlayerLoop.Run(2);
            // With the stage fully closed, Open(false) is expected to leave the mask alpha at 0
            // without running any frames.
            stage.Open(false);
            Assert.Equal(0f, stage.FadeMask.color.a);
        }

        [Fact]
        public void AStageWithOnlyAParentShowsOnlyTheParentArrow()
        {
            World.NewGame();
            // Lab is opened directly, without a stage change through the arrows; only its parent
            // arrow is shown.
            PanelManager.Instance.GetPanel("Lab").Open();

            Assert.False(Shown("NavPanel", "btnGotoPre"));
            Assert.False(Shown("NavPanel", "btnGotoNext"));
            Assert.True(Shown("NavPanel", "btnGotoParent"));
        }

        [Fact]
        public void TheMaskClosesOnlyAPanelSetToCloseOnAnOutsideClick()
        {
            AtStage02();
            World.Click("Stage02/btnPainting");
            // Item013 is not set to close on an outside click, so Program.Click on its mask is
            // expected to return false.
            Assert.False(Program.Click("Item013/InterceptMask(Clone)"));
            World.Click("Item013/btnClose");
            PlayerLoop.Run(1);

            World.Click("Stage02/btnDesk");
            Assert.True(IsOpen("Item014"));
            // Item014 has no ad part, and a click on its mask closes it immediately.
            Assert.False(Shown("Item014", "ads(Clone)"));
            World.Click("Item014/InterceptMask(Clone)");
            Assert.False(IsOpen("Item014"));

            World.Click("Stage02/btnDesk");
            // Once reopened, its close button still closes it and plays the close sound.
            Assert.Contains("♪ Audio/close", Printed(() => World.Click("Item014/btnClose")));
            Assert.False(IsOpen("Item014"));
        }

        [Fact]
        public void PopupManagerLoadsPopupsOnTheNormalLayerAndClosesThem()
        {
            World.Start();
            // The Normal layer ends up with exactly the two Notices created, so it had no children
            // before them.
            Transform normal = PanelManager.Instance.GetLayer(PanelLayer.Normal);
            Notice first = PopupManager.Instance.Create<Notice>();
            Notice second = PopupManager.Instance.Create<Notice>();
            Assert.Same(normal, first.View.transform.parent);
            Assert.Equal(2, normal.childCount);

            // The button click is expected to hit the first Notice and destroy it; Unity's bool
            // check then reads false.
            World.Click("Notice(Clone)/btnClose");
            Assert.False(first.View);
            // Close and CloseAll are checked after a second of play. CloseAll removes both new
            // popups and leaves the layer empty.
            PopupManager.Instance.Close(second);
            PlayerLoop.Run(1);
            Assert.False(second.View);

            PopupManager.Instance.Create<Notice>();
            PopupManager.Instance.Create<Notice>();
            PopupManager.Instance.CloseAll();
            PlayerLoop.Run(1);
            Assert.Equal(0, normal.childCount);
        }

        [Fact]
        public void LoadPanelFreshReplacesThePanelInTheLookupTable()
        {
            World.Start();
            ProjBasePanelCtrl old = PanelManager.Instance.GetPanel("TipPanel");
            // LoadPanelFresh builds a new TipPanel on the Message layer. Afterwards the old
            // instance is destroyed, GetPanel returns the new controller, and the layer holds only
            // the new panel.
            GameObject fresh = PanelManager.Instance.LoadPanelFresh("Prefabs/UI/Panel/TipPanel", PanelLayer.Message);
            PlayerLoop.Run(1);

            Assert.False(old);
            Assert.Same(fresh.GetComponent<TipPanelCtrl>(), PanelManager.Instance.GetPanel("TipPanel"));
            Assert.Equal(1, PanelManager.Instance.GetLayer(PanelLayer.Message).childCount);
        }

        [Fact]
        public void ReplacePanelSwapsThePartInThePanelsLookupTable()
        {
            World.Start();
            ProjBasePanelCtrl popup = PanelManager.Instance.GetPanel("PopupPanel");
            // A Notice part is instantiated under the popup so that ReplacePanel has an existing
            // part to swap.
            GameObject part = popup.InstantiatePanel("Prefabs/UI/Notice", popup.transform);

            // ReplacePanel is expected to destroy the old part, parent the new one to the popup
            // and update the popup's cached lookups.
            GameObject fresh = popup.ReplacePanel("Prefabs/UI/Notice", part.transform);
            PlayerLoop.Run(1);

            Assert.False(part);
            Assert.Same(popup.transform, fresh.transform.parent);
            Assert.Same(fresh.transform, popup.FindCached<Transform>("Notice(Clone)"));
            // FindAllCached keeps an order: the popup's own btnClose comes first and the new
            // part's second, for both Transform and Button lookups.
            Assert.Collection(popup.FindAllCached<Transform>("btnClose"),
                own => Assert.Same(popup.transform, own.parent),
                added => Assert.Same(fresh.transform, added.parent));
            Assert.Collection(popup.FindAllCached<Button>("btnClose"),
                own => Assert.Same(popup.transform, own.transform.parent),
                added => Assert.Same(fresh.transform, added.transform.parent));
        }
    }
}
