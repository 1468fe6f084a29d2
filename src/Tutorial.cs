/*
 * Shows mission briefings before play. Init fills a table of text lists for the current line,
 * ShowText picks one list and shows its first page, and each Click moves to the next page until
 * the list runs out; then the panel closes and MainController resumes. A list's index is the
 * mission number. Slot 0 holds a controls walkthrough used on a player's first run, followed by
 * the briefing in slot 1. Free rides, which have CurrentLevel 0, go straight to Resume. Init must
 * run before ShowText or Click, since it allocates the table they read.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Security.Cryptography;

public class Tutorial : MonoBehaviour 
{
	public Text label;
	/// <summary>
	/// Indexed by mission number, each list holds the pages clicked through one at a time; slots a
	/// line doesn't fill stay null.
	/// </summary>
	private List<string>[] parts;
	/// <summary>
	/// The slot of parts being shown.
	/// </summary>
	int lvl;
	/// <summary>
	/// The page within that slot.
	/// </summary>
	int part;
	/// <summary>
	/// A copy of StaticData.first_time taken in ShowText, cleared once the walkthrough leads into
	/// slot 1.
	/// </summary>
	bool first_time;
	public Text missionLabel;
	bool can_click = true;

	/// <summary>
	/// Rebuilds the whole table from CurrentLine on each call, so the line must be set first.
	/// </summary>
	public void Init()
	{
		// Sixteen slots cover the walkthrough plus up to fifteen missions.
		parts = new List<string>[16];
		switch (StaticData.CurrentLine) {
		case 1:
			// Every line repeats this same eight-page walkthrough in slot 0, so a change to it has
			// to be made in all six cases.
			parts [0] = new List<string> ();
			parts [0].Add ("Hello, trainee! I am here to show you how to drive a train.");
			parts [0].Add ("Look here. It is a headlight button. And it is a whistle button.");
			parts [0].Add ("Turn up the speed lever to start moving.");
			parts [0].Add ("To stop the train - just turn down the speed lever.");
			parts [0].Add ("And then turn up the brake lever");
			parts [0].Add ("Be accurate! Do it very slow. Your train is full of people!");
			parts [0].Add ("This button opens and closes the doors.");
			parts [0].Add ("Now, turn up the left lever and start moving. Good luck!");
			// From here on, each slot holds a single page, so one click ends it.
			parts [1] = new List<string> ();
			parts [1].Add ("First day at work, rookie? Show me what you can then. Let’s drive to Buhre Avenue.");
			parts [2] = new List<string> ();
			parts [2].Add ("Not bad. For a rookie. All right, now let’s test our brakes. Speed up and stop at marked part of Buhre Avenue.");
			parts [3] = new List<string> ();
			parts [3].Add ("You’re doing fine, rookie! Now – speed test. Go back to Buhre Avenue in 2 minutes.");
			parts [4] = new List<string> ();
			parts [4].Add ("Well, let’s try out everything you’ve learned so far, rookie. Do a route to Middletown Road with all stops.");
			parts [5] = new List<string> ();
			parts [5].Add ("Great! Now sprint to Westchester Yard in 2 minutes.");
			parts [6] = new List<string> ();
			parts [6].Add ("Now speed up to 70 kmph and stop at designated part of  Castle Hill Avenue.");
			parts [7] = new List<string> ();
			parts [7].Add ("Well done, rookie, well done! Let’s see how you’ll do on your own. Do a full route to Elder Avenue.");
			parts [8] = new List<string> ();
			parts [8].Add ("Nice, rookie. Now go from Westchester Yard to  St. Lawrence Avenue with all stops. And I’ll have a tea brake.");
			parts [9] = new List<string> ();
			parts [9].Add ("You seem to do fine so far. Now Pelham Bay Park - Whitlock Avenue, all stops. Off you go.");
			parts [10] = new List<string> ();
			parts [10].Add ("One more route, Zerega Avenue to Longwood Avenue, and your first shift is done, rookie!");
			break;
		case 2:
			parts [0] = new List<string> ();
			parts [0].Add ("Hello, trainee! I am here to show you how to drive a train.");
			parts [0].Add ("Look here. It is a headlight button. And it is a whistle button.");
			parts [0].Add ("Turn up the speed lever to start moving.");
			parts [0].Add ("To stop the train - just turn down the speed lever.");
			parts [0].Add ("And then turn up the brake lever");
			parts [0].Add ("Be accurate! Do it very slow. Your train is full of people!");
			parts [0].Add ("This button opens and closes the doors.");
			parts [0].Add ("Now, turn up the left lever and start moving. Good luck!");
			parts [1] = new List<string> ();
			parts [1].Add ("New land, new underground! Can handle this whole new level, rookie? Drive to Northumberland Park Depot with all stops.");
			parts [2] = new List<string> ();
			parts [2].Add ("Let’s see how you handle British brakes. Speed up yo 70 kmph and stop at marked part of  Blackhorse Road.");
			parts [3] = new List<string> ();
			parts [3].Add ("Good. Now let’s find out how fast the English trains are. Reach Tottenham Hale in 2 minutes, rookie.");
			parts [4] = new List<string> ();
			parts [4].Add ("That was fast. Let’s get down to schedule, shall we? Do Blackhorse Road – Seven Sisters route with all stops.");
			parts [5] = new List<string> ();
			parts [5].Add ("From Northumberland Park Depot to Highbury & Islington, all stops. You the drill.");
			parts [6] = new List<string> ();
			parts [6].Add ("From Tottenham Hale to St. Pancras, all stops. You’re profecient enough to complete it.");
			parts [7] = new List<string> ();
			parts [7].Add ("Let’s give this bird anther brake test, just in case. Highbury & Islington will do, speed up to 70 kmph and stop at marked area.");
			parts [8] = new List<string> ();
			parts [8].Add ("Rookie Express has 1 minute to reach Warren Street from Euston! Keep up!");
			parts [9] = new List<string> ();
			parts [9].Add ("One last route for today - Oxford Circus to River Thames with all stops.");
			parts [10] = new List<string> ();
			parts [10].Add ("No overtime payments for rookies! Get to River Thames station before your shift is over.");
			break;
		case 3:
			parts [0] = new List<string> ();
			parts [0].Add ("Hello, trainee! I am here to show you how to drive a train.");
			parts [0].Add ("Look here. It is a headlight button. And it is a whistle button.");
			parts [0].Add ("Turn up the speed lever to start moving.");
			parts [0].Add ("To stop the train - just turn down the speed lever.");
			parts [0].Add ("And then turn up the brake lever");
			parts [0].Add ("Be accurate! Do it very slow. Your train is full of people!");
			parts [0].Add ("This button opens and closes the doors.");
			parts [0].Add ("Now, turn up the left lever and start moving. Good luck!");

			parts [1] = new List<string> ();
			parts [1].Add ("All right, rookie, time for a real challenge. Let’s see how you can handle in… Japan! For starters, do a route to Shirokane-Takanawa station with all stops.");
			parts [2] = new List<string> ();
			parts [2].Add ("That went well. Now, to one more brake test. Let’s do it at Shirokanedai. As usual, 70 kmph, at marked area.");
			parts [3] = new List<string> ();
			parts [3].Add ("Let’s check the speed of Asian machines. From Shirokane-Takanawa to Mita in 1 minute. Ready, set, go!");
			parts [4] = new List<string> ();
			parts [4].Add ("Good. Now do three routine routes, while I’m taking a nap. First -  from Shibakōen to Ōtemachi...");
			parts [5] = new List<string> ();
			parts [5].Add ("... then from Ōtemachi to Hakusan...");
			parts [6] = new List<string> ();
			parts [6].Add ("... and last one from Mita to Jimbōchō.");
			parts [7] = new List<string> ();
			parts [7].Add ("Fancy one another brake test? I totally do. Speed up to 70 kmph and stop at marked area of Ōtemachi station.");
			parts [8] = new List<string> ();
			parts [8].Add ("Oh, we’re out of schedule a bit. Let,s catch up with it, you’ve got 1 minute to get to Nishi-Sugamo, rookie.");
			parts [9] = new List<string> ();
			parts [9].Add ("That’s better. Now we can finish one last route in time. Go from Sengoku to Motohasunuma with all stops.");
			parts [10] = new List<string> ();
			parts [10].Add ("Still no overtime payments for rookies! Get to Nishidai station before your shift is over.");
			break;
		// This line and the two after it brief fifteen missions each, in slots 1 to 15.
		case 4:
			parts [0] = new List<string> ();
			parts [0].Add ("Hello, trainee! I am here to show you how to drive a train.");
			parts [0].Add ("Look here. It is a headlight button. And it is a whistle button.");
			parts [0].Add ("Turn up the speed lever to start moving.");
			parts [0].Add ("To stop the train - just turn down the speed lever.");
			parts [0].Add ("And then turn up the brake lever");
			parts [0].Add ("Be accurate! Do it very slow. Your train is full of people!");
			parts [0].Add ("This button opens and closes the doors.");
			parts [0].Add ("Now, turn up the left lever and start moving. Good luck!");

			parts [1] = new List<string> ();
			parts [1].Add ("Welcome to a whole new line of our subway!\u00A0You\u00A0have the honor to do some first runs on it. First, speed up to 70\u00A0kmph\u00A0and get to\u00A0Ramenki\u00A0station, don't miss the spot.");
			parts [2] = new List<string> ();
			parts [2].Add ("Let's measure the passengers flow. Just a regular run to Tratyakovskaya Station with all stops, we'll handle the math.");
			parts [3] = new List<string> ();
			parts [3].Add ("Looks like we have an error in\u00A0schedule. Control says to speed up to 80\u00A0kmph\u00A0and go right to\u00A0Minskaya, don't miss the stop!");
			parts [4] = new List<string> ();
			parts [4].Add ("Good, now we proceed as planned. Go to\u00A0Aviamotornaya\u00A0station with all stops.");
			parts [5] = new List<string> ();
			parts [5].Add ("So far so good. Let's go to Perovo the same way, with all stops.");
			parts [6] = new List<string> ();
			parts [6].Add ("Something is off with the\u00A0schedule\u00A0again. Boost to 80\u00A0kmph\u00A0to make it in time to\u00A0Ploshchad\u00A0Ilyicha, don't miss the spot!");
			parts [7] = new List<string> ();
			parts [7].Add ("We are back on the clock! Go to\u00A0Novogireyevo\u00A0with all stops as usual.");
			parts [8] = new List<string> ();
			parts [8].Add ("Rush hour is\u00A0coming! You have 3 minutes to get\u00A0Novogireyevo, make haste.");
			parts [9] = new List<string> ();
			parts [9].Add ("Keep it up, we are almost on schedule! Get to\u00A0Tretyakovskaya\u00A0in 4 minutes.");
			parts [10] = new List<string> ();
			parts [10].Add ("Controls say to rush to Perovo on… 90\u00A0kmph! That's fast, can stop exactly at correct spot?");
			parts [11] = new List<string> ();
			parts [11].Add ("That was spectacular! Now go to\u00A0Marksistskaya\u00A0as planned, with all stops.");
			parts [12] = new List<string> ();
			parts [12].Add ("One last push till the end of rush hour! Go on 90\u00A0kmph\u00A0to Park\u00A0Pobedy, don't miss the spot!");
			parts [13] = new List<string> ();
			parts [13].Add ("Good, we have adjusted the\u00A0schedule, now we can go in regular mode. Go to\u00A0Ploshchad\u00A0Ilyicha\u00A0with all stops.");
			parts [14] = new List<string> ();
			parts [14].Add ("Nothing to worry about for now, go to\u00A0Shosse\u00A0Entuziastov\u00A0with all stops.");
			parts [15] = new List<string> ();
			parts [15].Add ("Today would have been ruined without you! Make last rush to\u00A0Tretyakovskaya\u00A0on speed and the day is done.");
			break;
		case 5:
			parts [0] = new List<string> ();
			parts [0].Add ("Hello, trainee! I am here to show you how to drive a train.");
			parts [0].Add ("Look here. It is a headlight button. And it is a whistle button.");
			parts [0].Add ("Turn up the speed lever to start moving.");
			parts [0].Add ("To stop the train - just turn down the speed lever.");
			parts [0].Add ("And then turn up the brake lever");
			parts [0].Add ("Be accurate! Do it very slow. Your train is full of people!");
			parts [0].Add ("This button opens and closes the doors.");
			parts [0].Add ("Now, turn up the left lever and start moving. Good luck!");

			parts [1] = new List<string> ();
			parts [1].Add ("Welcome to the Red Line of New Delhi! Last two lines were a walk in park, this one is going to be tough! Can you handle it?\u00A0First\u00A0gather\u00A0maximum\u00A0speed and stop at\u00A0Rithala.");
			parts [2] = new List<string> ();
			parts [2].Add ("Passengers are many and demanding here! Can you drive to Netaji Subhash Place with all stops and no complaints?");
			parts [3] = new List<string> ();
			parts [3].Add ("We need more speed! Go on 80\u00A0kmph\u00A0to Rohini East, but don't miss the spot.");
			parts [4] = new List<string> ();
			parts [4].Add ("Good, but how long can you keep this tempo? Go to\u00A0Kanhiya\u00A0Nagar\u00A0with all stops.");
			parts [5] = new List<string> ();
			parts [5].Add ("Passengers seem pleased. Good job, now go to\u00A0Pratap\u00A0Nagar, with all stops and keep everyone happy.");
			parts [6] = new List<string> ();
			parts [6].Add ("Keep the speedometer arrow at the red line! Go to Kohal Enclave at 80\u00A0kmph\u00A0and don't miss the spot.");
			parts [7] = new List<string> ();
			parts [7].Add ("Impressive, you are no longer a green rookie from Green Line. Go to Shastri Park with all stops, I bet that's piece of a cake for you.");
			parts [8] = new List<string> ();
			parts [8].Add ("Rush hour\u00A0schedule\u00A0is in effect! Buckle up and get to Pul\u00A0Bangash\u00A0in 3 minutes.");
			parts [9] = new List<string> ();
			parts [9].Add ("Good, now go to\u00A0Seelampur, you have 4 minutes.");
			parts [10] = new List<string> ();
			parts [10].Add ("Make haste! Go to Welcome station on 90\u00A0kmph, and stop at marked area.");
			parts [11] = new List<string> ();
			parts [11].Add ("I bet you've broke a sweat, haven't you? Anyway, we are on\u00A0schedule\u00A0and can relax a bit. Go to Shastri Park with all stops.");
			parts [12] = new List<string> ();
			parts [12].Add ("Speed it up! According to schedule, now you should go to Mansarovar Park on 90\u00A0kmph\u00A0to keep up.");
			parts [13] = new List<string> ();
			parts [13].Add ("And the worst is behind! That was quite proficient of you, now we can go back to regular driving. Go to Pul\u00A0Bangash\u00A0with all stops.");
			parts [14] = new List<string> ();
			parts [14].Add ("Go from Rohini East to\u00A0Pratap\u00A0Nagar\u00A0with all stops, one last casual run.");
			parts [15] = new List<string> ();
			parts [15].Add ("Pleasure working with you! Now go to\u00A0Jhilmil\u00A0on 90\u00A0kmph\u00A0and stop this train like a boss you are.");
			break;
		case 6:
			parts [0] = new List<string> ();
			parts [0].Add ("Hello, trainee! I am here to show you how to drive a train.");
			parts [0].Add ("Look here. It is a headlight button. And it is a whistle button.");
			parts [0].Add ("Turn up the speed lever to start moving.");
			parts [0].Add ("To stop the train - just turn down the speed lever.");
			parts [0].Add ("And then turn up the brake lever");
			parts [0].Add ("Be accurate! Do it very slow. Your train is full of people!");
			parts [0].Add ("This button opens and closes the doors.");
			parts [0].Add ("Now, turn up the left lever and start moving. Good luck!");
			parts [1] = new List<string> ();
			parts [1].Add ("The line you've worked on now runs like clockwork. You've set a good example! This line is a harder challenge however. Shall we start? Go to Amrumer Straße with all stops.");
			parts [2] = new List<string> ();
			parts [2].Add ("Get to the Zoologischer Garten and make haste! Speed up and don't miss the platform.");
			parts [3] = new List<string> ();
			parts [3].Add ("Güntzelstraße, get there in 3 minutes. That's a tough morning, isn't it?");
			parts [4] = new List<string> ();
			parts [4].Add ("Not a second late! Relax for now, go to Güntzelstraße with all stops.");
			parts [5] = new List<string> ();
			parts [5].Add ("This train needs a brake test. Bundesplatz would be a good place. Get to 60 kmph and stop at marked area.");
			parts [6] = new List<string> ();
			parts [6].Add ("Most peaceful part of the day. Drive to Turmstraße with all stops.");
			parts [7] = new List<string> ();
			parts [7].Add ("And the rush hour begins! Change of schedule is in effect. Drive Walther-Schreiber-Platz in 7 minutes.");
			parts [8] = new List<string> ();
			parts [8].Add ("We are on the clock, keep it this way! Go Zoologischer Garten in 8 minutes.");
			parts [9] = new List<string> ();
			parts [9].Add ("Almost there. Speed up to 70 kmph and you should reach Birkenstraße in time, just don't miss the platform.");
			parts [10] = new List<string> ();
			parts [10].Add ("Take a break. Drive from Westhafen to Kurfürstendamm with all stops.");
			parts [11] = new List<string> ();
			parts [11].Add ("Here we go again! Drive to Schloßstraße in 8 minutes.");
			parts [12] = new List<string> ();
			parts [12].Add ("Another race against the clock! Get to Spichernstraße in 7 minutes.");
			parts [13] = new List<string> ();
			parts [13].Add ("Splendid! You are a professional indeed. Guess we can do casual stuff for the rest of the day. Drive to Spichernstraße with all stops.");
			parts [14] = new List<string> ();
			parts [14].Add ("Having a good time? Keep having it! Drive casually to Hansplatz with all stop.");
			parts [15] = new List<string> ();
			parts [15].Add ("Awesome! Now show those rookies how to end the day. Speed up to 70 kmph and stop precisely at marked area.");
			break;
		default:
			break;
		}
		// Init shows the briefing at once, so callers need not call ShowText themselves.
		ShowText ();
	}

	/// <summary>
	/// Reads CurrentLevel and first_time from StaticData, so both must already be set for the
	/// coming mission.
	/// </summary>
	public void ShowText()
	{
		if (StaticData.CurrentLevel == 0) {
			MainController.Instance.Resume ();
			return;
		}
		// The panel is shown only for real missions; the early return above leaves it untouched.
		gameObject.SetActive (true);
		first_time = StaticData.first_time;
		// A first run opens with the controls walkthrough in slot 0; otherwise the mission number
		// is the index into parts, so mission 3 shows parts[3].
		lvl = first_time ? 0 : StaticData.CurrentLevel;
		// Every briefing starts from its first page.
		part = 0;
		// _showText writes the whole page at once.
		_showText ();
		// The heading uses the real mission number even while the walkthrough in slot 0 is on
		// screen.
		missionLabel.text = "Mission " + StaticData.CurrentLevel.ToString ();
	}

	IEnumerator showText()
	{
		label.text = string.Empty;
		can_click = false;
		string message = parts[lvl][part];

		for(int i = 0; i < message.Length; i += 3)
		{
			int len = Mathf.Clamp(i + 1, 0, message.Length);
			label.text = message.Substring(0, len);
			yield return null;
		}
		can_click = true;
	}

	/// <summary>
	/// Writes the current page in full; lvl and part must point at an existing page.
	/// </summary>
	void _showText()
	{
		label.text = parts [lvl][part];
	}

	/// <summary>
	/// Each call advances one page.
	/// </summary>
	public void Click()
	{
		if (!can_click)
			return;
		// For example, the walkthrough has eight pages: after the seventh click page 7 shows, and
		// the eighth click makes part 8, equal to Count, which ends the list.
		part++;
		if(part == parts[lvl].Count)
		{
			// The saved flag is cleared as soon as the walkthrough ends, so later ShowText calls
			// go straight to the mission's own slot.
			if (first_time) {
				StaticData.first_time = false;
				StaticData.Save ();
			}
			// After the walkthrough, the briefing in slot 1 follows; clearing the local flag makes
			// the next end of a list close the panel instead of coming back here.
			if (first_time && StaticData.CurrentLevel > 0) {
				lvl = 1;
				part = 0;
				_showText ();
				first_time = false;
				return;
			}

			// Play resumes only here, once the last page of the shown list has been clicked past.
			gameObject.SetActive(false);
			MainController.Instance.Resume();
			return;
		}
		// Otherwise, show the next page of the same slot.
		_showText ();
	}
}
