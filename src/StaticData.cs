/*
 * Holds the game's global progress in static fields: gold, the last unlocked level per line, the
 * current line and train, six train records and per-train upgrade tables. Init builds the upgrade
 * tables and then calls Load. Load reads PlayerPrefs, or resets to defaults through LoadDefault
 * and saves them when no gold key exists yet. Save writes the same fields back, with each train
 * serialised to a string under its own key. SetMissions fills the mission table for CurrentLine,
 * and GetMission reads from that table, so SetMissions must run before any GetMission call.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Ties a price table and a value table to one level index; level selects the entry in both arrays,
/// so it must stay below the length of each.
/// </summary>
public class Upgrade
{
    public int[] prices;
    
    public float[] values;
    public int level = 0;

    /// <summary>
    /// Returns the value at the current level; with the default engine table, level 3 gives 20 and
    /// level 0 gives 0.
    /// </summary>
    public float Value
    {
        get { return values[level]; }
    }
}

public class StaticData
{
    /// <summary>
    /// Set by Init once loading has run, so later Init calls return at once instead of reloading
    /// and overwriting in-memory progress.
    /// </summary>
    public static bool Loaded = false;
    public static int LastLevel = 1;

    /// <summary>
    /// Per-line progress; each field starts at 1 and is overwritten by Load or reset by
    /// LoadDefault.
    /// </summary>
    public static int LastUsLevel = 1;
    public static int LastUkLevel = 1;
    public static int LastJapLevel = 1;
    public static int LastRuLevel = 1;
    public static int LastIndLevel = 1;
    public static int LastGerLevel = 1;

    /// <summary>
    /// CurrentLevel, CurrentLine, SelectedTrain and the loss counters below are not written by
    /// Save, so they last only for the session.
    /// </summary>
    public static int CurrentLevel = 0;
    public static int LastLine = 1;
    /// <summary>
    /// Picks the mission set in SetMissions; only values 1 to 6 have tables.
    /// </summary>
    public static int CurrentLine = 1;
    /// <summary>
    /// Indexes both trains and Upgrades, so it must stay within the six train records.
    /// </summary>
    public static int SelectedTrain = 0;
    public static int gold;
    public static int levelsLosed = 0;
    public static int lastLosedLevel = 0;
    public static int lastLosedLine = 0;
    public static bool first_time = true;

    /// <summary>
    /// One upgrade table per train index; InitUpgrades creates ten independent tables, and only the
    /// first six have matching train records whose levels Load copies in.
    /// </summary>
    public static List<Dictionary<UpgradeType, Upgrade>> Upgrades;
    public static Dictionary<string, Achivment> achivments;
    /// <summary>
    /// Six train records, all marked bought from the start; a record's position is the index used
    /// for its Train save key and for its Upgrades table.
    /// </summary>
    public static TrainInfo[] trains = new TrainInfo[6]
    {
        new TrainInfo(1f,1f,5f,"YC-112 Ray" ) { bought = true },
        new TrainInfo(1f,1f,5f,"RR-155 Rocket" ) { bought = true },
        new TrainInfo(1f,1f,5f,"CTV-5 Citizen" ) { bought = true },
        new TrainInfo(1f,1f,5f,"Moscow" ) { bought = true },
        new TrainInfo(1f,1f,5f,"Indian" ) { bought = true },
        new TrainInfo(1f,1f,5f,"Deutch" ) { bought = true },
    };

    /// <summary>
    /// Null until SetMissions runs; each call replaces the whole array.
    /// </summary>
    static Mission[] missions;

    /// <summary>
    /// PlayerPrefs key names; Save and Load must use the same constant for each field, or a value
    /// is read back into a different field.
    /// </summary>
    const string _gold = "gold";
    const string _level = "level";
    const string _usLevel = "usLevel";
    const string _ukLevel = "gerLevel";
    const string _japLevel = "ukLevel";
    const string _ruLevel = "ruLevel";
    const string _indLevel = "indLevel";
    const string _gerLevel = "gerrLevel";
    const string _first_time = "first time";
    const string _engine = "engine";
    const string _brakes = "brakes";
    const string _capacity = "capacity";
    public const string contols = "controls";

    public static void Init()
    {
        if (Loaded)
            return;
        // Upgrades must exist before Load, because Load writes each train's stored levels into
        // these tables.
        InitUpgrades();
        Load();
        Loaded = true;
    }

    public static Mission GetMission(int ID)
    {
        // ID is 1-based, so ID 1 returns missions[0]. ID 0 or an ID above the table size throws
        // IndexOutOfRangeException, and calling before SetMissions throws NullReferenceException.
        return missions[ID - 1];
    }

    /// <summary>
    /// Builds a new dictionary with three new Upgrade objects on every read, so no two callers
    /// receive the same upgrade objects.
    /// </summary>
    static Dictionary<UpgradeType, Upgrade> default_upgrade_obj
    {
        get
        {
            Dictionary<UpgradeType, Upgrade> v = new Dictionary<UpgradeType, Upgrade>();
            // Engine and brakes share one curve: price rises by 10 per level from 30, and value
            // goes 0, 10, then up by 5 per level to 50.
            v.Add(UpgradeType.Engine,
                new Upgrade()
                {
                    prices = new int[10] { 30, 40, 50, 60, 70, 80, 90, 100, 110, 120 },
                    values = new float[10] { 0f, 10f, 15f, 20f, 25f, 30f, 35f, 40f, 45f, 50f },
                    level = 0
                });
            v.Add(UpgradeType.Brakes, new Upgrade()
            {
                prices = new int[10] { 30, 40, 50, 60, 70, 80, 90, 100, 110, 120 },
                values = new float[10] { 0f, 10f, 15f, 20f, 25f, 30f, 35f, 40f, 45f, 50f },
                level = 0
            });
            // Capacity starts at 5 and rises by 2 per level up to 15 at level 5, then by 1 per
            // level.
            v.Add(UpgradeType.Capacity, new Upgrade()
            {
                prices = new int[10] { 30, 40, 50, 60, 70, 80, 90, 100, 110, 120 },
                values = new float[11] { 5f, 7f, 9f, 11f, 13f, 15f, 16f, 17f, 18f, 19f, 20f },
                level = 0
            });
            return v;
        }
    }

    static void InitUpgrades()
    {
        Upgrades = new List<Dictionary<UpgradeType, Upgrade>>();

        // Each iteration reads the property again and gets a separate table; if one shared
        // instance were added instead, buying an upgrade for one train would raise that level for
        // every train.
        for (int i = 0; i < 10; ++i)
        {
            Upgrades.Add(default_upgrade_obj);
        }
    }

    public static void SetMissions()
    {
        switch (CurrentLine)
        {
            case 1:
                {
                    missions = new Mission[10]
                    {
                    new Mission("Pelham Bay Park", "Buhre Avenue", 60) { just_reach = true, can_ignore_stations = true },
                    new Mission("Pelham Bay Park", "Buhre Avenue", 70) { can_ignore_stations = true },
                    new Mission("Pelham Bay Park", "Buhre Avenue", 75)
                    {  time_limit_challenge = true, time_limit = 120, can_ignore_stations = true },
                    new Mission("Pelham Bay Park", "Middletown Road", 90) { can_ignore_stations = false },
                    new Mission("Middletown Road", "Westchester Yard", 90)
                    {  time_limit_challenge = true, time_limit = 120, can_ignore_stations = true },
                    new Mission("Zerega Avenue", "Castle Hill Avenue" ,100)
                    {  max_speed_challenge = true, max_speed = 70, can_ignore_stations = true  },
                    new Mission("Castle Hill Avenue", "Elder Avenue", 110) { can_ignore_stations = false },
                    new Mission("Westchester Yard", "St. Lawrence Avenue", 130) { can_ignore_stations = false },
                    new Mission("Pelham Bay Park", "Whitlock Avenue", 150) { can_ignore_stations = false },
                    new Mission("Zerega Avenue", "Longwood Avenue", 170) { can_ignore_stations = false }
                    };
                    break;
                }

            case 2:
                {
                    missions = new Mission[10]
                    {
                    new Mission("Walthamstow Central", "Northumberland Park Depot", 90) { can_ignore_stations = false },
                    new Mission("Walthamstow Central", "Blackhorse Road", 95)
                    {  max_speed_challenge = true, max_speed = 70, can_ignore_stations = true },
                    new Mission("Northumberland Park Depot", "Tottenham Hale", 100)
                    {  can_ignore_stations = true, time_limit_challenge = true, time_limit = 120 },
                    new Mission("Blackhorse Road", "Seven Sisters", 110) { can_ignore_stations = false },
                    new Mission("Northumberland Park Depot", "Highbury & Islington" ,120) { can_ignore_stations = false  },
                    new Mission("Tottenham Hale", "King's Cross St. Pancras", 140) { can_ignore_stations = false },
                    new Mission("Finsbury Park", "Highbury & Islington", 140) { max_speed_challenge = true, max_speed = 70 },
                    new Mission("Euston", "Warren Street", 160)
                    {  time_limit_challenge = true, time_limit = 60, can_ignore_stations = true },
                    new Mission("Oxford Circus", "River Thames", 180)
                    {  time_limit_challenge = true, time_limit = 60, can_ignore_stations = true },
                    new Mission("Pimlico", "River Thames", 210) { can_ignore_stations = true }
                    };
                    break;
                }

            case 3:
                {
                    missions = new Mission[10]
                    {
                    new Mission("Meguro", "Shirokane-Takanawa", 130) { can_ignore_stations = false },
                    new Mission("Meguro", "Shirokanedai", 145)
                    {  max_speed_challenge = true, max_speed = 70, can_ignore_stations = true },
                    new Mission("Shirokane-Takanawa", "Mita", 160)
                    {  can_ignore_stations = true, time_limit_challenge = true, time_limit = 60 },
                    new Mission("Shibakōen", "Ōtemachi", 170) { can_ignore_stations = false },
                    new Mission("Ōtemachi", "Hakusan" ,180) { can_ignore_stations = false  },
                    new Mission("Mita", "Jimbōchō", 200) { can_ignore_stations = false },
                    new Mission("Hibiya", "Ōtemachi", 215) { max_speed_challenge = true, max_speed = 70, can_ignore_stations = true },
                    new Mission("Sugamo", "Nishi-Sugamo", 230)
                    {  time_limit_challenge = true, time_limit = 60, can_ignore_stations = true },
                    new Mission("Sengoku", "Motohasunuma",250) { can_ignore_stations = false },
                    new Mission("Hasune", "Nishidai", 270) { can_ignore_stations = false,
                        time_limit_challenge = true, time_limit = 30 }
                    };
                    break;
                }

            case 4:
                {
                    missions = new Mission[15]
                    {
                    new Mission("Ramenki","Lomonosovsky Prospekt",150)
                    { max_speed_challenge = true, max_speed = 70, can_ignore_stations = false },
                    new Mission("Lomonosovsky Prospekt","Tretyakovskaya", 160) { can_ignore_stations = false },
                    new Mission("Lomonosovsky Prospekt","Minskaya",170)
                    { max_speed_challenge = true, max_speed = 80, can_ignore_stations = true },
                    new Mission("Park Pobedy", "Aviamotornaya",180) { can_ignore_stations = false },
                    new Mission("Delovoy Tsentr", "Perovo",190) { can_ignore_stations = false },
                    new Mission("Marksistskaya","Ploshchad Ilyicha",200)
                    {  max_speed_challenge = true, max_speed = 80, can_ignore_stations = true },
                    new Mission("Marksistskaya","Novogireyevo",210) { can_ignore_stations = false },
                    new Mission("Aviamotornaya","Novogireyevo",220)
                    {  time_limit_challenge = true, time_limit = 180, can_ignore_stations = true },
                    new Mission("Lomonosovsky Prospekt","Tretyakovskaya",230)
                    {  time_limit_challenge = true, time_limit = 240, can_ignore_stations = true},
                    new Mission("Shosse Entuziastov","Perovo",240)
                    {  max_speed_challenge = true, max_speed = 90, can_ignore_stations = true},
                    new Mission("Ramenki","Marksistskaya",250) { can_ignore_stations = false  },
                    new Mission("Minskaya", "Park Pobedy",260)
                    {  max_speed_challenge = true, max_speed = 90, can_ignore_stations = true},
                    new Mission("Lomonosovsky Prospekt","Ploshchad Ilyicha",270) { can_ignore_stations = false  },
                    new Mission("Park Pobedy","Shosse Entuziastov",280) { can_ignore_stations = false },
                    new Mission("Delovoy Tsentr","Tretyakovskaya",290)
                    {  max_speed_challenge = true, max_speed = 90, can_ignore_stations = true}
                    };
                    break;
                }

            case 5:
                {
                    missions = new Mission[15]
                    {
                    new Mission("Rithala", "Rohini West",150)
                    { max_speed_challenge = true, max_speed = 70, can_ignore_stations = false },
                    new Mission("Rohini West", "Netaji Subhash Place", 160) { can_ignore_stations = false  },
                    new Mission("Rohini West", "Rohini East",170)
                    {  max_speed_challenge = true, max_speed = 80, can_ignore_stations = true },
                    new Mission("Rohini East","Kanhiya Nagar",180) { can_ignore_stations = false },
                    new Mission("Keshav Puram","Pratap Nagar",190) { can_ignore_stations = false },
                    new Mission("Pitam Pura","Kohat Enclave",200)
                    {  max_speed_challenge = true, max_speed = 80, can_ignore_stations = true},
                    new Mission("Inderlok", "Shastri Park",210) { can_ignore_stations = false  },
                    new Mission("Shastri Nagar","Pul Bangash",220)
                    { time_limit_challenge = true, time_limit = 180, can_ignore_stations = true},
                    new Mission("Tis Hazari","Seelampur",230)
                    {  time_limit_challenge = true, time_limit = 240, can_ignore_stations = true},
                    new Mission("Seelampur","Welcome",240)
                    {  max_speed_challenge = true, max_speed = 90, can_ignore_stations = true  },
                    new Mission("Pratap Nagar","Shastri Park",250) { can_ignore_stations = false  },
                    new Mission("Shahdara","Mansarovar Park",260)
                    {  max_speed_challenge = true, max_speed = 90, can_ignore_stations = true  },
                    new Mission("Keshav Puram","Pul Bangash",270) { can_ignore_stations = false  },
                    new Mission("Rohini East","Pratap Nagar",280) { can_ignore_stations = false  },
                    new Mission("Mansarovar Park","Jhilmil",290)
                    { max_speed_challenge = true, max_speed = 90, can_ignore_stations = true}
                };
                break;
            }

            case 6:
                {
                    missions = new Mission[15]
                    {
                    new Mission("Osloer Straße", "Amrumer Straße",130) { can_ignore_stations = false  },
                    new Mission("Zoologischer Garten","Kurfürstendamm",140)
                    { max_speed_challenge = true, max_speed = 60, can_ignore_stations = true  },
                    new Mission("Kurfürstendamm","Güntzelstraße",155)
                    {  can_ignore_stations = true, time_limit_challenge = true, time_limit = 180 },
                    new Mission("Hansaplatz","Güntzelstraße",170) { can_ignore_stations = false },
                    new Mission("Bundesplatz","Friedrich-Wilhelm-Platz",180)
                    {  max_speed_challenge = true, max_speed = 60, can_ignore_stations = true  },
                    new Mission("Leopoldplatz","Turmstraße",190) { can_ignore_stations = false  },
                    new Mission("Güntzelstraße","Walther-Schreiber-Platz",205)
                    {  can_ignore_stations = true, time_limit_challenge = true, time_limit = 420  },
                    new Mission("Amrumer Straße","Zoologischer Garten",210)
                    {  can_ignore_stations = true, time_limit_challenge = true, time_limit = 480  },
                    new Mission("Birkenstraße","Turmstraße",220)
                    {  max_speed_challenge = true, max_speed = 70, can_ignore_stations = true},
                    new Mission("Westhafen","Kurfürstendamm",230) { can_ignore_stations = false  },
                    new Mission("Berliner Straße","Schloßstraße",240)
                    {  time_limit_challenge = true, time_limit = 480, can_ignore_stations = true},
                    new Mission("Amrumer Straße","Spichernstraße",250)
                    {  time_limit_challenge = true, time_limit = 420, can_ignore_stations = true},
                    new Mission("Westhafen","Spichernstraße",260) { can_ignore_stations = false },
                    new Mission("Osloer Straße","Hansaplatz",270) { can_ignore_stations = false },
                    new Mission("Friedrich-Wilhelm-Platz","Walther-Schreiber-Platz",280)
                    {  max_speed_challenge = true, max_speed = 70}
                };
                break;
            }
        }

        
    }

    /// <summary>
    /// Writes every persisted field to PlayerPrefs, including LastLine under the literal key line.
    /// first_time is stored as 1 or 0 because PlayerPrefs has no boolean setter.
    /// </summary>
    public static void Save()
    {
        PlayerPrefs.SetInt(_gold, gold);
        PlayerPrefs.SetInt(_level, LastLevel);
        PlayerPrefs.SetInt(_usLevel, LastUsLevel);
        PlayerPrefs.SetInt(_ukLevel, LastUkLevel);
        PlayerPrefs.SetInt(_japLevel, LastJapLevel);
        PlayerPrefs.SetInt(_ruLevel, LastRuLevel);
        PlayerPrefs.SetInt(_indLevel, LastIndLevel);
        PlayerPrefs.SetInt(_gerLevel, LastGerLevel);
        PlayerPrefs.SetInt("line", LastLine);
        PlayerPrefs.SetInt(_first_time, first_time ? 1 : 0);
        // Each train is stored through SaveInStr under Train plus its index, for example Train2
        // for the third record; Load reads the same keys in the same order.
        for(int i = 0; i < trains.Length; ++i)
        {
            PlayerPrefs.SetString("Train"+i, trains[i].SaveInStr());
        }
    }

    /// <summary>
    /// Sets 50 gold, line 1 and level 1 progress and every train's upgrades to level 0, then saves.
    /// Saving creates the gold key, so the next Load reads stored values instead of resetting again.
    /// </summary>
    public static void LoadDefault()
    {
        LastLevel = 1;
        LastUsLevel = 1;
        LastUkLevel = 1;
        LastJapLevel = 1;
        LastRuLevel = 1;
        LastIndLevel = 1;
        LastLine = 1;
        LastGerLevel = 1;
        gold = 50;
        first_time = true;
        // Replaces each train's level map with the map held by a newly constructed TrainInfo,
        // rather than changing entries in the existing map.
        foreach (TrainInfo train in trains)
            train.upgrade_level = new TrainInfo().upgrade_level;
        Save();
    }

    static public void Load()
    {
        // The gold key marks that data has been saved before; without it the defaults are written
        // and all the reads below are skipped.
        if (!PlayerPrefs.HasKey(_gold))
        {
            LoadDefault();
            return;
        }

        // PlayerPrefs.GetInt returns 0 for a missing key, so only the line key is given an
        // explicit default, which is 1.
        LastLevel = PlayerPrefs.GetInt(_level);
        LastUsLevel = PlayerPrefs.GetInt(_usLevel);
        LastUkLevel = PlayerPrefs.GetInt(_ukLevel);
        LastJapLevel = PlayerPrefs.GetInt(_japLevel);
        LastRuLevel = PlayerPrefs.GetInt(_ruLevel);
        LastIndLevel = PlayerPrefs.GetInt(_indLevel);
        LastGerLevel = PlayerPrefs.GetInt(_gerLevel);
        gold = PlayerPrefs.GetInt(_gold);
        LastLine = PlayerPrefs.GetInt("line", 1);
        // Any stored value other than 1 reads as false.
        first_time = (PlayerPrefs.GetInt(_first_time) == 1);

        // After restoring a train from its string, its three upgrade levels are copied into the
        // matching Upgrades table, which the price and value lookups read. UpgradeItem raises both
        // the table and the train record on a purchase, so the two stay equal after a reload.
        for (int i = 0; i < trains.Length; ++i)
        {
            trains[i].LoadFromStr(PlayerPrefs.GetString("Train" + i));
            Upgrades[i][UpgradeType.Engine].level = trains[i].upgrade_level[UpgradeType.Engine];
            Upgrades[i][UpgradeType.Brakes].level = trains[i].upgrade_level[UpgradeType.Brakes];
            Upgrades[i][UpgradeType.Capacity].level = trains[i].upgrade_level[UpgradeType.Capacity];
        }
    }
}
