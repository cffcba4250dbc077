/*
 * Types console commands and checks the lines printed after each "> " echo. It covers the help
 * texts, the narrator and console output of cct methods, left-to-right integer Math, and AR
 * splitting words into parameters. It also covers repeat, and c# calls that find game methods by
 * class and name and convert words to their parameter types.
 */
using Xunit;

namespace fenbevan.Tests
{
    /// <summary>The typed cct, AR, repeat, help and c# commands.</summary>
    public class CommandTests
    {
        [Fact]
        public void HelpListsAndDescribes()
        {
            // Plain help lists console commands and cct methods with their descriptions; ToString
            // and Equals have none.
            string shown = Example.Run("/", "help", "help Equals", "help Math", "help AR", "help repeat");
            Assert.Contains("| AR <method> (parameters) -- run commands with more than 1 parameter\n| repeat amountoftimes -- run previous command\n| clear", shown);
            Assert.Contains("| cct SpawnInNode   --   How to use", shown);
            Assert.Contains("| cct ToString   --   description was not found", shown);
            Assert.Contains("> help Equals\n| description was not found\n> help Math\n| Use operators to modify numbers\n> help AR\n| AR <method>", shown);
            Assert.Contains("> help repeat\n| repeat amountoftimes", shown);
        }

        [Fact]
        public void SayShowsTheNarratorsText()
        {
            Assert.Contains("narrator:   hello there", Example.Run("/", "cct Say hello there"));
        }

        [Fact]
        public void PrintShowsTheTextOnTheConsole()
        {
            Assert.Contains("|   printed text", Example.Run("/", "cct Print printed text"));
        }

        [Fact]
        public void MathWorksLeftToRightInIntegers()
        {
            // No precedence: 3+4*2 is (3+4)*2 = 14, and 20/3-1 is 6-1 = 5 with integer division.
            // Through AR, the one-word expression gives the same 14.
            string shown = Example.Run("/", "cct Math 3+4*2", "cct Math 20/3-1", "AR cct Math 3+4*2");
            Assert.Contains("> cct Math 3+4*2\n| 14\n> cct Math 20/3-1\n| 5\n> AR cct Math 3+4*2\n| 14", shown);
        }

        [Fact]
        public void ArPassesEachWordAsAParameter()
        {
            // ScrPrint takes three words and shows them as "b a c". Both the two-word ScrPrint and
            // the two-word Say throw parameter count exceptions, yet the console goes on.
            string shown = Example.Run("/", "AR cct ScrPrint a b c", "AR cct ScrPrint a b", "AR cct Say hello there", "echo end");
            Assert.Contains("| b a c", shown);
            Assert.Equal(2, shown.Split("| System.Reflection.TargetParameterCountException").Length - 1);
            Assert.Contains("> echo end", shown);
        }

        [Fact]
        public void DealDamageMovesTheScale()
        {
            // The first number is damage toward the player and the second toward the opponent,
            // giving player 2, opponent 3. "x" fails to parse, and the exception name is appended
            // to the message.
            string shown = Example.Run("/", "AR cct DealDamage 2 3", "AR cct DealDamage x 3");
            Assert.Contains("2 damage toward the player (player 2, opponent 0)", shown);
            Assert.Contains("3 damage toward the opponent (player 2, opponent 3)", shown);
            Assert.Contains("| damage dealt succesfully", shown);
            Assert.Contains("| one of parameteres is not numberSystem.FormatException", shown);
        }

        [Fact]
        public void RepeatRunsTheLastCommandThatManyTimes()
        {
            string shown = Example.Run("/", "echo hi", "repeat 2", "echo end");
            Assert.Contains("| hi\n> repeat 2\n| hi\n| hi\n> echo end", shown);
            Assert.DoesNotContain("Exception", shown);
        }

        [Fact]
        public void CSharpCallsGameMethods()
        {
            // Each word is converted to the method's parameter type, and each type is printed. The
            // call with an extra word and the call with one argument are expected to give two skip
            // lines in all.
            string shown = Example.Run("/", "c# assembly LifeManager ShowDamageSequence 2 2 true",
                "c# assembly BossBattleSequencer GetSequencerIdForBoss AnglerBoss",
                "c# assembly BossBattleSequencer GetSequencerIdForBoss AnglerBoss extra", "c# assembly LifeManager ShowDamageSequence 2");
            Assert.Contains("2 damage toward the player", shown);
            Assert.Contains("| parameters types areSystem.Int32\n| parameters types areSystem.Int32\n| parameters types areSystem.Boolean", shown);
            Assert.Contains("| result is: AnglerBossBattleSequencer", shown);
            Assert.Equal(2, shown.Split("| found method of same name with different parameters skipping...").Length - 1);
        }
    }
}
