/*
 * Runs the built example program as a separate process over a temporary save folder to check
 * continue and new-game behaviour across runs, plus one in-process check of ResetAllData. Play
 * feeds click commands on standard input and splits the output into screens. screens[0] is the
 * opening screen and screens[i] is the state after the i-th command. Tests that need a save write
 * it with a first Play of FirstRun, then check it in a second run.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Game.Tests
{
    public class SaveTests
    {
        /// <summary>
        /// Commands for a first run: a new game through Stage01 and Stage02 that solves Puzzle102
        /// on the way and ends with a candle click.
        /// </summary>
        private static readonly string[] FirstRun =
        {
            "click EnterPanel/btnNew", "click Stage01/btnDrawer", "click Stage01/btnNote", "click Stage01/btnSafe",
            "click ItemPanel/key", "click Stage01/btnDoor", "click NavPanel/btnGotoNext", "click Stage02/btnPuzzleDoor",
            "click PuzzleRoom/btnMural", "click Puzzle102/btnTile1", "click Puzzle102/btnTile2",
            "click NavPanel/btnGotoParent", "click Stage02/btnCandle",
        };

        private static string NewSaveFolder()
        {
            // A unique name on each call keeps tests from reading each other's saves; the folder
            // itself is not created here.
            return Path.Combine(Path.GetTempPath(), "game-save-" + Guid.NewGuid().ToString("N"));
        }

        /// <summary>
        /// Runs the example as a new run of the program over the save folder; the screens it printed,
        /// the first at the start and then one after each command.
        /// </summary>
        private static string[] Play(string saves, params string[] commands)
        {
            ProcessStartInfo start = new ProcessStartInfo("dotnet", "Example.dll")
            {
                WorkingDirectory = AppContext.BaseDirectory,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            };
            // GAME_SAVE_DIR points the program at this test's folder.
            start.Environment["GAME_SAVE_DIR"] = saves;
            using (Process process = Process.Start(start))
            {
                process.StandardInput.Write(string.Join("\n", commands) + "\n");
                // Closing the input marks the end of the commands.
                process.StandardInput.Close();
                // Output is read to the end before waiting for exit, so a full output pipe cannot
                // stall the child process.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                // The output is split at each newline followed by the prompt, giving the opening
                // screen and then one screen per command.
                return output.Split("\n> ");
            }
        }

        [Fact]
        public void AContinuedGameRestoresItemsChangesStatesAndTheSolvedPuzzle()
        {
            string saves = NewSaveFolder();
            Play(saves, FirstRun);

            string[] screens = Play(saves, "click EnterPanel/btnContinue", "click Misc/btn_clue", "click NavPanel/btnGotoPre",
                "click Stage01/btnDoor", "click NavPanel/btnGotoNext", "click Stage02/btnPuzzleDoor", "click PuzzleRoom/btnMural");

            // After Continue, the game resumes in Stage02 with a coin in slot 7, no key, and
            // stamina 17. That is the same value a single candle click leaves in the stamina
            // tests.
            Assert.Contains("Stage02/btnPuzzleDoor [button]", screens[1]);
            Assert.Contains("ItemPanel/7/icon sprite=Sprites/Items/coin", screens[1]);
            Assert.DoesNotContain("ItemPanel/key", screens[1]);
            Assert.Contains("Stamina/txt_value text=\"17\"", screens[1]);
            // The later screens follow each command: 2 the clue button, 3 the move back to
            // Stage01, 4 the door click, 7 the mural.
            Assert.Contains("CluePanel/txtClues text=\"The note: the brass key is kept in the drawer.\"", screens[2]);
            Assert.Contains("Stage01/btnDoor [button] sprite=Sprites/Stage01/doorOpen", screens[3]);
            Assert.DoesNotContain("Stage01/lock", screens[3]);
            Assert.Contains("TipPanel/txtTip text=\"The door stands open.\"", screens[4]);
            Assert.Contains("Puzzle102/btnTile1 [button off] sprite=Sprites/Puzzles/102/moon", screens[7]);
        }

        [Fact]
        public void ANewGameStartsClean()
        {
            string saves = NewSaveFolder();
            Play(saves, FirstRun);

            string screen = Play(saves, "click EnterPanel/btnNew")[1];

            // The trailing space in the expected text pins the sprite to door rather than
            // doorOpen.
            Assert.Contains("Stage01/btnDoor [button] sprite=Sprites/Stage01/door ", screen);
            Assert.Contains("Stage01/lock", screen);
            Assert.Contains("ItemPanel/btnItem1 [button]", screen);
            Assert.DoesNotContain("ItemPanel/7", screen);
            Assert.Contains("Stamina/txt_value text=\"20\"", screen);
        }

        [Fact]
        public void ContinuingWithoutASaveStartsAtTheFirstStageWithNothing()
        {
            // A folder that was never written counts as having no save.
            string screen = Play(NewSaveFolder(), "click EnterPanel/btnContinue")[1];

            Assert.Contains("Stage01/btnDoor [button] sprite=Sprites/Stage01/door ", screen);
            Assert.Contains("ItemPanel/btnItem6 [button]", screen);
            Assert.Contains("Stamina/txt_value text=\"20\"", screen);
        }

        [Fact]
        public void ResetAllDataKeepsButtonValuesUntilANewGameLoadsTheDictionaries()
        {
            World.NewGame();
            World.Click("Stage01/btnSafe");

            // ResetAllData empties the items, but the safe's value of 7 stays until
            // LoadDictionaries(false) reloads the button values as empty.
            GameData2.ResetAllData();

            Assert.Empty(GameData2.GetItems());
            Assert.Equal(7, GameData2.GetBtnValues(true)["Stage01_btnSafe"]);
            ButtonActions.Instance.LoadDictionaries(false);
            Assert.Empty(GameData2.GetBtnValues(true));
        }
    }
}
