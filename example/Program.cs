// The start: plays the scene "pop" on the book named on the command line, from typed lines:
// "/name" clicks the active button of that name, an empty line lets time pass, any other line is
// heard by the recogniser. Each line is followed by a second of game time and the screen.
using System;
using UnityEngine;

var activity = PopScene.Start(args[0]);
for (string line; !Application.hasQuit && (line = Console.ReadLine()) != null;)
{
    if (line.StartsWith("/"))
        PopScene.Click(line.Substring(1));
    else if (line != "")
        activity.hear(line);
    Engine.Run(1);
    PopScene.Print();
}
