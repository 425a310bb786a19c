using System;
using System.IO;
using VelveRo;
using Xunit;

namespace VelveRo.Tests
{
    /// <summary>
    /// Starts the real SW_Game once (under Xvfb) from an empty working directory config and runs
    /// its first frame; tests that need content or a GraphicsDevice share it.
    /// </summary>
    public sealed class GameFixture : IDisposable
    {
        public SW_Game Game { get; }
        public string ConfigAfterFirstStart { get; }

        public GameFixture()
        {
            File.Delete("config.ini");
            Game = new SW_Game();
            Game.RunOneFrame();
            ConfigAfterFirstStart = File.ReadAllText("config.ini");
        }

        public void Dispose() => Game.Dispose();
    }

    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture> { }
}
