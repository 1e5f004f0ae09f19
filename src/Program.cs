namespace funnel
{
    static class Program
    {
        /// <summary>
        /// Starts the game.
        /// </summary>
        static void Main()
        {
            using (Game1 game = new Game1())
                game.Run();
        }
    }
}
