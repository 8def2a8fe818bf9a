/*
 * Tests two areas: an error log that opens an on-screen console, and config tables that are read
 * from shipped data. The console test logs through Debug and runs PlayerLoop frames, then checks
 * the text PlayerLoop.DrawScreen returns. The table tests compare RoleTable and ConfigRepository
 * lookups with the JSON rows that Table reads from the output folder. CsvTable writes a throwaway
 * CSV, loads it through the inherited LoadCSV, and deletes the file again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ConsoleAndTableTests
    {
        /// <summary>
        /// Checks the whole console cycle: the error opens it, Clear empties it but leaves it open,
        /// Close hides it, and a later error opens it again.
        /// </summary>
        [Fact]
        public void AnErrorOpensTheConsoleWhichClearsClosesAndReopens()
        {
            World.Start();
            Debug.LogWarning("a passing warning");
            Debug.LogError("the first error");
            // Runs one frame so the logged error is handled before the screen is drawn.
            PlayerLoop.Run(1);

            string screen = PlayerLoop.DrawScreen();
            Assert.Contains("== Console ==", screen);
            Assert.Contains("the first error", screen);
            // The drawn text must also hold this test method's name, not only the error message.
            Assert.Contains(nameof(AnErrorOpensTheConsoleWhichClearsClosesAndReopens), screen);
            // The warning was logged before the error, yet it must not appear on the console.
            Assert.DoesNotContain("a passing warning", screen);

            PlayerLoop.ClickGui("Clear");
            PlayerLoop.Run(1);
            Assert.Contains("== Console ==", PlayerLoop.DrawScreen());
            Assert.DoesNotContain("the first error", PlayerLoop.DrawScreen());

            PlayerLoop.ClickGui("Close");
            PlayerLoop.Run(1);
            Assert.DoesNotContain("== Console ==", PlayerLoop.DrawScreen());

            Debug.LogError("the second error");
            PlayerLoop.Run(1);
            Assert.Contains("== Console ==", PlayerLoop.DrawScreen());
            Assert.Contains("the second error", PlayerLoop.DrawScreen());
        }

        [Fact]
        public void TheRoleTableReadsTheShippedCsv()
        {
            World.Start();
            RoleConfig hero = RoleTable.Instance["1"];

            Assert.Equal("勇敢的主角", hero.Description);
            Assert.Equal(new List<int> { 1, 2, 3 }, hero.TempList);
            // ToString shows the list's count, not its items, so three items give "TmpList-3".
            Assert.Equal("ID-1, Name-Hero,TmpList-3", hero.ToString());
            Assert.Equal("Keeper", RoleTable.Instance["2"]._name);
            Assert.Equal(new List<int> { 7, 8 }, RoleTable.Instance["2"].TempList);
            // An id with no row gives null from the indexer instead of throwing.
            Assert.Null(RoleTable.Instance["99"]);
        }

        [Fact]
        public void TheLookUpsReturnWhatTheShippedTablesHold()
        {
            World.Start();
            ConfigRepository repo = ConfigRepository.Instance;

            // "grapple" is a formula's key, but "rope" only appears as one of its sub-items, so
            // looking up "rope" fails.
            Assert.True(repo.TryGetFormula("grapple", out FormulaCOData formula));
            Assert.Equal(new[] { "F01", "rope", "hook" }, new[] { formula.Id, formula.SubItem1, formula.SubItem2 });
            Assert.False(repo.TryGetFormula("rope", out _));
            Assert.Contains("Stage01_btnBox", repo.GetOnceEffectKeys());

            // The expected values come from the shipped JSON rows, so this test follows whatever
            // the tables hold.
            JArray panels = Table("PanelCO");
            foreach (JToken row in panels)
            {
                Assert.True(repo.TryGetPanel((string)row["panelName"], out PanelCOData panel));
                // A row with no "next" casts to null, and ?? turns that into "", the value
                // NextPanel must hold.
                Assert.Equal((string)row["next"] ?? "", panel.NextPanel);
            }
            Assert.False(repo.TryGetPanel("NoSuchPanel", out _));

            Assert.Equal(Table("PuzzleCO").Select(r => (string)r["id"]).OrderBy(s => s), repo.GetPuzzles().Keys.OrderBy(s => s));
            // Groups rows by puzzle id and phase, counting a missing phase as 0. Buttons are
            // compared as sorted "panel_btn" keys, so their order does not matter.
            foreach (var phase in Table("PuzzleBtnCO").GroupBy(r => ((string)r["puzzleId"], (int?)r["phase"] ?? 0)))
            {
                repo.GetPuzzleButtonsByPhase(phase.Key.Item1, phase.Key.Item2, out List<PuzzleBtnCOData> buttons);
                Assert.Equal(phase.Select(r => r["panelName"] + "_" + r["btnName"]).OrderBy(s => s), buttons.Select(b => b.PanelName + "_" + b.BtnName).OrderBy(s => s));
            }
            repo.GetPuzzleButtonsByPhase("NoSuchPuzzle", 1, out List<PuzzleBtnCOData> none);
            // An unknown puzzle yields an empty list, not null.
            Assert.Empty(none);
        }

        [Fact]
        public void ARowWithMoreCellsThanHeadersThrows()
        {
            // There are two headers but three cells. Loading must throw IndexOutOfRangeException
            // rather than drop the extra cell.
            Assert.Throws<IndexOutOfRangeException>(() => CsvTable.Load("_id,_name", "4,Extra,cell"));
        }

        [Fact]
        public void AnUnknownHeaderLeavesItsFieldUnset()
        {
            // The third header matches no member, so its cell is ignored: _name is still set and
            // Description stays null.
            RoleConfig row = CsvTable.Load("_id,_name,Descripton", "5,Shade,shadowy")["5"];

            Assert.Equal("Shade", row._name);
            Assert.Null(row.Description);
        }

        /// <summary>
        /// The rows of a shipped config table, as the output's Resources folder holds them.
        /// </summary>
        private static JArray Table(string name)
        {
            string path = Path.Combine(AppContext.BaseDirectory, "Resources", "Config", name + ".json");
            // Each file is one JSON object whose "dataArray" holds the rows.
            return (JArray)JObject.Parse(File.ReadAllText(path))["dataArray"];
        }

        /// <summary>
        /// A role table loaded by ConfigTable's own CSV reader from a file written for the test.
        /// </summary>
        private class CsvTable : ConfigTable<RoleConfig, CsvTable>
        {
            public static CsvTable Load(string header, string row)
            {
                // The "N" format gives 32 hex digits with no dashes, so every call writes to its
                // own file.
                string name = "Test" + Guid.NewGuid().ToString("N");
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", "Config", "csv", name + ".csv");
                // Writes a "#" line, then the header line, then one data row, each ending in a
                // newline.
                File.WriteAllText(file, "# test table\n" + header + "\n" + row + "\n");
                try
                {
                    CsvTable table = new CsvTable();
                    // The path is relative to Resources and has no ".csv" extension.
                    table.LoadCSV("Config/csv/" + name);
                    return table;
                }
                finally
                {
                    // Runs whether or not loading threw, so the throwing test also leaves no file
                    // behind.
                    File.Delete(file);
                }
            }
        }
    }
}
