// Host-only: the start. Saves go to a folder "save" beside the program, or to the folder given as
// the first argument; then the user's actions are read from standard input, one a line.
using System;
using System.IO;

public static class Program
{
    public static void Main(string[] args)
    {
        Host.Start(args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "save"));
        Host.Run(Console.In);
    }
}
