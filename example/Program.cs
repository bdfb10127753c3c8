using System;
using UnityEngine;

/// <summary>
/// The start: opens the Menu (or the scene named by the first argument), then carries out the
/// commands read from standard input until it ends, and saves PlayerPrefs as Unity does on quit.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        try
        {
            Host.Start(args.Length > 0 ? args[0] : "Menu");
        }
        catch (ArgumentException e)
        {
            Console.WriteLine(e.Message + " (Menu, Game or Wheel)");
            return 2;
        }
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Host.Execute(line);
        }
        PlayerPrefs.Save();
        return 0;
    }
}
