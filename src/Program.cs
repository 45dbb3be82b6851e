using System;

/// <summary>
/// The start: hands over to the engine's player loop, which opens the first scene of Scenes.txt and runs
/// a frame after each typed command until quit or the end of input.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        // The host app hands in the platform's services.
        BradaVik.Utility.PlatformHelper = new PlatformHelper();
        UnityEngine.Player.Run(Console.In);
    }
}
