/*
 * Merges the process's command-line arguments with ones added at runtime and answers whether an
 * argument is present. Args is rebuilt on every read, and Union also drops duplicate entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public static class CommandLineArgs
{
    public static List<string> Args
    {
        get
        {
            return Environment.GetCommandLineArgs().ToList().Union(_additionnalArgs).ToList();
        }
        set
        {

        }
    }

    public static bool Contains(string arg)
    {
        // Case-insensitive, and removes every dash on both sides, including any inside the argument.
        return Args.Any(x => x.ToLower().Replace("-", "") == arg.ToLower().Replace("-", ""));
    }

    static private List<string> _additionnalArgs = new List<string>();
    public static void Add(string arg)
    {
        _additionnalArgs.Add(arg);
    }

}
