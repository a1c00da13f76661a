// Example host: does the script host's part for TreasureMapGTAV on the stand-in of the game. It ticks the
// script every Interval ms and applies one typed line between ticks: a key name (N, B, ...), 'goto X Y Z'
// to move the player, or 'map' to print the blips on the map and the pickups.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using GTA;
using GTA.Math;

static class Program
{
    static void Main()
    {
        Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory; // the game's folder, holding scripts\
        TreasureMapGTAV script = new TreasureMapGTAV();
        BlockingCollection<string> lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lines.Add(line);
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        while (!lines.IsCompleted)
        {
            script.RaiseTick();
            string line;
            if (lines.TryTake(out line)) Apply(script, line.Trim());
            Thread.Sleep(script.Interval);
        }
    }

    static void Apply(Script script, string line)
    {
        string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        float x, y, z;
        Keys key;
        if (line == "map")
        {
            foreach (Blip b in World.Blips) Console.WriteLine("blip " + b.Position + " " + b.Sprite + " " + b.Color + " " + b.Name);
            foreach (Pickup p in World.Pickups) Console.WriteLine("pickup " + p.Type + " " + p.Position + " " + p.Value);
        }
        else if (words.Length == 4 && words[0] == "goto" && Parse(words[1], out x) && Parse(words[2], out y) && Parse(words[3], out z))
            Game.Player.Character.Position = new Vector3(x, y, z);
        else if (Enum.TryParse(line, out key) && Enum.IsDefined(typeof(Keys), key))
            script.PressKey(key);
        else
            Console.WriteLine("Not understood: " + line);
    }

    static bool Parse(string word, out float value)
    {
        return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
    }
}
