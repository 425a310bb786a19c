namespace VelveRo
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            // Run blocks until the game exits, then using disposes it.
            using (SW_Game game = new SW_Game())
            {
                game.Run();
            }
        }
    }
}
