namespace RolePlaying
{
#if WINDOWS || XBOX
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            try
            {
                using (PlatformerGame game = new PlatformerGame())
                {
                    game.Run();
                }
            }
            catch (System.Exception e) { System.Console.Error.WriteLine(e); }
        }
    }
#endif
}
