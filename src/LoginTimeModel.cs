/*
 * Stores the last login date and reports whether today is exactly the next calendar day; Day holds
 * the day of the year.
 */
using System;

public class LoginTimeModel
{
    public int Year;
    public int Month;
    public int Day;
    public int ContinuousDay;

    public void UpdateTime()
    {
        this.Year = DateTime.Now.Year;
        this.Month = DateTime.Now.Month;
        this.Day = DateTime.Now.DayOfYear;
    }

    public bool CheckTime()
    {
        if (this.Year < 1 || this.Year > 9998 || this.Day < 1 || this.Day > 366)
        {
            return false;
        }
        DateTime lastDay = new DateTime(this.Year, 1, 1).AddDays(this.Day - 1);
        // Day 365 of a non-leap year is its last date, so the first day of the next year gives 1
        // and returns true; Month is never read here.
        if ((DateTime.Now.Date - lastDay).Days == 1)
        {
            return true;
        }

        return false;
    }
}
