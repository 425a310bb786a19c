using System;
using System.IO;
using System.Reflection;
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

        /// <summary>Reads or writes one of SW_Game's private fields, as its input handling does.</summary>
        public T Get<T>(string field) => (T)typeof(SW_Game).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Game);
        public void Set(string field, object value) => typeof(SW_Game).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Game, value);
        public void Call(string method, params object[] args) => typeof(SW_Game).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Game, args);

        public void Dispose() => Game.Dispose();
    }

    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture> { }
}
