/*
 * Checks the console's own side. The first "/" removes the autosave icon and loading screen and
 * opens the console; later presses toggle it. It also covers a small file tree walked with ls, cd
 * and cat and their aliases, decoding log.txt with a key typed on the next input line, and the
 * answers rm gives per path.
 */
using Xunit;

namespace fenbevan.Tests
{
    /// <summary>Opening the console, and its own commands: files, log.txt and rm.</summary>
    public class ConsoleTests
    {
        [Fact]
        public void SlashOpensTheConsoleThenTogglesItsCameras()
        {
            // A 60-character line must come back whole after one "| ".
            string longText = new string('x', 60);
            string shown = Example.Run("/", "echo " + longText, "/", "/");
            Assert.Contains("[autosave icon removed]", shown);
            Assert.Contains("[loading screen removed]", shown);
            Assert.Contains("| " + longText, shown);
            Assert.Contains("[console hidden]\n[console shown]", shown);
        }

        [Fact]
        public void FilesAreListedEnteredAndShown()
        {
            string shown = Example.Run("/", "ls", "cd Games", "ls", "cd ..", "cat log.txt", "echo hi", "clear", "frobnicate");
            Assert.Contains("> ls\n| Games\n| Data\n| notes.txt\n> cd Games\n> ls\n| log.txt\n", shown);
            Assert.Contains("> cat log.txt\n| Ehr usreo", shown);
            Assert.Contains("| hi\n> clear\n[screen cleared]", shown);
            Assert.Contains("| 'frobnicate' is not a known command.", shown);
        }

        [Fact]
        public void PathsThatCannotBeEnteredOrShown()
        {
            // cd onto a file and onto a missing name both fail. cd .. returns to the root, where
            // ls lists Games.
            string shown = Example.Run("/", "cd notes.txt", "cd nowhere", "cd Games", "cd ..", "ls", "view Data", "less notes.txt");
            Assert.Equal(2, shown.Split("| Cannot find the specified path.").Length - 1);
            Assert.Contains("> ls\n| Games", shown);
            Assert.Contains("| Not a file.\n> less notes.txt\n| Contents cannot be shown.", shown);
        }

        [Fact]
        public void DecodeWithTheKeyThenSave()
        {
            // decode asks for the cipher and reads the next input line as the key. save keeps the
            // decoded text, so open shows it.
            string shown = Example.Run("/", "decode log.txt", "lantern", "save log.txt", "open log.txt");
            Assert.Contains("| Enter cipher:\n> lantern\n| The board remembers every card you played\n| -- end of log --", shown);
            Assert.Contains("| Saved log.txt\n> open log.txt\n| The board remembers", shown);
        }

        [Fact]
        public void DecodeWithAWrongKeyStaysUnreadable()
        {
            // With a wrong key, the file still shows its unreadable text.
            string shown = Example.Run("/", "decrypt log.txt", "wrongkey", "cat log.txt");
            Assert.DoesNotContain("The board remembers", shown);
            Assert.Contains("> cat log.txt\n| Ehr usreo", shown);
        }

        [Fact]
        public void RmOfThePathsTheConsoleKnows()
        {
            // The first rm old_data warns and redraws the screen without the earlier echo; the
            // later ones answer "You cannot do that." For savedata, y and n get different replies.
            // After rm Games, cd Games fails.
            string shown = Example.Run("/", "echo first", "rm old_data", "rm old_data", "rm savedata", "y", "rm savedata", "n",
                "rm Games", "cd Games", "rm nowhere");
            Assert.Contains("| You must not do that.\n[screen redrawn]\n| You must not do that.\n| You cannot do that.\n> rm old_data\n| You cannot do that.\n>", shown);
            Assert.DoesNotContain("[screen redrawn]\n| first", shown);
            Assert.Contains("> y\n| You are brave.", shown);
            Assert.Contains("> n\n| You are coward.", shown);
            Assert.Contains("> cd Games\n| Cannot find the specified path.\n> rm nowhere\n| Cannot find the specified path.", shown);
        }

        [Fact]
        public void RmOfThePathWithTheGamesNameQuits()
        {
            // Removing the game's path ends the process, so the later echo never runs.
            string shown = Example.Run("/", "rm C:/games/Inscryption", "echo never");
            Assert.DoesNotContain("never", shown);
        }
    }
}
