/*
 * Checks game startup and the config round trip: one test reads the fixture's loaded game and the
 * config text it kept after first start, the other writes its own config.ini and reads it back
 * through ConfigHandler.
 */
using System.IO;
using VelveRo;
using Xunit;

namespace VelveRo.Tests
{
    /// <summary>
    /// Tests in one xUnit collection run one at a time, so rewriting config.ini here cannot race
    /// other tests in that collection.
    /// </summary>
    [Collection("Game")]
    public class StartTests
    {
        readonly GameFixture fixture;
        public StartTests(GameFixture fixture) { this.fixture = fixture; }

        [Fact]
        public void FirstStartLoadsTitleContentAndWritesDefaultConfig()
        {
            Assert.NotNull(fixture.Game.font);
            Assert.Equal(800, fixture.Game.GraphicsDevice.Viewport.Width);
            string[] lines = fixture.ConfigAfterFirstStart.Split('\n');
            // Only the first eight lines are compared, so any text after the audio values is
            // ignored.
            Assert.Equal(new[] { "[Resolution]", "800", "600", "False", " ", "[Audio]", "0.9", "0.9" }, lines[..8]);
        }

        [Fact]
        public void ConfigHandlerReadsBackFullScreenSizeAndVolumes()
        {
            // Overwrites config.ini in the working directory; lowercase "true" checks that parsing
            // accepts a form other than the written "False".
            File.WriteAllText("config.ini", "[Resolution]\n1024\n700\ntrue\n \n[Audio]\n0.25\n0.5\n \n");
            ConfigHandler config = new ConfigHandler();
            config.loadConfig();
            Assert.Equal((1024, 700, true), (config.resolutionWidth, config.resolutionHeight, config.isFullScreen));
            Assert.Equal((0.25f, 0.5f), (config.soundVol, config.musicVol));
        }
    }
}
