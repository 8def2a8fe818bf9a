/*
 * Checks each puzzle type in the puzzle room by clicking its buttons and reading back sprites,
 * transforms, sounds, tips and stored state. EnterRoom walks a new game to the room, and Play runs
 * a space-separated click list and returns what was printed. Puzzle fetches the config entry whose
 * RightTip, WrongTip and KeepOpen values the assertions compare against. The theory solves one
 * puzzle of each type and checks that it reopens solved; the facts cover each type's wrong paths,
 * wraps and resets. PuzzleManager stores button state under keys formed as puzzle id, underscore
 * and button name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.World;

namespace Game.Tests
{
    public class PuzzleTests
    {
        /// <summary>
        /// A new game, walked to the puzzle room.
        /// </summary>
        private static void EnterRoom()
        {
            World.NewGame();
            World.Click("NavPanel/btnGotoNext");
            World.Click("Stage02/btnPuzzleDoor");
        }

        /// <summary>
        /// Clicks each "Panel/object" of the space-separated list; returns the sounds played.
        /// </summary>
        private static string Play(string clicks)
        {
            // The list is split on single spaces, so no entry may contain a space.
            return Printed(() => Array.ForEach(clicks.Split(' '), World.Click));
        }

        private static PuzzleCOData Puzzle(string id)
        {
            // The bool from TryGetPuzzle is discarded; callers read RightTip, WrongTip and
            // KeepOpen from the out value.
            ConfigRepository.Instance.TryGetPuzzle(id, out PuzzleCOData puzzle);
            return puzzle;
        }

        /// <summary>
        /// Each row gives the puzzle id, the PuzzleRoom button that opens it, the prop that appears
        /// once it is solved, and the solving clicks.
        /// </summary>
        [Theory]
        [InlineData("Puzzle101", "btnChest", "chest_open", "btnDialA btnDialA btnConfirm btnDialB btnConfirm")]
        [InlineData("Puzzle102", "btnMural", "mural_lit", "btnTile1 btnTile2")]
        [InlineData("Puzzle103", "btnWheels", "gate_open", "btnWheelA btnWheelA btnWheelB")]
        [InlineData("Puzzle111", "btnMachine", "lamp_on", "btnGear btnWeight")]
        [InlineData("Puzzle112", "btnAltar", "altar_glow", "ItemPanel/gem_red btnSlotL ItemPanel/gem_blue btnSlotR")]
        [InlineData("Puzzle114", "btnSafe", "safe_open", "btnKey3 btnKey1 btnKey4")]
        [InlineData("Puzzle121", "btnBells", "bird_free", "btnBell2 btnBell3 btnBell1")]
        [InlineData("Puzzle211", "btnStars", "stars_lit", "btnStar1 btnStar6")]
        public void EachTypeIsSolvedByItsClicksAndReopensSolved(string id, string opener, string prop, string clicks)
        {
            EnterRoom();
            // The gem box is opened for every row because the altar row's clicks use gem items
            // from ItemPanel.
            World.Click("PuzzleRoom/btnGemBox");
            World.Click("PuzzleRoom/" + opener);
            PuzzleCOData puzzle = Puzzle(id);
            Assert.False(Shown("PuzzleRoom", prop));

            // Bare names get the puzzle id as a prefix, while names that already hold a slash pass
            // through. For Puzzle112, btnSlotL becomes Puzzle112/btnSlotL, but ItemPanel/gem_red
            // stays as it is.
            string sounds = Play(string.Join(" ", Array.ConvertAll(clicks.Split(' '), c => c.Contains("/") ? c : id + "/" + c)));

            Assert.Contains("♪ Audio/Se/pzl_right", sounds);
            Assert.Equal(puzzle.RightTip, Tip());
            // Whether the puzzle stays open after it is solved comes from its KeepOpen config.
            Assert.Equal(puzzle.KeepOpen, World.Panel<BasePzlPanelCtrl>(id).IsOpen);
            Assert.True(Shown("PuzzleRoom", prop));
            Assert.Contains(id, GameData2.GetSolvedPuzzles());

            // A puzzle that stayed open has to be closed before the opener can open it again.
            if (puzzle.KeepOpen)
            {
                World.Click(id + "/btnClose");
            }
            World.Click("PuzzleRoom/" + opener);
            ConfigRepository.Instance.GetPuzzleButtonsByPuzzle(id, out List<PuzzleBtnCOData> buttons);
            // Reopened in the solved state, every configured button is non-interactable, and a
            // click on the last one is expected to return false.
            Assert.All(buttons, b => Assert.False(World.Find(id, b.BtnName).GetComponent<Button>().interactable));
            Assert.False(Program.Click(id + "/" + buttons[buttons.Count - 1].BtnName));
        }

        [Fact]
        public void ChainDialsWrapOrTurnBackAndConfirmMovesThroughThePhases()
        {
            EnterRoom();
            World.Click("PuzzleRoom/btnChest");
            // Dial A starts at dial_0, so three clicks reach dial_3 and a fourth wraps back to
            // dial_0.
            Play("Puzzle101/btnDialA Puzzle101/btnDialA Puzzle101/btnDialA");
            Assert.Equal("Sprites/Puzzles/101/dial_3", Sprite("Puzzle101", "btnDialA"));
            World.Click("Puzzle101/btnDialA");
            Assert.Equal("Sprites/Puzzles/101/dial_0", Sprite("Puzzle101", "btnDialA"));
            Assert.Null(Tip());

            // Confirming in phase 1 only moves on to phase 2, without showing a tip.
            World.Click("Puzzle101/btnConfirm");
            Assert.False(World.Find("Puzzle101", "phase_1").gameObject.activeSelf);
            Assert.True(World.Find("Puzzle101", "phase_2").gameObject.activeSelf);
            Assert.Null(Tip());

            // Unlike dial A, dial B ends at dial_1 after three clicks.
            Play("Puzzle101/btnDialB Puzzle101/btnDialB Puzzle101/btnDialB");
            Assert.Equal("Sprites/Puzzles/101/dial_1", Sprite("Puzzle101", "btnDialB"));

            // A wrong confirm plays the wrong sound, shows WrongTip and drops back to phase 1. The
            // panel stays open and the chest stays shut.
            string sounds = Play("Puzzle101/btnConfirm");
            Assert.Contains("♪ Audio/Se/pzl_wrong", sounds);
            Assert.Equal(Puzzle("Puzzle101").WrongTip, Tip());
            Assert.True(World.Find("Puzzle101", "phase_1").gameObject.activeSelf);
            Assert.False(World.Find("Puzzle101", "phase_2").gameObject.activeSelf);
            Assert.True(World.Panel<BasePzlPanelCtrl>("Puzzle101").IsOpen);
            Assert.False(Shown("PuzzleRoom", "chest_open"));
        }

        [Fact]
        public void SwapExchangesTwoTilesAndAnEmptyTileCannotBePickedFirst()
        {
            EnterRoom();
            World.Click("PuzzleRoom/btnMural");

            // Clicking tile3 and then tile1 exchanges them, putting the sun on tile1, and shows no
            // tip.
            Play("Puzzle102/btnTile3 Puzzle102/btnTile1");
            Assert.Equal("Sprites/Puzzles/102/sun", Sprite("Puzzle102", "btnTile1"));
            Assert.Null(Tip());

            // A lone click on tile3 ends with tile1 empty and tile3 holding the sun, and it counts
            // as a wrong try.
            string sounds = Play("Puzzle102/btnTile3");
            Assert.Equal("Sprites/Puzzles/102/empty", Sprite("Puzzle102", "btnTile1"));
            Assert.Equal("Sprites/Puzzles/102/sun", Sprite("Puzzle102", "btnTile3"));
            Assert.Contains("♪ Audio/Se/pzl_wrong", sounds);
            Assert.Equal(Puzzle("Puzzle102").WrongTip, Tip());
        }

        [Fact]
        public void SpinTurnsItsIconBySixtyDegreesAndClosingUnsolvedPutsItBack()
        {
            EnterRoom();
            World.Click("PuzzleRoom/btnWheels");
            Transform icon = World.Find("Puzzle103", "btnWheelA").GetChild(0);

            // Two clicks leave the icon at 240 degrees; that is not the solution, so WrongTip
            // shows.
            Play("Puzzle103/btnWheelA Puzzle103/btnWheelA");
            Assert.Equal(240f, icon.localEulerAngles.z, 1);
            Assert.Equal(Puzzle("Puzzle103").WrongTip, Tip());

            // Closing the puzzle unsolved puts the icon back to 0 and the stored state back to 0.
            World.Click("Puzzle103/btnClose");
            Assert.Equal(0f, icon.localEulerAngles.z, 1);
            Assert.Equal(0, PuzzleManager.Instance.GetState("Puzzle103_btnWheelA"));
        }

        [Fact]
        public void RotateMovesItsViewUntilTheBorderThenTurnsBackAndClosingPutsItBack()
        {
            EnterRoom();
            World.Click("PuzzleRoom/btnMachine");
            Transform gear = World.Find("Puzzle111", "gear");
            Transform icon = World.Find("Puzzle111", "btnGear").GetChild(0);

            // Starting from −100, the gear moves 50 units per click: −50, then 0. The icon turns
            // 90 degrees per click and reaches 180.
            Play("Puzzle111/btnGear Puzzle111/btnGear");
            Assert.Equal(0f, gear.localPosition.x, 1);
            Assert.Equal(180f, icon.localEulerAngles.z, 1);

            // At 0 the next click turns back: the gear returns to −50, the icon goes on to 270,
            // and the stored state reads 1.
            World.Click("Puzzle111/btnGear");
            Assert.Equal(-50f, gear.localPosition.x, 1);
            Assert.Equal(270f, icon.localEulerAngles.z, 1);
            Assert.Equal(1, PuzzleManager.Instance.GetState("Puzzle111_btnGear"));
            Assert.Equal(Puzzle("Puzzle111").WrongTip, Tip());

            // Closing unsolved restores the gear to −100, the icon to 0 and the state to 0.
            World.Click("Puzzle111/btnClose");
            Assert.Equal(-100f, gear.localPosition.x, 1);
            Assert.Equal(0f, icon.localEulerAngles.z, 1);
            Assert.Equal(0, PuzzleManager.Instance.GetState("Puzzle111_btnGear"));
        }

        [Fact]
        public void RotateBlockedGoingBackFromTheLastValueStepsOnToTheFirst()
        {
            EnterRoom();
            World.Click("PuzzleRoom/btnMachine");
            ConfigRepository.Instance.GetPuzzleButtonsByPuzzle("Puzzle111", out List<PuzzleBtnCOData> buttons);
            // The button's config entry is made backward and state 3 is stored directly, so the
            // click starts from there going back. The state then steps on to 0, with the gear at
            // −50.
            buttons.Find(b => b.BtnName == "btnGear").IsBackward = true;
            PuzzleManager.Instance.StoreState("Puzzle111_btnGear", 3);

            World.Click("Puzzle111/btnGear");

            Assert.Equal(0, PuzzleManager.Instance.GetState("Puzzle111_btnGear"));
            Assert.Equal(-50f, World.Find("Puzzle111", "gear").localPosition.x, 1);
        }

        [Fact]
        public void AnAltarSlotCountsTheValueOfTheGemUsedOnIt()
        {
            EnterRoom();
            World.Click("PuzzleRoom/btnGemBox");
            World.Click("PuzzleRoom/btnAltar");

            // Blue on the left slot counts 2 and red on the right counts 1. That is the reverse of
            // the solving row's red-left, blue-right, so the altar stays dark and WrongTip shows.
            string sounds = Play("ItemPanel/gem_blue Puzzle112/btnSlotL ItemPanel/gem_red Puzzle112/btnSlotR");

            Assert.Equal(2, ButtonActions.Instance.GetItemCount("Puzzle112_btnSlotL"));
            Assert.Equal(1, ButtonActions.Instance.GetItemCount("Puzzle112_btnSlotR"));
            Assert.Contains("♪ Audio/Se/gem_set", sounds);
            Assert.Equal(Puzzle("Puzzle112").WrongTip, Tip());
            Assert.False(Shown("PuzzleRoom", "altar_glow"));
        }

        [Fact]
        public void AShortCodeWaitsAndAWrongFullCodeClears()
        {
            EnterRoom();
            World.Click("PuzzleRoom/btnSafe");

            // Two keys are fewer than the three the solving row enters, so the sequence just grows
            // to 12 with no verdict.
            Play("Puzzle114/btnKey1 Puzzle114/btnKey2");
            Assert.Null(Tip());
            Assert.Equal("12", PuzzleManager.Instance.InputSequence);

            // The third key completes a wrong code, 123: the wrong sound plays, WrongTip shows and
            // the input is cleared.
            string sounds = Play("Puzzle114/btnKey3");
            Assert.Contains("♪ Audio/Se/pzl_wrong", sounds);
            Assert.Equal(Puzzle("Puzzle114").WrongTip, Tip());
            Assert.Equal("", PuzzleManager.Instance.InputSequence);
        }

        [Fact]
        public void AnOrderFailsAtTheFirstWrongBellAndRunsItsWrongBehaviour()
        {
            EnterRoom();
            World.Click("PuzzleRoom/btnBells");

            // Bell2 is first in the solving order bell2, bell3, bell1, so it is accepted silently.
            World.Click("Puzzle121/btnBell2");
            Assert.Null(Tip());
            Assert.False(Shown("PuzzleRoom", "crow"));

            // Bell1 where bell3 was due fails at once. It runs the wrong behaviour that shows the
            // crow and clears the input.
            string sounds = Play("Puzzle121/btnBell1");
            Assert.Contains("♪ Audio/Se/pzl_wrong", sounds);
            Assert.Equal(Puzzle("Puzzle121").WrongTip, Tip());
            Assert.True(Shown("PuzzleRoom", "crow"));
            Assert.Equal("", PuzzleManager.Instance.InputSequence);
        }

        [Fact]
        public void AGridClickStepsTheStarAndItsNeighbours()
        {
            EnterRoom();
            World.Click("PuzzleRoom/btnStars");

            // One click on star2 leaves stars 1, 2, 3 and 5 on and stars 4 and 6 off, which is not
            // yet the solved pattern.
            World.Click("Puzzle211/btnStar2");

            // Each sprite name is cut down to its on/off suffix for the comparison.
            string[] lit = Array.ConvertAll(new[] { 1, 2, 3, 4, 5, 6 }, i => Sprite("Puzzle211", "btnStar" + i).Replace("Sprites/Puzzles/211/star_", ""));
            Assert.Equal(new[] { "on", "on", "on", "off", "on", "off" }, lit);
            Assert.Equal(Puzzle("Puzzle211").WrongTip, Tip());
        }
    }
}
