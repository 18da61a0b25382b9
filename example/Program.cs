using System;
using UnityEngine;

StoreScreen.Build();
Engine.RunFrames(StoreScreen.FramesPerStep);
Console.WriteLine(StoreScreen.Show());
string line;
while ((line = Console.ReadLine()) != null && line.Trim() != "quit") {
    string[] words = line.Trim().Split(' ', 2);
    string name = words.Length == 2 ? words[1] : "";
    if (!(words[0] == "click" ? StoreScreen.Click(name) : words[0] == "tab" && StoreScreen.Tab(name))) {
        Console.WriteLine("commands: tab NAME, click NAME, quit");
        continue;
    }
    Console.WriteLine("> " + line);
    string dialogs = StoreScreen.Show(false);
    Engine.RunFrames(StoreScreen.FramesPerStep);
    if (dialogs != StoreScreen.Show(false)) {
        Console.WriteLine("(right after the " + words[0] + ")\n" + dialogs + "\n(after the frames)");
    }
    Console.WriteLine(StoreScreen.Show());
}
