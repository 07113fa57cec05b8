using System;
using System.IO;

// Starts the game at the main menu and reads commands, one a line, from standard input or from the
// file named as the argument, until the input ends or the game quits.
public static class Program
{
    public static void Main(string[] args)
    {
        TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
        bool echo = args.Length > 0 || Console.IsInputRedirected;
        Shop shop = new Shop(Environment.GetEnvironmentVariable("POTION_PREFS") ?? "potionshop.prefs");
        string line;
        while ((line = input.ReadLine()) != null)
        {
            if (echo) Console.WriteLine("> " + line);
            if (!shop.Run(line)) break;
        }
    }
}
