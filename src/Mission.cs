/*
 * Holds one mission's settings: start and finish stations, the reward, and flags for the goal and
 * its conditions. max_speed and time_limit carry the values for their challenge flags. The
 * constructor sets only stations and reward, and every flag starts false.
 */
using UnityEngine;

public class Mission
{
	public string station_start;
	public string station_finish;
	public int reward;

	public bool just_reach = false;
	public bool distance_before_station = false;
	

	public bool max_speed_challenge = false;
	public float max_speed;


	public bool time_limit_challenge = false;
	public float time_limit;
	public bool can_ignore_stations = false;
	public bool freeride = false;
	public bool is_freight_train = false;
	public bool night = false;
	public bool rain = false;
	public bool without_stops = false;

	public Mission(string start, string end, int reward)
	{
		station_start = start;
		station_finish = end;
		this.reward = reward;
	}
}
