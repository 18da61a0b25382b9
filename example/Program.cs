/*
 * Drives the store screen from the console: build it, settle a block of frames, print it, then
 * repeat after each accepted command.
 */
using System;
using UnityEngine;

StoreScreen.Build();
Engine.RunFrames(StoreScreen.FramesPerStep);
Console.WriteLine(StoreScreen.Show());
for (string line; (line = Console.ReadLine()?.Trim()) != null && line != "quit";) {
    string[] words = line.Split(' ', 2);
    // Both verbs go through Press, so "tab X" and "click X" do the same thing; an unknown or
    // inactive name prints the usage line.
    if (words.Length < 2 || words[0] != "click" && words[0] != "tab" || !StoreScreen.Press(words[1])) {
        Console.WriteLine("commands: tab NAME, click NAME, quit");
        continue;
    }
    Engine.RunFrames(StoreScreen.FramesPerStep);
    Console.WriteLine("> " + line + "\n" + StoreScreen.Show());
}
