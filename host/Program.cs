// The start: does the engine's part (the scene table) and hands standard input to the player.
using System;

public static class Program
{
    public static int Main(string[] args)
    {
        Console.WriteLine("Game host: no scene table yet.");
        return 0;
    }
}
