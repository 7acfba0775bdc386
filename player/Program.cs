using System;
using System.IO;

// The start: run from the repository root. `--editor` starts the level editor.
var player = new Player(Path.GetFullPath("Assets"), Path.GetFullPath("UserData"), Array.IndexOf(args, "--editor") >= 0);
string line;
while (!player.Quit && (line = Console.ReadLine()) != null)
{
    try { player.Command(line); }
    catch (Exception e) { Console.WriteLine("error: " + e.Message); }
}
