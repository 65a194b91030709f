using System;
using System.IO;
using System.Linq;
using ReflexVR.Example;

/// <summary>
/// Runs the example as its user would: boots the menu in a fresh folder (the platform's files go
/// there) and feeds it command lines; returns what the game printed.
/// </summary>
public sealed class Play : IDisposable
{
    public readonly string Folder = Path.Combine(Path.GetTempPath(), "reflexvr-" + Path.GetRandomFileName());
    readonly string home = Directory.GetCurrentDirectory();

    public Play(params string[] platformFiles)
    {
        Directory.CreateDirectory(Path.Combine(Folder, "Data"));
        Directory.SetCurrentDirectory(Folder);
        foreach (string f in platformFiles)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(f)));
            File.WriteAllText(f, "");
        }
        // A new game process: the platform link reads Input.json again.
        typeof(CommunicationManagerHandler).GetProperty("CommunicationManagerInstance").SetValue(null, null);
        Commands.Boot();
    }

    public string Run(params string[] lines)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            foreach (string line in lines.SelectMany(l => l.Split('\n'))) if (!Commands.Run(line)) break;
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    /// <summary>What `print` shows for an object, or one of its fields.</summary>
    public string Show(string what)
    {
        string line = Run("print " + what).TrimEnd('\r', '\n').Split('\n').Last();
        return line.Substring(line.IndexOf(": ") + 2).Trim();
    }

    public void Dispose()
    {
        Directory.SetCurrentDirectory(home);
        Directory.Delete(Folder, true);
    }
}
