/*
 * Turns numbers, distances, durations and dates into display text. Plain numbers get group
 * separators from the current culture's N0 format, and large ones are shortened to K or M.
 * Distances switch to kilometres at 100000 metres and times switch to minutes at 60 seconds. Dates
 * become a localized "ago" phrase through the pluralizer.
 */
using UnityEngine;
using System;

public static class TextFormatting
{
    private const string THOUSANDS_ADDITION = "K";
    private const string MILLIONS_ADDITION = "M";
    private const string METERS_ADDITION = " m";
    private const string KILOMETERS_ADDITION = " km";
    private const string SECONDS_ADDITION = " sec";
    private const string MINUTES_ADDITION = " min";

    public static string FormatIntValueToText(int value)
    {
        return string.Format("{0:N0}", value);
    }

    /// <summary>
    /// Values are rounded, not truncated. 15400 gives "15K", 15600 gives "16K" and 2600000 gives
    /// "3M". Below 10000 the full number is shown.
    /// </summary>
    public static string FormatBigIntValueToText(int value)
    {
		if (value >= 1000000)
		{
			return string.Format("{0:N0}", Mathf.RoundToInt(value / 1000000f)) + MILLIONS_ADDITION;
		}
        else if (value >= 10000)
        {
            return string.Format("{0:N0}", Mathf.RoundToInt(value / 1000f)) + THOUSANDS_ADDITION;
        }
        else
        {
            return string.Format("{0:N0}", value);
        }
    }

    public static string FormatDistanceValueToText(int value)
    {
        if (value >= 100000)
        {
            // Whole kilometres, e.g. 250000 gives "250 km".
            return FormatBigIntValueToText(value / 1000) + KILOMETERS_ADDITION;
        }
        else
        {
			return FormatIntValueToText(value) + METERS_ADDITION;
        }
    }

    public static string FormatTimeValueToText(int value)
    {
        if (value >= 60)
        {
            // Minutes are whole after integer division, so 125 seconds gives "2 min".
            return FormatBigIntValueToText(value / 60) + MINUTES_ADDITION;
        }
        else
        {
           return FormatIntValueToText(value) + SECONDS_ADDITION;
        }
    }

    public static string FormateDateToAgo(DateTime date)
    {
        TimeSpan diff = DateTime.Now - date;
        // A unit is chosen only when there is more than one whole unit of it. A date 36 hours back
        // has daysAgo 1, so it falls through to 36 hours. A date 13 days back has weeksAgo 1, so
        // it is shown as 13 days. Months count 30 days and years 365, so 400 days has yearsAgo 1
        // and is shown as 13 months.
        int daysAgo = (int) diff.TotalDays;
        int weeksAgo = daysAgo/7;
        int monthsAgo = daysAgo/30;
        int yearsAgo = daysAgo/365;
        if (yearsAgo > 1)
        {
			
            return string.Format(LanguagePluralizer.Pluralize(yearsAgo, "YEARS_AGO"), yearsAgo);
        }
        else if (monthsAgo > 1)
        {
			return string.Format(LanguagePluralizer.Pluralize(monthsAgo, "MONTHS_AGO"), monthsAgo);
        }
        else if (weeksAgo > 1)
        {
			return string.Format(LanguagePluralizer.Pluralize(weeksAgo, "WEEKS_AGO"), weeksAgo);
        }
        else if (daysAgo > 1)
        {
			return string.Format(LanguagePluralizer.Pluralize(daysAgo, "DAYS_AGO"), daysAgo);
        }
        int hoursAgo = (int) diff.TotalHours;
        if (hoursAgo > 1)
        {
            return string.Format(LanguagePluralizer.Pluralize(hoursAgo, "HOURS_AGO"), hoursAgo);
        }
        int minutesAgo = (int) diff.TotalMinutes;
        if (minutesAgo > 1)
        {
            return string.Format(LanguagePluralizer.Pluralize(minutesAgo, "MINUTES_AGO"), minutesAgo);
        }
        int secondsAgo =  (int)diff.TotalSeconds;
        
        // Under two minutes the result is in seconds, so 90 seconds gives 90. A date in the future
        // gives a negative count.
        return string.Format(LanguagePluralizer.Pluralize(secondsAgo, "SECONDS_AGO"), secondsAgo);
    }
}
