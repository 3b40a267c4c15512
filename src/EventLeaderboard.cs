/*
 * Plain data for an event leaderboard: top and nearby entry lists, each entry holding a user, rank
 * and score.
 */
using System.Collections.Generic;

public sealed class EventLeaderboard
{
    public List<EventLeaderboardItem> top_list;
    public List<EventLeaderboardItem> nearby_list;

    public long totalPlayCount;
    public long lastUpdateTime;
}

public sealed class EventLeaderboardItem
{
    public string user_id;
    public string user_name;
    public int rank;
    public int score;
}
