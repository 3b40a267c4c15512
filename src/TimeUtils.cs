/*
 * Static helpers that convert between seconds since the Unix epoch and DateTime values, format
 * second counts as clock strings, and compare times. Conversions use an epoch DateTime of
 * unspecified kind, apply no time-zone adjustment, and truncate to whole seconds or milliseconds.
 */
using System;
using UnityEngine;

public class TimeUtils
{
    public const int SecondType = 99;
    public const int MinuteType = 12;
    public const int HourType = 44;
    public const int DayType = 22;
    public static long GetCurrentUTCSeconds()
    {
        // The cast truncates, so 12.9 seconds past the epoch gives 12.
        return (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
    }
    public static string GetTimeFormat(double _time)
    {
        if (_time < 0)
        {
            _time = 0;
        }
        TimeSpan _timeSpan = TimeSpan.FromSeconds(_time);
        // Days are folded into the hour field, so 90061 s (1 d 1 h 1 min 1 s) gives 25:01:01.
        return string.Format("{0:D2}:{1:D2}:{2:D2}", _timeSpan.Days * 24 + _timeSpan.Hours, _timeSpan.Minutes, _timeSpan.Seconds);
    }
    public static string GetRemainTimeString(double _time)
    {
        TimeSpan _timeSpan = TimeSpan.FromSeconds(_time);
        string _timeMsg = string.Empty;
        // Below one hour only minutes and seconds are shown: 125 s gives 02:05, while 3600 s gives
        // 01:00:00.
        if (_timeSpan.Days > 0 || _timeSpan.Hours > 0)
        {
            _timeMsg = string.Format("{0:D2}:{1:D2}:{2:D2}", _timeSpan.Days * 24 + _timeSpan.Hours, _timeSpan.Minutes, _timeSpan.Seconds);
        }
        else
        {
            _timeMsg = string.Format("{0:D2}:{1:D2}", _timeSpan.Minutes, _timeSpan.Seconds);
        }
        return _timeMsg;
    }
	public static string getTime(double _time)
    {
        TimeSpan _timeSpan = TimeSpan.FromSeconds(_time);
        // Hours and days are dropped, so 3725 s gives 02:05 just like 125 s.
        return string.Format("{0:D2}:{1:D2}", _timeSpan.Minutes, _timeSpan.Seconds);
    }

    public static bool isSameDay(double day1, double day2)
    {
        TimeSpan _timeSpan = TimeSpan.FromSeconds(day1);
        TimeSpan _timeSpan2 = TimeSpan.FromSeconds(day2);

        TimeSpan ts = _timeSpan2 - _timeSpan;
        // TimeSpan.Days truncates toward zero, so this is true whenever the values are less than
        // 86400 s apart in either direction, regardless of calendar date: two times 7200 s apart
        // across midnight still count.
        int diff = ts.Days;
        if (diff == 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static int DiffDay(double day1, double day2)
    {
        TimeSpan _timeSpan = TimeSpan.FromSeconds(day1);
        TimeSpan _timeSpan2 = TimeSpan.FromSeconds(day2);

        TimeSpan ts = _timeSpan2 - _timeSpan;
        // Whole days from day1 to day2, truncated toward zero: 1.5 days gives 1, -1.5 days gives
        // -1.
        return ts.Days;
    }

    public static long Day0(long ticks)
    {
        DateTime date = ConvertUTCSecondToDateTime(ticks);
        // Dropping the time of day rounds down to midnight, so 90061 gives 86400.
        DateTime date1 = new DateTime(date.Year, date.Month, date.Day);
        return ConvertDateTimeToUTC(date1);
    }

    public static long ConvertDateTimeToUTC(DateTime time)
    {
        return (long)(time.Subtract(new DateTime(1970, 1, 1))).TotalSeconds;
    }

    public static bool isNewDay(System.DateTime day)
    {
        System.DateTime now = DateTime.Now;
        // Only the time of day is compared, never the date: true when the local clock time now is
        // strictly later than day's. With day at 10:00:00 and now 09:59:59, the result is false
        // whatever the dates are.
        int diffHour = now.Hour - day.Hour;
        if (diffHour == 0)
        {
            int diffMinute = now.Minute - day.Minute;
            if (diffMinute == 0)
            {
                int diffSecond = now.Second - day.Second;
                if (diffSecond > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (diffMinute > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else if (diffHour > 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static DateTime ConvertUTCSecondToDateTime(long utcSeconds)
    {
        DateTime dateTimeStart = new DateTime(1970, 1, 1);
        return dateTimeStart.AddSeconds(utcSeconds);
    }

    public static long GetCurrentUTCMilliSeconds()
    {
        DateTime utcTime = DateTime.UtcNow;
        DateTime centuryBegin = new DateTime(1970, 1, 1);
        return (long)(utcTime - centuryBegin).TotalMilliseconds; //得到的就是当前时间1970的Millis了
    }
}
