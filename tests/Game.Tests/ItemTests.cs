/*
 * Tests the item bar by clicking through a new game with the World helpers. A statically imported
 * World supplies Tip, Shown, Sprite and Printed. A slot takes its item's id as its name when it
 * gets an item, so Slots and Slot read the bar's state from names alone. GameData2.GetItems is
 * checked alongside the bar.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.World;

namespace Game.Tests
{
    public class ItemTests
    {
        /// <summary>
        /// Looked up on every use, so after NewGame it refers to the new game's panel.
        /// </summary>
        private static ItemPanelCtrl Bar => World.Panel<ItemPanelCtrl>("ItemPanel");

        /// <summary>
        /// The slots' names in order: an item's id, or "btnItem…" for a free slot.
        /// </summary>
        private static string[] Slots => Bar.btnItems.Select(b => b.name).ToArray();

        /// <summary>
        /// Returns null when no slot has that name, which the tests use to check that an item has
        /// left.
        /// </summary>
        private static Transform Slot(string id) => Bar.transform.Find(id);

        [Fact]
        public void GettingTheKeyShowsItsIconInTheFirstSlot()
        {
            World.NewGame();
            World.Click("Stage01/btnDrawer");

            // The key goes to the first slot, which is then named "key".
            Assert.Equal("key", Slots[0]);
            Transform icon = Slot("key").Find("icon");
            Assert.True(icon.gameObject.activeInHierarchy);
            Assert.Equal("Sprites/Items/key", icon.GetComponent<Image>().sprite.name);
            Assert.Contains("key", GameData2.GetItems());
        }

        /// <summary>
        /// The first click only marks the slot selected and leaves the info panel closed. The
        /// second click opens the panel. Closing it keeps the selection.
        /// </summary>
        [Fact]
        public void TheFirstClickOnASlotSelectsItTheSecondOpensItsInfo()
        {
            World.NewGame();
            World.Click("Stage01/btnDrawer");

            World.Click("ItemPanel/key");
            Assert.Equal("Sprites/UI/slotSelected", Slot("key").GetComponent<Image>().sprite.name);
            Assert.Equal("key", Bar.GetSelectedItemName());
            Assert.False(World.Panel<ItemInfoPanelCtrl>("ItemInfoPanel").IsOpen);

            World.Click("ItemPanel/key");
            Assert.True(World.Panel<ItemInfoPanelCtrl>("ItemInfoPanel").IsOpen);
            Assert.Equal("Brass key", World.Find("ItemInfoPanel", "txtName").GetComponent<Text>().text);
            Assert.Equal("A small brass key with a worn bit.", World.Find("ItemInfoPanel", "txtDesc").GetComponent<Text>().text);
            Assert.Equal("Sprites/Items/key", Sprite("ItemInfoPanel", "imgIcon"));

            World.Click("ItemInfoPanel/btnClose");
            Assert.False(World.Panel<ItemInfoPanelCtrl>("ItemInfoPanel").IsOpen);
            Assert.Equal("key", Bar.GetSelectedItemName());
        }

        [Fact]
        public void TheSelectedKeyOpensTheDoorAndLeavesTheBar()
        {
            World.NewGame();
            World.Click("Stage01/btnDrawer");
            World.Click("ItemPanel/key");

            // Printed captures what the click writes. A "♪" line names the sound that played.
            string printed = Printed(() => World.Click("Stage01/btnDoor"));

            Assert.Contains("♪ Audio/Se/unlock", printed);
            Assert.Equal("The key turns and the door opens.", Tip());
            // The slot loses the name "key" and hides its icon, the selection clears, and
            // GameData2 drops the key.
            Assert.Null(Slot("key"));
            Assert.False(Bar.btnItems[0].transform.Find("icon").gameObject.activeSelf);
            Assert.Null(Bar.GetSelectedItemName());
            Assert.DoesNotContain("key", GameData2.GetItems());
            // The batch goes on: "Hide?" hides the key's relatedObjs, then the door opens.
            Assert.False(Shown("Stage01", "lock"));
            Assert.Equal("Sprites/Stage01/doorOpen", Sprite("Stage01", "btnDoor"));
            Assert.False(Shown("Stage01", "glint"));

            // Clicking the open door again gives a different tip.
            World.Click("Stage01/btnDoor");
            Assert.Equal("The door stands open.", Tip());
        }

        /// <summary>
        /// An empty string means no item is selected; "7" selects the coin. Both cases must leave
        /// the glint, lock and closed door in place and keep both items in the bar.
        /// </summary>
        [Theory]
        [InlineData("", "The door is locked.")]
        [InlineData("7", "That does not fit the lock.")]
        public void AFailedUseShowsItsTipRunsTheFailListAndLeavesTheDoorShut(string selected, string tip)
        {
            World.NewGame();
            World.Click("Stage01/btnDrawer");
            World.Click("Stage01/btnSafe");
            if (selected.Length > 0)
            {
                World.Click("ItemPanel/" + selected);
            }

            World.Click("Stage01/btnDoor");

            Assert.Equal(tip, Tip());
            Assert.True(Shown("Stage01", "glint"));
            Assert.True(Shown("Stage01", "lock"));
            Assert.Equal("Sprites/Stage01/door", Sprite("Stage01", "btnDoor"));
            Assert.Equal(new[] { "key", "7" }, Slots.Take(2));
        }

        [Fact]
        public void GetItemBvTakesTheItemIdFromTheButtonValueSetBySetBV()
        {
            World.NewGame();
            World.Click("Stage01/btnSafe");

            // The safe's button value is 7, and that value becomes the item id: a slot named "7"
            // with the coin icon.
            Assert.Equal(7, ButtonActions.Instance.GetItemCount("Stage01_btnSafe"));
            Assert.Equal("7", Slots[0]);
            Assert.Equal("Sprites/Items/coin", Slot("7").Find("icon").GetComponent<Image>().sprite.name);
        }

        [Fact]
        public void AnItemGotTwiceIsKeptOnce()
        {
            World.NewGame();
            World.Click("Stage01/btnDrawer");
            World.Click("Stage01/btnDrawer");
            World.Click("Stage01/btnNote");
            World.Click("Stage01/btnNote");

            // The second slot keeps its free-slot name "btnItem2", so the repeated drawer click
            // added nothing.
            Assert.Equal(new[] { "key", "btnItem2" }, Slots.Take(2));
            // Passes only if "key" appears exactly once.
            Assert.Single(GameData2.GetItems(), "key");
            Assert.Equal("The note: the brass key is kept in the drawer.", World.Find("CluePanel", "txtClues").GetComponent<Text>().text);
        }

        [Fact]
        public void AClueItemGoesToTheCluePanelAndNotTheBar()
        {
            World.NewGame();
            World.Click("Stage01/btnNote");

            // Every slot keeps its free-slot name, so the note went only to the clue panel.
            Assert.All(Slots, s => Assert.StartsWith("btnItem", s));
            World.Click("Misc/btn_clue");
            Assert.True(World.Panel<CluePanelCtrl>("CluePanel").IsOpen);
            Assert.Equal("The note: the brass key is kept in the drawer.", World.Find("CluePanel", "txtClues").GetComponent<Text>().text);
            World.Click("CluePanel/btnClose");
            Assert.False(World.Panel<CluePanelCtrl>("CluePanel").IsOpen);
        }

        [Fact]
        public void AFullBarTakesNoSeventhItem()
        {
            World.NewGame();
            World.Click("Stage01/btnDrawer");
            World.Click("Stage01/btnSafe");
            World.Click("Stage01/btnCupboard");

            // Six items fill all six slots in the order they were gained, and "ring" gets no slot.
            Assert.Equal(new[] { "key", "7", "cup", "spoon", "candle", "match" }, Slots);
            Assert.Null(Slot("ring"));
        }
    }
}
