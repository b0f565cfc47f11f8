/*
 * Builds a Game, prints its status and then reads one command per line from standard input: click,
 * press, hold or wait, with seconds parsed in the invariant culture. After each command it prints
 * either an error or usage line, or the new status. The loop ends at end of input or once
 * Application.quitting is set.
 */
using System;
using UnityEngine;

// Starts the game and plays it from typed commands, one a line; prints what the screen shows
// after each.
Game game = new Game();
Console.WriteLine(game.Status());
string line;
// quitting is checked before reading, so after a Quit click the loop stops without waiting for
// another line.
while (!Application.quitting && (line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    string error = null;
    if (words.Length == 2 && words[0] == "click")
    {
        error = game.Click(words[1]);
    }
    else if (words.Length == 2 && words[0] == "press" && Enum.TryParse(words[1], out KeyCode key))
    {
        game.Press(key);
    }
    else if (words.Length == 3 && words[0] == "hold" && Enum.TryParse(words[1], out key) && float.TryParse(words[2], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float seconds))
    {
        game.Hold(key, seconds);
    }
    else if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds))
    {
        game.Wait(seconds);
    }
    else
    {
        error = "commands: click BUTTON, press KEY, hold KEY SECONDS, wait SECONDS; keys: " + string.Join(" ", Enum.GetNames<KeyCode>());
    }
    Console.WriteLine(error ?? game.Status());
}
