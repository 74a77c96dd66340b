/*
 * Finds week starts in UTC, treating Monday as the first day and Sunday as the seventh, and strips
 * times to midnight.
 */
using System;

/// <summary>
/// Helper to work with date
/// </summary>
public static class DateHelper 
{
	public static DateTime GetCurrentWeek()
	{
		DateTime today = DateTime.UtcNow;

		return GetWeekFromDateTime(today);
	}

	public static DateTime GetLastWeek()
	{
		DateTime lastWeek = GetCurrentWeek();

		lastWeek = lastWeek.AddDays(-7f);

		return lastWeek;
	}

	public static DateTime GetWeekFromDateTime(DateTime dateTime)
	{
		int dayOfWeek = DayOfWeekAsInt(dateTime);
		// Steps back to Monday: a Sunday gives 7, so AddDays(-6); a Wednesday gives 3, so
		// AddDays(-2); a Monday stays put.
		DateTime week = dateTime.AddDays(-dayOfWeek + 1);

		return ResetTime(week);
	}

	public static DateTime ResetTime(DateTime dateTime)
	{
		return new DateTime(dateTime.Year, dateTime.Month, dateTime.Day);
	}

	public static int DayOfWeekAsInt(DateTime dateTime)
	{
		int dayofWeek = (int)dateTime.DayOfWeek;

		if(dayofWeek == 0) // Must be a Sunday
		{
			dayofWeek = 7;
		}

		return dayofWeek;
	}
}
