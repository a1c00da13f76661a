using GTA;
using GTA.Math;
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using MadMilkman.Ini;

public class TreasureMapGTAV : Script
{
    /// CONSTANTS
    private const string FILE_NAME = "scripts\\TreasureMapSettings.ini";
    /// <summary>
    /// Seven blips fill the list. DrawBlips stops drawing once the list holds this many.
    /// </summary>
    private const int AMOUNT_OF_BLIPS = 7;

    private List<Blip> blips; // list of Blips that will store the location of the marker and handle showing/hiding markers
    private Blip blip1, blip2, blip3, blip4, blip5, blip6, blip7; // all of the treasure map blips

    /// INPUT
    private IniFile file; // .ini file variable
    private Keys hideKey = Keys.B, showKey = Keys.N; //from the .ini file, with the defaults below
    private bool showedMessage = false, drewBlips = false, removingBlips = false, createdBriefCases = false; // bools for clarity
    /// <summary>
    /// This default of 10 is used if the settings file cannot be read.
    /// </summary>
    private float distToRemoveMarker = 10.0f; // real distance to remove the blip from where it was created.
    //base variables... Might make later with time, but for now these kinda work :D
    private bool has1 = false, has2 = false, has3 = false, has4 = false, has5 = false, has6 = false, has7 = false; // set initally to false

    /// <summary>
    /// These defaults appear in the start message if the file fails to load before the key names
    /// are read.
    /// </summary>
    private string showBlipsKey = "N"; // default value
    private string hideBlipsKey = "B"; // default value

    /*
     * Constructor
     * 
     * Initalizes all the events for this class as well as the blips List variable and reads the ini file
     * 
     * @params: NONE
     * @return: NONE
     * 
    */
    public TreasureMapGTAV()
    {
        Tick += TreasureMapGTAV_Tick; // Each loop
        KeyUp += TreasureMapGTAV_KeyUp; // every key that is released
        KeyDown += TreasureMapGTAV_KeyDown; // every key that is pressed
        // The tick runs about every 10 ms, so each check runs many times per second.
        Interval = 10; // how fast each loop/tick is executed. It's in milliseconds
        blips = new List<Blip>(); // initiallizing
        ReadIni(); // Read the TreasureMapSettigns.ini file to see what keys should show and hide the blips
    }

    /*
    * TreasureMap_KeyDown()
    * 
    * Not used; no action is taken when a key is pressed
    * 
    * @params Object sender - object that raised the event
    *         KeyEventArgs e - Object to pass to other functions/classes
    * 
    * @return: NONE
    */
    void TreasureMapGTAV_KeyDown(object sender, KeyEventArgs e)
    {

    }
    /*
    * TreasureMap_KeyUp()
    * 
    * Handles actions based on what key was pressed and let go of
    * 
    * @params Object sender - object that raised the event
    *         KeyEventArgs e - Object to pass to other functions/classes
    * 
    * @return: NONE
    */
    void TreasureMapGTAV_KeyUp(object sender, KeyEventArgs e)
    {
        // Key presses are ignored while the game is loading.
        if (Game.IsLoading) return; // prevent errors
        // The hide key works only while blips exist, and the show key only when the list is empty,
        // so the two keys toggle between the states.
        if (blips.Count > 0) // if there are any blips...
        {
            if (e.KeyCode == hideKey) // and the hide key is let go of...
            {
                removingBlips = true; // start the process of removing all blips.
            }
        }
        else  // if there are no blips...
        {
            if (e.KeyCode == showKey)// and the show key is let go of...
            {
                // Clearing this flag makes DrawBlips rebuild the markers on the next tick.
                drewBlips = false;  // start the process of drawing blips 
            }
        }
    }

    /*
    * TreasureMapGTAV_Tick() - event
    * 
    * Contains all actions for the process to create markers for the treasure map,
    * remove markers automatically after pressing the assigned key
    * 
    * @params Object sender - displays the name of the class in the object signature. Additonal information that may be useful
    *         EventArgs e - Object to pass to other functions/classes
    * 
    * @return: NONE
    */
    void TreasureMapGTAV_Tick(object sender, EventArgs e)
    {
        if (Game.IsLoading) return; // prevent error
        // The order matters: blips are drawn before removal and distance checks run, and
        // briefcases are placed after, using the positions of blips that are still listed.
        ShowStartMessage(); // message box displayed to user when file has been loaded properly.
        DrawBlips(); // creates blips on map
        HandleRemoveBlips(); // deletes all blips on map
        CheckDistance(); // checks if the player is a certain distance away from the blip to remove it from the map automatically
        CreateBriefCases(); // makes a briefcase next to the blips
    }
    /// <summary>
    /// Show to user that the file everything has loaded properly.
    /// </summary>
    void ShowStartMessage()
    {
        if (!showedMessage)
        {
            // This shows the key names as they were read from the file, not the parsed Keys
            // values.
            UI.Notify("Treasure Map Successfully Loaded! \nPress '" + hideBlipsKey + "' to hide icons. \nPress '" + showBlipsKey + "' to show icons.");
            showedMessage = true;
        }
    }
    /// <summary>
    /// Checks if there are not be anymore than 7 blips in the list and if the program has not drawn the seven blips.
    /// </summary>
    void DrawBlips()
    {
        if (blips == null) return; // return if the list object is null
        // Drawing stops once the list is full at AMOUNT_OF_BLIPS entries.
        if (blips.Count == AMOUNT_OF_BLIPS) return; // return if there are already seven blips on the map
        // drewBlips is cleared only by the show key, so a redraw happens once for each press.
        if (!drewBlips) // only run code if drawBlips == false. Only happens one time.
        {
            // Create a new blip at these locations with a vector 3 point (x, y, z)
            if (!has1) blip1 = World.CreateBlip(new Vector3(-3178.654f, 3036.323f, -33.76904f));
            if (!has2) blip2 = World.CreateBlip(new Vector3(-1147.708f, 4939.914f, 222.2686f));
            if (!has3) blip3 = World.CreateBlip(new Vector3(4241.484f, 3600.415f, -45.82281f));
            if (!has4) blip4 = World.CreateBlip(new Vector3(2646.579f, -1397.456f, -16.24223f));
            if (!has5) blip5 = World.CreateBlip(new Vector3(3174.645f, -317.5847f, -26.46636f));
            if (!has6) blip6 = World.CreateBlip(new Vector3(1828.232f, -2917.654f, -34.60665f));
            if (!has7) blip7 = World.CreateBlip(new Vector3(262.1086f, -2296.778f, -12.13389f));

            // AddBlip skips a blip already in the list. A blip whose has flag was true stays null
            // and is added as null, so each treasure keeps its own place in the list.
            AddBlip(blip1); AddBlip(blip2); AddBlip(blip3); AddBlip(blip4); AddBlip(blip5); AddBlip(blip6); AddBlip(blip7); // adds each one of the blips to List variable
            SetBlipTypes(); // Used to set the blip type, name, color and stuff -- used in game to identity markers (or blips) in the game.
            drewBlips = true; // this is cool
        }
    }

    /// <summary>
    /// Performs actions to edit each individaul blip to show a yellow briefcase icon. 
    /// </summary>
    void SetBlipTypes()
    {
        if (blips == null) return; // return if the blips Object is null
        if (blips.Count == 0) return; // return if there are zero blips in the blips variable
        foreach (Blip b in blips)
        {
            if (b != null) // don't do anything if the blip is null
            {
                b.Sprite = BlipSprite.CaptureBriefcase;
                b.Name = "Weapon/Money/Armour";
                b.Color = BlipColor.Yellow;
            }
        }
    }
    /// <summary>
    /// Add a blip to the blips List variable
    /// </summary>
    /// <param name="b"></param>
    void AddBlip(Blip b)
    {
        if (b == null || !blips.Contains(b))
        {
            blips.Add(b); 
        }
    }
    /// <summary>
    /// If removingBlips == true; remove all blips
    /// </summary>
    void HandleRemoveBlips()
    {
        if (removingBlips)
        {
            RemoveAllBlips();
        }
    }
    /// <summary>
    /// Performs the actions that will remove all blips from the blips List variable.
    /// </summary>
    void RemoveAllBlips()
    {
        if (blips == null) return; // return if the blips Object is null
        if (!removingBlips) return; // if removingBlips == true; removve all blips
        if (blips.Count == 0)
        {
            removingBlips = false; // stop process to remove all blips
        }
        else
        {
            // Walk the list from the end so that RemoveAt never shifts an entry that has not been
            // visited yet.
            for (int i = blips.Count - 1; i >= 0; --i) // remove all the blips first, working from top down to bottom up.
            {
                Blip b = blips[i]; // b = each blip in list
                blips.RemoveAt(i); // remove the blip at the current location
                // A null entry ends the loop early. The entries below it stay in the list until
                // the next tick.
                if (b == null) return;
                b.Remove(); 
            }
        }
    }
    /// <summary>
    /// Performs the actions to check the distance between the player and each blip in the blips List variable.
    /// </summary>
    void CheckDistance()
    {
        if (blips == null) return; // return if the blips Object is null
        if (blips.Count == 0) return; // return if there are zero blips in the blips variable
        Vector3 plrPosition = Game.Player.Character.Position; // create a game variable for the position of the Ped's physical body in the game world
        for (int i = 0; i < blips.Count; i++) // loop thru all the blips
        {
            Blip b = blips[i]; // b = each blip in the list
            if (b != null) // don't do anything if the blip is null
            {
                float distance = Vector3.Distance(plrPosition, b.Position); // Check the distance between the player's position and the blip's position.
                // Because IndexOf finds the first match, this equals i here. HasBeenToTreasure
                // maps positions 0 to 6 onto has1 to has7, and each treasure keeps its own
                // position, null or not.
                int index = blips.IndexOf(b); // the current index of the blips that we are at. It will equal to the clone of the Blip that is supposed to be removed
                if (distance <= distToRemoveMarker) // if the distance is less than or equal to the specified amount of meters set in the .ini file
                {
                    HasBeenToTreasure(index); // mark the treasure as found and remove the blip from the world
                    // The blip is removed from the world, but it stays in the list.
                    b.Remove();
                }
            }
        }
    }
    /// <summary>
    /// Create pickups at the blip's location.
    /// </summary>
    void CreateBriefCases()
    {
        if (blips == null) return; // return if the blips Object is null
        if (blips.Count == 0) return; // return if there are zero blips in the blips variable
        // Briefcases are spawned only once per session, so hiding and showing the markers does not
        // spawn them again.
        if (!createdBriefCases) // only run code if createdBriefCase == false
        {
            foreach (Blip b in blips) // foreach blip in the blips List...
            {
                if (b != null) // don't do anything if the blip is null
                {
                    // This spawns a money case pickup with a value of 50000 at each listed blip's
                    // position.
                    World.CreatePickup(PickupType.MoneyCase, b.Position, "prop_cash_case_01", 50000); // spawn a briefcase at the blip's position
                }
            }
            createdBriefCases = true;
        }
    }
    /// <summary>
    /// Set the pickup to !has((amount)) in the .ini file once player is a certain distance away from the blip.
    /// </summary>
    /// <param name="i"></param>
    void HasBeenToTreasure(int i)
    {
        // Only indexes 0 to 6 set a flag. The file is written on every call, even when nothing
        // changed.
        if (i == 0) has1 = true; // set the appropriate value based on which blip was removed
        if (i == 1) has2 = true;
        if (i == 2) has3 = true;
        if (i == 3) has4 = true;
        if (i == 4) has5 = true;
        if (i == 5) has6 = true;
        if (i == 6) has7 = true;
        WriteToIni(); // call this function to save the changes to the file.
    }
    /// <summary>
    /// Read the TreasureMapSettigns.ini file to see what values are assigned to the appropriate variables.
    /// </summary>
    void ReadIni()
    {
        try
        {
            file = new IniFile(); // no parameters, it will open up the .ini file in whatever folder the ini file is located in
            file.Load(FILE_NAME); // .ini file to open

            // read TreasuresCaptures --> each variable can be used with 'has#'
            IniSection sec = file.Sections["TreasuresCaptured"];
            // bool.Parse accepts only "True" or "False", in any case. Any other value throws and
            // jumps to the catch, so the fields after it keep their defaults.
            has1 = bool.Parse(sec.Keys["has1"].Value);
            has2 = bool.Parse(sec.Keys["has2"].Value);
            has3 = bool.Parse(sec.Keys["has3"].Value);
            has4 = bool.Parse(sec.Keys["has4"].Value);
            has5 = bool.Parse(sec.Keys["has5"].Value);
            has6 = bool.Parse(sec.Keys["has6"].Value);
            has7 = bool.Parse(sec.Keys["has7"].Value);

            // read Settings --> each variable can be used with the .ini file variable
            IniSection sec2 = file.Sections["Settings"];
            // The distance is read with a dot as the decimal separator, whatever the system's culture.
            distToRemoveMarker = float.Parse(sec2.Keys["distToRemoveMarker"].Value, System.Globalization.CultureInfo.InvariantCulture); // float is a type (like string, int, bool, etc) and .Parse converts a string to a float
            showBlipsKey = sec2.Keys["showBlipsKey"].Value; // nothing special needs to be done here because string already equals to a string.
            hideBlipsKey = sec2.Keys["hideBlipsKey"].Value;
            // Enum.Parse needs a Keys member name, such as "N", and it is case-sensitive by
            // default. An unknown name throws.
            showKey = (Keys)Enum.Parse(typeof(Keys), showBlipsKey); // Convert the key value in the .ini file to an Object that can be used to check when a key is pressed
            hideKey = (Keys)Enum.Parse(typeof(Keys), hideBlipsKey);

            // Saving here rewrites the file in the library's own format right after it is read.
            file.Save(FILE_NAME); // save the ini file.
        }
        catch (Exception e)
        {
            // If reading fails, every setting not yet read keeps its default, and the keys that
            // were not parsed keep their defaults, N and B.
            MessageBox.Show("TreasureMapSettigns.ini file has been edited improperly. An internal error has occured \n" + e.Message);
        }
    }

    /// <summary>
    /// Write the new values to the .ini file
    /// </summary>
    void WriteToIni()
    {
        try
        {
            // The file is reloaded before writing so that the Settings section is kept as it is on
            // disk. Only the has values are replaced.
            file = new IniFile(); // no parameters, it will open up the .ini file in whatever folder the ini file is located in
            file.Load(FILE_NAME); // .ini file to open

            // see ReadIni() above to understand more about this code.

            IniSection sec = file.Sections["TreasuresCaptured"];
            // Values are written as "True" or "False", which ReadIni parses back.
            sec.Keys["has1"].Value = has1.ToString();
            sec.Keys["has2"].Value = has2.ToString();
            sec.Keys["has3"].Value = has3.ToString();
            sec.Keys["has4"].Value = has4.ToString();
            sec.Keys["has5"].Value = has5.ToString();
            sec.Keys["has6"].Value = has6.ToString();
            sec.Keys["has7"].Value = has7.ToString();

            file.Save(FILE_NAME);
        }
        catch
        {
            MessageBox.Show("Could not write to TreasureMapSettigns.ini file. Either missing the file or it was edited improperly.");
        }
    }
}
