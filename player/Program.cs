// The start: `dotnet run --project player [-- --editor] [--data DIR]`, then commands on standard input,
// one a line (README.md). --editor takes the editor's mouse input instead of touches; --data sets
// Application.persistentDataPath, where PlayerPrefs are kept.
using System;
using System.IO;

public static class Program
{
    public static void Main(string[] args)
    {
        var data = Array.IndexOf(args, "--data");
        var game = new Game(data >= 0 && data + 1 < args.Length ? args[data + 1]
                                : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "blocks-game"),
                            Array.IndexOf(args, "--editor") >= 0);
        string line;
        while ((line = Console.ReadLine()) != null)
            if (!game.Do(line)) return;
        game.Do("quit");
    }
}
