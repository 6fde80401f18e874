// The host's part: loads the game scene and runs its frames. Each input line is the seconds to play,
// then the Horizontal and Vertical axis values to hold for them, as in `3 -1 0`.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

var scene = new GameScene();
string line;
while ((line = Console.ReadLine()) != null)
{
    var values = line.Split(' ', StringSplitOptions.RemoveEmptyEntries)
        .Select(v => float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : float.NaN).ToArray();
    if (values.Length != 3 || values.Any(float.IsNaN))
    {
        Console.WriteLine($"Can't read '{line}': give the seconds, then the Horizontal and Vertical values, as in 3 -1 0");
        continue;
    }
    Host.SetAxis("Horizontal", values[1]);
    Host.SetAxis("Vertical", values[2]);
    Host.Run(values[0]);
    Console.WriteLine(scene.Screen());
    if (SceneManager.GetActiveScene().name != "k-deer_scene")
    {
        Console.WriteLine($"Game over: the scene is now {SceneManager.GetActiveScene().name}.");
        return;
    }
}
Console.WriteLine("End of input.");
