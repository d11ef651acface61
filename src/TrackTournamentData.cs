/// <summary>
/// Tournament tracking: the level played, scores, groups and rankings of the day, week and month
/// tournaments, and what the player clicked or won. Fields that do not apply keep their defaults.
/// </summary>
public class TrackTournamentData
{
    public int bundleVersion;
    public int levelVersion;
    public string ABGroupName;
    public bool isTutorial;
    public bool isDepositor;

    public Match3Engine.Match3Type type;
    public string key;
    public int levelId;
    public int levelMatId;

    public string group_id_d;
    public string group_id_w;
    public string group_id_m;

    public int score_rec;
    public int score_d;
    public int score_w;
    public int score_m;

    public int ranking_d;
    public int ranking_w;
    public int ranking_m;

    public bool tour_fin_d;
    public bool tour_fin_w;
    public bool tour_fin_m;

    public string reward_id_d;
    public string reward_id_w;
    public string reward_id_m;

    public bool tour_leaderb;
    public bool hint;
}
