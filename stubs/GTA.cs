// Stand-in for GTA V and its ScriptHookVDotNet script host (v2 API), which are not rebuilt here:
// only the members that TreasureMapGTAV calls, plus what a host needs to drive a script (raise its
// ticks and keys) and to show the world (the map's blips, the pickups, the player's position).
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GTA.Math;

namespace GTA.Math
{
    public struct Vector3
    {
        public float X, Y, Z;

        public Vector3(float x, float y, float z)
        {
            X = x; Y = y; Z = z;
        }

        public static float Distance(Vector3 a, Vector3 b)
        {
            float dx = a.X - b.X, dy = a.Y - b.Y, dz = a.Z - b.Z;
            return (float)System.Math.Sqrt(dx * dx + dy * dy + dz * dz);
        }

        public override string ToString()
        {
            return "(" + X + ", " + Y + ", " + Z + ")";
        }
    }
}

namespace GTA
{
    public enum BlipSprite { CaptureBriefcase = 1 }
    public enum BlipColor { Yellow = 1 }
    public enum PickupType { MoneyCase = 1 }

    public abstract class Script
    {
        public event EventHandler Tick;
        public event KeyEventHandler KeyUp, KeyDown;
        public int Interval { get; set; }

        /// <summary>Host side: one pass of the script's loop.</summary>
        public void RaiseTick()
        {
            Tick?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Host side: a key of the game window pressed and released.</summary>
        public void PressKey(Keys key)
        {
            KeyDown?.Invoke(this, new KeyEventArgs(key));
            KeyUp?.Invoke(this, new KeyEventArgs(key));
        }
    }

    public static class Game
    {
        public static bool IsLoading { get; set; }
        public static Player Player { get; } = new Player();
    }

    public class Player
    {
        public Ped Character { get; } = new Ped();
    }

    public class Ped
    {
        public Vector3 Position { get; set; }
    }

    public class Blip
    {
        public BlipSprite Sprite { get; set; }
        public string Name { get; set; }
        public BlipColor Color { get; set; }
        public Vector3 Position { get; set; }

        public void Remove()
        {
            World.Blips.Remove(this);
        }
    }

    public class Pickup
    {
        public PickupType Type { get; set; }
        public Vector3 Position { get; set; }
        public string Model { get; set; }
        public int Value { get; set; }
    }

    public static class World
    {
        public static readonly List<Blip> Blips = new List<Blip>(); // the blips on the map
        public static readonly List<Pickup> Pickups = new List<Pickup>();

        public static Blip CreateBlip(Vector3 position)
        {
            Blip blip = new Blip { Position = position };
            Blips.Add(blip);
            return blip;
        }

        public static Pickup CreatePickup(PickupType type, Vector3 position, string model, int value)
        {
            Pickup pickup = new Pickup { Type = type, Position = position, Model = model, Value = value };
            Pickups.Add(pickup);
            return pickup;
        }
    }

    public static class UI
    {
        public static void Notify(string message)
        {
            Console.WriteLine(message);
        }
    }
}
