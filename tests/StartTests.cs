/*
 * Checks that the plugin logs "turned on" to stderr and that cct Print then works.
 */
using Xunit;

namespace fenbevan.Tests
{
    public class StartTests
    {
        [Fact]
        public void PluginStartsLogsPatchesAndRegistersCct()
        {
            string shown = Example.Run(out string log, "/", "cct Print started");
            Assert.Contains("[Info   :fenbevan] turned on", log);
            Assert.Contains("|   started", shown);
        }
    }
}
