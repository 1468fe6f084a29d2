/*
 * Holds per-train data: base stats and upgrade levels keyed by engine, brakes and capacity, plus
 * price, bought flag and name. Only the upgrade levels and the bought flag are saved, as one
 * comma-separated string.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SelectTrainMenu : MonoBehaviour 
{
}

public class TrainInfo
{
	public Dictionary<UpgradeType, float> base_val;
	public Dictionary<UpgradeType, int> upgrade_level;
	public int price = 0;
	public bool bought = false;
	public string trainName = String.Empty;

	/// <summary>
	/// Creates zero stats and an empty name.
	/// </summary>
	public TrainInfo():this(0, 0, 0, String.Empty)
	{
	}

	public TrainInfo(float speed, float brakes, float capa, string name)
	{
		base_val = new Dictionary<UpgradeType, float> ();
		base_val.Add (UpgradeType.Engine, speed);
		base_val.Add (UpgradeType.Brakes, brakes);
		base_val.Add (UpgradeType.Capacity, capa);
		upgrade_level = new Dictionary<UpgradeType, int> ();
		upgrade_level.Add (UpgradeType.Engine, 0);
		upgrade_level.Add (UpgradeType.Brakes, 0);
		upgrade_level.Add (UpgradeType.Capacity, 0);
		trainName = name;
	}

	public string SaveInStr()
	{
		// For example, levels 2, 0 and 1 on a bought train give 2,0,1,True. Base values, price and
		// name are not part of the string.
		return String.Format ("{0},{1},{2},{3}", upgrade_level [UpgradeType.Engine], upgrade_level [UpgradeType.Brakes],
			upgrade_level [UpgradeType.Capacity], bought);
	}

	public void LoadFromStr(string str)
	{
		// Expects the four fields in SaveInStr's order; bool.Parse accepts the True or False that
		// SaveInStr writes.
		string[] data = str.Split(',');
		upgrade_level [UpgradeType.Engine] = int.Parse (data [0]);
		upgrade_level [UpgradeType.Brakes] = int.Parse (data [1]);
		upgrade_level [UpgradeType.Capacity] = int.Parse (data [2]);
		bought = bool.Parse (data [3]);
	}
}
