/*
 * Turns server JSON responses into model objects for the classic high score, the current event and
 * event leaderboards. Each public method parses the text with LitJson and reads only the keys it
 * finds. It catches and logs any exception, then returns whatever it had built so far instead of
 * throwing. ParseLeaderboardData hands the two player lists to ParseEventLeaderboardList, which
 * calls ParseLeaderboardItem for each entry.
 */
using System;
using System.Collections.Generic;
using LitJson;
using Jalsarix.Logger;
using Jalsarix.Network;

public sealed class NetworkParser
{
    /// <summary>
    /// Every method is static; an instance holds no state.
    /// </summary>
    public NetworkParser()
    {        
        
    }
    
    /// <summary>
    /// Returns the score under score_info, or 0 when either key is missing or parsing fails. A
    /// return of 0 can therefore also mean an unreadable response.
    /// </summary>
    public static int ParseClassicLeaderboard(string json)
    {
        var result = 0;
        try
        {
            JsonData jsonData = JsonMapper.ToObject(json);
            if (jsonData.ContainsKey("score_info") && jsonData["score_info"].ContainsKey("score"))
            {
                result = (int)jsonData["score_info"]["score"];
            }
        }
        catch (Exception e)
        {
            Logger.E("leaderBoardError ",e);
        }

        return result;
    }

    /// <summary>
    /// Returns null only when the top level lacks current_event. If an exception is thrown partway
    /// through, the partly filled model is returned, not null. config is assigned only when
    /// config.rule exists.
    /// </summary>
    public static EventInfoModel ParseEventInfo(string json)
    {
        EventInfoModel eventInfo = new EventInfoModel();
        try
        {
            JsonData jsonData = JsonMapper.ToObject(json);

            if (jsonData.ContainsKey("current_event"))
            {
                JsonData j_event_detail = jsonData["current_event"];
                if (j_event_detail.ContainsKey("event_id"))
                {
                    eventInfo.event_id = (string)j_event_detail["event_id"];
                }

                if (j_event_detail.ContainsKey("title"))
                {
                    eventInfo.title = (string)j_event_detail["title"];
                }

                if (j_event_detail.ContainsKey("desc"))
                {
                    eventInfo.desc = (string)j_event_detail["desc"];
                }

                if (j_event_detail.ContainsKey("status"))
                {
                    eventInfo.status = (string)j_event_detail["status"];
                }

                if (j_event_detail.ContainsKey("config"))
                {
                    JsonData j_config = j_event_detail["config"];
                    if (j_config.ContainsKey("rule"))
                    {
                        JsonData j_rule = j_event_detail["config"]["rule"];
                        eventInfo.config = new EventConfigModel();
                        if (j_rule.ContainsKey("type"))
                        {
                            eventInfo.config.eventType = (int)j_rule["type"];
                        }

                        if (j_rule.ContainsKey("message"))
                        {
                            eventInfo.config.eventMsg = (string)j_rule["message"];
                        }
                    }
                }
                
                if (j_event_detail.ContainsKey("start_timestamp"))
                {
                    // LitJson's long cast takes a value held as a long or as an int, so seconds and
                    // milliseconds both read.
                    eventInfo.start_timestamp = (long)j_event_detail["start_timestamp"];
                }
                
                if (j_event_detail.ContainsKey("deadline_timestamp"))
                {
                    eventInfo.deadline_timestamp = (long)j_event_detail["deadline_timestamp"];
                }
            }
            else
            {
                return null;
            }
            
        }
        catch (Exception exception)
        {
            Logger.E("EventInfoModel",exception);
        }

        return eventInfo;
    }
    
    /// <summary>
    /// Always returns an object. The two counters are read through ToString and long.Parse, so they
    /// are read whether the JSON holds them as numbers or as numeric strings. An exception leaves
    /// every later field unset, and one bad list item drops that whole list.
    /// </summary>
    public static EventLeaderboard ParseLeaderboardData(string json)
    {
        EventLeaderboard leaderboard = new EventLeaderboard();
        
        try
        {
            JsonData jsonData = JsonMapper.ToObject(json);
            if (jsonData.ContainsKey("top_list"))
            {
                leaderboard.top_list = ParseEventLeaderboardList(jsonData["top_list"]);
            }

            if (jsonData.ContainsKey("nearby_list"))
            {
                leaderboard.nearby_list = ParseEventLeaderboardList(jsonData["nearby_list"]);
            }

            if (jsonData.ContainsKey("total_player_count"))
            {
                leaderboard.totalPlayCount = long.Parse(jsonData["total_player_count"].ToString());
            }

            if (jsonData.ContainsKey("last_update_timestamp"))
            {
                leaderboard.lastUpdateTime = long.Parse(jsonData["last_update_timestamp"].ToString());
            }
        }
        catch (Exception exception)
        {
            Logger.E("EventInfoModel",exception);
        }

        return leaderboard;
    }

    /// <summary>
    /// A value that is not an array gives an empty list rather than null; the capacity of 10 is
    /// only the starting size.
    /// </summary>
    private static List<EventLeaderboardItem> ParseEventLeaderboardList(JsonData jsonData)
    {
        List<EventLeaderboardItem> result = new List<EventLeaderboardItem>(10);
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; i++)
            {
                result.Add(ParseLeaderboardItem(jsonData[i]));
            }
        }

        return result;
    }

    /// <summary>
    /// Each field is set only when its key exists. A rank or user_name of the wrong JSON type
    /// throws an exception out to ParseLeaderboardData's catch.
    /// </summary>
    private static EventLeaderboardItem ParseLeaderboardItem(JsonData json)
    {
        var item = new EventLeaderboardItem();
        if (json.ContainsKey("user_id"))
        {
            item.user_id = (string) json["user_id"];
        }

        string name = string.Empty;
        if (json.ContainsKey("user_name"))
        {
            name = (string)json["user_name"];
        }
        else
        {
            // Fallback name: an id longer than 9 characters becomes "User_" plus its last 9
            // characters. For example, "abcdefghijkl" becomes "User_defghijkl". With no user_id,
            // the name stays null.
            name = item.user_id;
            // An id of 9 characters or fewer is used as the name unchanged.
            if (name != null && name.Length > 9)
            {
                name = "User_" + name.Substring(Math.Max(0, name.Length - 9), 9);
            }
        }        
        item.user_name = name;
        
        if (json.ContainsKey("rank"))
        {
            item.rank = (int)json["rank"];
        }

        // The score comes as a string and may contain a fraction. It is parsed as a double, with
        // a dot as the decimal separator whatever the device's locale, and cut off toward zero,
        // so "12.9" becomes 12.
        if (json.ContainsKey("score_number_part"))
        {
            string score = (string)json["score_number_part"];
            item.score = (int)double.Parse(score, System.Globalization.CultureInfo.InvariantCulture);
        }

        return item;
    }
}
