// Drives the real TreasureMapGTAV as the script host does, on the stand-in world. The tests share the
// working directory and the world, so they run one at a time.
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GTA;
using GTA.Math;
using Xunit;

public class TreasureMapTests
{
    /// <summary>
    /// Blips are matched with Vector3.Equals, which on this struct compares all three floats
    /// exactly, so these values must be the very floats the script places its blips at.
    /// </summary>
    static readonly Vector3 Treasure1 = new Vector3(-3178.654f, 3036.323f, -33.76904f);
    static readonly Vector3 Treasure3 = new Vector3(4241.484f, 3600.415f, -45.82281f);
    /// <summary>
    /// Read once from the test output folder, before any test changes the current directory; every
    /// Start copies this text into a fresh game folder.
    /// </summary>
    static readonly string Shipped = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "scripts", "TreasureMapSettings.ini"));

    /// <summary>
    /// Read relative to the current directory, which is the folder Start made, so it shows what the
    /// script has written back.
    /// </summary>
    static string SettingsFile { get { return File.ReadAllText(Path.Combine("scripts", "TreasureMapSettings.ini")); } }

    /// <summary>A game folder holding the shipped settings file with each (old, new) pair of edits made.</summary>
    static TreasureMapGTAV Start(params string[] edits)
    {
        string text = Shipped;
        // Edits come in (old, new) pairs and string.Replace changes every match; an odd count
        // throws at edits[i + 1].
        for (int i = 0; i < edits.Length; i += 2) text = text.Replace(edits[i], edits[i + 1]);
        // The current directory is process-wide, so each test gets its own new temp folder and no
        // test sees another's written settings.
        Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
        Directory.CreateDirectory("scripts");
        File.WriteAllText(Path.Combine("scripts", "TreasureMapSettings.ini"), text);
        // Game is static, so a player moved by an earlier test is put back at the origin here.
        Game.Player.Character.Position = new Vector3();
        return NewSession();
    }

    /// <summary>
    /// Clears the static world lists but keeps the settings file and the player's position, as a
    /// game restart in the same folder would.
    /// </summary>
    static TreasureMapGTAV NewSession()
    {
        World.Blips.Clear();
        World.Pickups.Clear();
        return new TreasureMapGTAV();
    }

    static void Ticks(Script script, int count)
    {
        for (int i = 0; i < count; i++) script.RaiseTick();
    }

    [Fact]
    public void StartNamesTheKeysFromTheSettingsOnceAndUsesThem()
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            // Swapping N for J and B for H means that only H can hide the blips, and that the
            // messages must name the keys read from the file.
            TreasureMapGTAV script = Start("showBlipsKey = N", "showBlipsKey = J", "hideBlipsKey = B", "hideBlipsKey = H");
            Ticks(script, 2);
            script.PressKey(Keys.H);
            script.RaiseTick();
        }
        finally
        {
            Console.SetOut(console);
        }
        // Splitting on '\n' lets Assert.Single check that the load message appears once across all
        // three ticks.
        Assert.Single(output.ToString().Split('\n'), line => line.Contains("Treasure Map Successfully Loaded!"));
        Assert.Contains("Press 'H' to hide icons.", output.ToString());
        Assert.Contains("Press 'J' to show icons.", output.ToString());
        Assert.Empty(World.Blips);
    }

    [Fact]
    public void FirstTickDrawsSevenYellowBriefcaseBlips()
    {
        Start().RaiseTick();
        Assert.Equal(7, World.Blips.Count);
        // Joining name, sprite and colour into one string checks all three in a single assert per
        // blip.
        Assert.All(World.Blips, b => Assert.Equal("Weapon/Money/Armour|CaptureBriefcase|Yellow", b.Name + "|" + b.Sprite + "|" + b.Color));
        Assert.Contains(World.Blips, b => b.Position.Equals(Treasure1));
    }

    [Fact]
    public void MoneyCasesSpawnAtTheBlipsOnceASession()
    {
        TreasureMapGTAV script = Start();
        script.RaiseTick();
        // Assert.Equal on sequences compares in order, so pickup i must lie at blip i.
        Assert.Equal(World.Blips.Select(b => b.Position), World.Pickups.Select(p => p.Position));
        Assert.All(World.Pickups, p => Assert.Equal("MoneyCase 50000", p.Type + " " + p.Value));
        // Hiding and showing again still leaves 7 pickups, so the show key draws blips without
        // spawning more cases.
        script.PressKey(Keys.B);
        Ticks(script, 2);
        script.PressKey(Keys.N);
        script.RaiseTick();
        Assert.Equal(7, World.Pickups.Count);
    }

    [Fact]
    public void HideKeyRemovesAllBlips()
    {
        TreasureMapGTAV script = Start();
        script.RaiseTick();
        script.PressKey(Keys.B);
        script.RaiseTick();
        Assert.Empty(World.Blips);
    }

    [Fact]
    public void ShowKeyDrawsTheUncapturedTreasuresAgain()
    {
        TreasureMapGTAV script = Start("has3 = False", "has3 = True");
        script.RaiseTick();
        script.PressKey(Keys.B);
        Ticks(script, 4);
        Assert.Empty(World.Blips);
        script.PressKey(Keys.N);
        script.RaiseTick();
        // 6 is the 7 treasures minus treasure 3, which the edited settings mark as already found.
        Assert.Equal(6, World.Blips.Count);
        Assert.DoesNotContain(World.Blips, b => b.Position.Equals(Treasure3));
    }

    [Fact]
    public void KeysActOnlyWhenTheirStateAllowsAndNotWhileLoading()
    {
        TreasureMapGTAV script = Start();
        script.RaiseTick();
        // N while the blips are already shown must not draw a second set, so the count stays 7.
        script.PressKey(Keys.N);
        script.RaiseTick();
        Assert.Equal(7, World.Blips.Count);
        // IsLoading is true only while B is pressed, so the test also proves that the ignored key
        // is not acted on at a later tick.
        Game.IsLoading = true;
        script.PressKey(Keys.B);
        Game.IsLoading = false;
        script.RaiseTick();
        Assert.Equal(7, World.Blips.Count);
    }

    [Fact]
    public void ReachingATreasureRecordsItAndLaterSessionsLeaveItOut()
    {
        TreasureMapGTAV script = Start();
        script.RaiseTick();
        Game.Player.Character.Position = Treasure1;
        script.RaiseTick();
        Assert.DoesNotContain(World.Blips, b => b.Position.Equals(Treasure1));
        Assert.Contains("has1 = True", SettingsFile);
        // Trimmed, the written file must still end with the shipped [Settings] section unchanged.
        Assert.EndsWith(Shipped.Substring(Shipped.IndexOf("[Settings]")).Trim(), SettingsFile.Trim());

        // A new session reads the same file, so the recorded capture carries over into it.
        NewSession().RaiseTick();
        Assert.Equal(6, World.Blips.Count);
        Assert.DoesNotContain(World.Pickups, p => p.Position.Equals(Treasure1));
    }

    [Fact]
    public void CaptureAfterTwoEarlierCapturesRecordsTheTreasuresOwnFlag()
    {
        // With has1 and has2 already True, reaching treasure 3 must set has3 and not some other
        // flag.
        TreasureMapGTAV script = Start("has1 = False", "has1 = True", "has2 = False", "has2 = True");
        script.RaiseTick();
        Game.Player.Character.Position = Treasure3;
        script.RaiseTick();
        Assert.Contains("has3 = True", SettingsFile);
    }

    [Fact]
    public void CaptureDistanceComesFromTheSettings()
    {
        // With the limit at 5, a player 6 units along X from treasure 1 leaves its blip, and one 4
        // units away captures it.
        TreasureMapGTAV script = Start("distToRemoveMarker = 10", "distToRemoveMarker = 5");
        script.RaiseTick();
        Game.Player.Character.Position = new Vector3(Treasure1.X + 6, Treasure1.Y, Treasure1.Z);
        script.RaiseTick();
        Assert.Equal(7, World.Blips.Count);
        Game.Player.Character.Position = new Vector3(Treasure1.X + 4, Treasure1.Y, Treasure1.Z);
        script.RaiseTick();
        Assert.Equal(6, World.Blips.Count);
    }
}
