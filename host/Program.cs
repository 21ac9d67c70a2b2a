using System;
using System.IO;
using UnityEngine;

// Loads the scene and reads typed lines (see Commands) until the end of input; after each line it
// prints what the screen shows and what the game logged.
Application.persistentDataPath = Directory.GetCurrentDirectory();
GameScene.Build();
SceneLoop.Advance(0.1f);
Console.Write(Commands.Screen());
string line;
while ((line = Console.ReadLine()) != null)
{
    if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#"))
    {
        continue;
    }
    Console.WriteLine("> " + line.Trim());
    var result = Commands.Run(line);
    if (result.Length > 0)
    {
        Console.WriteLine(result);
    }
    Console.Write(Commands.Screen());
}
GameScene.Unload();
