using UnityEngine;

/// <summary>
/// Mission rules: picks the mission and its start, and turns the train's station events into
/// penalties, a win or a loss.
/// </summary>
public class GameEvents : MonoBehaviour {
    #region Variables
    public Mission Mission { get; set; }
    public SubwayNode StartNode;
    public bool ReversMission;
    public bool not_stoped_at_station_yet;
    public bool onStation;

    public AchievementGroup achiev_screen;
    public MoneyIndicator money;
    public Penalty penalty;

    const int miss_stop_penalty = 10;

    private float time;
    private float max_kmh;
    private bool finished;
    // The station last entered and what already happened there; each rule acts once per station.
    private Station station;
    private bool stoped, skipped, missed;
    #endregion

    #region Methods
    /// <summary>
    /// Level 0 is a free ride from the line's first station; any other level plays its mission.
    /// The run starts standing at the start station, which counts as stopped at.
    /// </summary>
    public void Init(Transform subway, SubwayLine line) {
        if (StaticData.CurrentLevel > 0) {
            // Fresh mission objects, so a missed-stop penalty does not carry over into a restart.
            StaticData.SetMissions();
            Mission = StaticData.GetMission(StaticData.CurrentLevel);
        } else {
            string first = line.nodes.Find(n => n.type == NodeType.Station).name;
            Mission = new Mission(first, "", 0) { freeride = true, can_ignore_stations = true };
        }

        for (int i = 0; i < subway.childCount; i++) {
            SubwayNode nd = subway.GetChild(i).GetComponent<SubwayNode>();
            if (nd != null && IsStation(nd, Mission.station_start))
                StartNode = nd;
        }

        // End nodes link to themselves on their outer side, which ends the walk.
        ReversMission = false;
        for (SubwayNode nd = StartNode; nd.prev != null && nd.prev != nd; ) {
            nd = nd.prev;
            if (IsStation(nd, Mission.station_finish))
                ReversMission = true;
        }

        money.Money = StaticData.gold;
        station = StartNode.GetStation();
        stoped = true;
        onStation = true;
        not_stoped_at_station_yet = false;
    }

    /// <summary>
    /// Called every simulation tick: counts the mission time and the top speed.
    /// </summary>
    public void OnUpdate() {
        time += Time.deltaTime;
        max_kmh = Mathf.Max(max_kmh, MainController.Instance.kmh);
        if (Mission.time_limit_challenge && time > Mission.time_limit)
            Lose("Time is up!");
    }

    public void OnEnterStation(Station st) {
        station = st;
        stoped = skipped = missed = false;
        onStation = true;
        not_stoped_at_station_yet = true;
        if (Mission.just_reach && st.name == Mission.station_finish)
            Win();
    }

    /// <summary>
    /// The train stood still inside the stop window.
    /// </summary>
    public void OnStopStation(Station st) {
        stoped = true;
        not_stoped_at_station_yet = false;
        if (st.name != Mission.station_finish)
            return;
        if (Mission.max_speed_challenge && max_kmh < Mission.max_speed)
            Lose("You did not reach " + Mission.max_speed + " km/h!");
        else
            Win();
    }

    public void OnSignSkipped(Station st) {
        if (stoped || skipped)
            return;
        skipped = true;
        if (st.name == Mission.station_finish)
            Lose("You passed the stop at " + st.name + "!");
        else if (!Mission.can_ignore_stations)
            Lose("You did not stop at " + st.name + "!");
    }

    /// <summary>
    /// The train stands still short of the stop window: the penalty comes off the reward.
    /// </summary>
    public void MissStopOnStation() {
        if (stoped || missed || finished || Mission.freeride)
            return;
        missed = true;
        penalty.Show("Missed stop", miss_stop_penalty);
        Mission.reward -= miss_stop_penalty;
    }

    public void OnLeaveStation(Station st) {
        onStation = false;
        not_stoped_at_station_yet = false;
        OnSignSkipped(st);
    }

    public void OnNextNode(SubwayNode node) {
    }

    public void AddGold(int n) {
        StaticData.gold += n;
        money.Money = StaticData.gold;
        StaticData.Save();
    }

    /// <summary>
    /// Turns the lead car's cab-entry trigger on or off and shows or hides the walker's
    /// get-in-cab button.
    /// </summary>
    public void DisableCabinEnter(bool enable, bool show_button) {
        foreach (Collider c in MainController.Instance.mainTrain.prev.GetComponentsInChildren<Collider>(true))
            if (c.CompareTag("EnterCabine"))
                c.enabled = enable;
        MainController.Instance.fpsController.GetComponent<RCCEnterExitPlayer>().getInCabinButton.gameObject.SetActive(show_button);
    }

    static bool IsStation(SubwayNode nd, string name) {
        Station st = nd.GetStation();
        return st != null && st.name == name;
    }

    void Win() {
        if (finished || Mission.freeride)
            return;
        finished = true;
        MainController.Instance.Win();
    }

    void Lose(string reason) {
        if (finished || Mission.freeride)
            return;
        finished = true;
        MainController.Instance.lose_text.text = reason;
        MainController.Instance.Lose();
    }
    #endregion
}
