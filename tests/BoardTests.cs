/*
 * Drives the example through board and map commands that wait for a click and act on the next
 * click of the right kind. Clicks of another kind, or clicks that come while the console is shown,
 * are expected to do nothing. SpawnCard prints the narrator's prompt and hides the console.
 * ModifyCard and SpawnInNode get their several parameters through AR, and their printed lines are
 * checked for the values traced from those words.
 */
using Xunit;

namespace fenbevan.Tests
{
    /// <summary>The commands that wait for a click on the board or the map, and the game-input gate.</summary>
    public class BoardTests
    {
        [Fact]
        public void SpawnCardCreatesTheNamedCardInTheClickedSlot()
        {
            // MapNode1 is clicked while a slot is awaited, and Stoaat is expected to create
            // nothing, so neither MapNode1 nor Slot4 may appear. The typed cct passes "River
            // Snapper" with its space intact.
            string shown = Example.Run("/", "cct SpawnCard Stoat", "click MapNode1", "click Slot2", "/", "cct SpawnCard Stoaat", "click Slot4",
                "/", "cct SpawnCard River Snapper", "click Slot3");
            Assert.Contains("narrator: Choose the slot\n[console hidden]", shown);
            Assert.Contains("board: Stoat is created in Slot2", shown);
            Assert.Contains("board: River Snapper is created in Slot3", shown);
            Assert.DoesNotContain("MapNode1", shown);
            Assert.DoesNotContain("Slot4", shown);
        }

        [Fact]
        public void SpawnCardWithNoNameCreatesAnAdder()
        {
            // With no name given, the card is an Adder.
            Assert.Contains("board: Adder is created in Slot1", Example.Run("/", "cct SpawnCard", "click Slot1"));
        }

        [Fact]
        public void KillCardKillsOnlyACardInTheClickedSlot()
        {
            // Slot1 is empty, so its click kills nothing; KillCard then acts on the Adder in
            // Slot2.
            string shown = Example.Run("/", "cct SpawnCard", "click Slot2", "/", "cct KillCard", "click Slot1", "click Slot2");
            Assert.Contains("board: Adder dies in Slot2", shown);
            Assert.DoesNotContain("Slot1", shown);
        }

        [Fact]
        public void ModifyCardGivesATemporaryMod()
        {
            // The words are attack, health and an ability name. Airborne is shown as Flying, and
            // with only the attack given, health is +0 and the abilities list is empty. The
            // transform animation line comes just before the first mod.
            string shown = Example.Run("/", "cct SpawnCard", "click Slot1", "/", "AR cct ModifyCard 1 2 Airborne", "click Slot1",
                "/", "AR cct ModifyCard -1 0 Sharp", "click Slot1", "/", "AR cct ModifyCard 3", "click Slot1");
            Assert.Contains("board: Adder plays its transform animation\nboard: Adder gets +1 attack, +2 health, abilities: Flying", shown);
            Assert.Contains("board: Adder gets -1 attack, +0 health, abilities: Sharp", shown);
            Assert.Contains("board: Adder gets +3 attack, +0 health, abilities: \n", shown);
        }

        [Fact]
        public void NodeMoveToLetsAClickOnANodeMoveThePlayer()
        {
            // This click comes before NodeMoveTo is run, so it must not move the player.
            string shown = Example.Run("click MapNode1", "/", "cct NodeMoveTo", "click MapNode2");
            Assert.Contains("map: the player moves to MapNode2", shown);
            Assert.DoesNotContain("MapNode1", shown);
        }

        [Fact]
        public void GameInputIsSkippedWhileTheConsoleIsShownAgain()
        {
            // The second "/" shows the console again and blocks the MapNode1 click; the third
            // hides it, and MapNode3 then moves the player.
            string shown = Example.Run("/", "cct NodeMoveTo", "/", "click MapNode1", "/", "click MapNode3");
            Assert.DoesNotContain("MapNode1", shown);
            Assert.Contains("map: the player moves to MapNode3", shown);
        }

        [Fact]
        public void SpawnInNodeGoesToTheBattleOrSpecialNode()
        {
            // Four node kinds succeed, each at difficulty 11. "special nothing" and "frobble"
            // print no game line. "battle" alone, sent through AR and then typed, gives two
            // parameter count exceptions, and echo end shows the console still runs.
            string shown = Example.Run("/", "AR cct SpawnInNode battle x", "AR cct SpawnInNode totembattle x",
                "AR cct SpawnInNode boss angler", "AR cct SpawnInNode special boulder", "AR cct SpawnInNode special nothing",
                "AR cct SpawnInNode frobble x", "AR cct SpawnInNode battle", "cct SpawnInNode battle", "echo end");
            Assert.Contains("game: CardBattle from Prefabs/Map/MapNode_CardBattle (difficulty 11)", shown);
            Assert.Contains("game: CardBattle from Prefabs/Map/MapNode_TotemBattle (difficulty 11)", shown);
            Assert.Contains("game: CardBattle from Prefabs/Map/MapNode_BossBattle (bossType AnglerBoss, specialBattleId AnglerBossBattleSequencer, difficulty 11)", shown);
            Assert.Contains("game: SpecialCardSequence from Prefabs/Map/MapNode_BoulderChoice ()", shown);
            Assert.Equal(4, shown.Split("game:").Length - 1);
            Assert.Equal(2, shown.Split("| System.Reflection.TargetParameterCountException").Length - 1);
            Assert.Contains("> echo end", shown);
        }

        [Fact]
        public void SpawnInNodeNamesEachBoss()
        {
            // Each boss word gives its bossType, and the specialBattleId is that name with
            // BattleSequencer added.
            string shown = Example.Run("/", "AR cct SpawnInNode boss prospector", "AR cct SpawnInNode boss leshy", "AR cct SpawnInNode boss trader");
            Assert.Contains("bossType ProspectorBoss, specialBattleId ProspectorBossBattleSequencer", shown);
            Assert.Contains("bossType LeshyBoss, specialBattleId LeshyBossBattleSequencer", shown);
            Assert.Contains("bossType TrapperTraderBoss, specialBattleId TrapperTraderBossBattleSequencer", shown);
        }
    }
}
