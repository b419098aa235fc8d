/*
 * Formats a DateTime after putting Japanese weekday names in place of the day-of-week format
 * patterns.
 */
using System;

public static class DateTimeExtension
{
    public static string ToStringLocalDayOfWeek(this DateTime dt, string format)
    {
        string dayOfWeek;

        switch (dt.DayOfWeek)
        {
            case DayOfWeek.Monday: { dayOfWeek = "月"; break; }
            case DayOfWeek.Tuesday: { dayOfWeek = "火"; break; }
            case DayOfWeek.Wednesday: { dayOfWeek = "水"; break; }
            case DayOfWeek.Thursday: { dayOfWeek = "木"; break; }
            case DayOfWeek.Friday: { dayOfWeek = "金"; break; }
            case DayOfWeek.Saturday: { dayOfWeek = "土"; break; }
            case DayOfWeek.Sunday:
            default:
                { dayOfWeek = "日"; break; }
        }

        // The longer "dddd" is replaced first so the "ddd" pass cannot split it. For a Friday,
        // "dddd" becomes "金曜日" and "ddd" becomes "金".
        string format_replaced = format.Replace("dddd", dayOfWeek + "曜日").Replace("ddd", dayOfWeek);
        return dt.ToString(format_replaced);
    }
}
