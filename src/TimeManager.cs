/*
 * Keeps three daily schedules (drafting, draft deadline and round in play) as lists of
 * minute-of-day ranges loaded from TimeSlots.txt, each slot combined with m_gameStartTime through
 * UtilityMethods.AddTime. InitManager or ConstructTimeSlotsPerStartTime must fill the lists before
 * any query runs; the latter rewrites m_gameStartTime first and then reloads. The queries turn a
 * DateTime into seconds since midnight and compare it with the ranges times 60, counting both ends
 * as inside. They report the list index as the round number, along with the seconds left to that
 * range's end.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TimeManager : AutoSingletonManager<TimeManager>
{
	private List<TimeRange> m_draftingTimes;
	private List<TimeRange> m_draftDeadlineTimes;
	private List<TimeRange> m_roundInPlayTimes;
	/// <summary>
	/// One DateTime per round-in-play range, at the same index, rebuilt on every load and read by
	/// GetRoundStartingTime.
	/// </summary>
	private List<DateTime >	m_roundStartdts;
	char[]					slotSaperator	  = {':'};
	/// <summary>
	/// Split on ':' into hour and minute by GetTimeSlots. ConstructTimeSlotsPerStartTime overwrites
	/// it, so slots loaded before that call use the older value.
	/// </summary>
	public string			m_gameStartTime = "01:30:00";
	
	
	/// <summary>
	/// Loads with the current m_gameStartTime and dates round starts on AppManager's currentTime. A
	/// failed load only logs and leaves the lists as they were.
	/// </summary>
	public override void InitManager ()
	{
		string rootPath = UtilityMethods.GetRootPath();
		string timeSlotPath = rootPath + "TimeSlots.txt";
		Dictionary<string , object > timeSlotDict = null;
		
		bool success = XmlParser.SharedInstance().loadFromResourceFolder(timeSlotPath , ref timeSlotDict , false);
		
		if(success)
		{
			m_draftingTimes = GetTimeSlots(timeSlotDict ,"Drafting");
			m_draftDeadlineTimes = GetTimeSlots(timeSlotDict ,"DraftDeadline");
			m_roundInPlayTimes = GetTimeSlots(timeSlotDict ,"RoundInPlay");
			m_roundStartdts=null;
			m_roundStartdts=new List<DateTime >();
			DateTime currentTime=AutoSingletonManager<AppManager>.Instance.currentTime;
			for(int i=0;i<m_roundInPlayTimes.Count;i++)
			{
				TimeRange range=m_roundInPlayTimes[i];
				int roundStartTime=range.startTime;
				TimeSpan ts=TimeSpan.FromSeconds(roundStartTime);
				DateTime roundStartDateTime=new DateTime(currentTime.Year,currentTime.Month,currentTime.Day,ts.Minutes,ts.Seconds,0);
				m_roundStartdts.Add(roundStartDateTime);
				
			}
		}
		else
		{
			Debug.LogError("TimeManager Could not find time slot txt file at path " + timeSlotPath);
		}
	}
	
	/// <summary>
	/// Takes an "HH:mm" string, moves the hour back four and stores the result as m_gameStartTime,
	/// so "18:30" becomes "14:30:00". Only then does it reload, because GetTimeSlots reads that
	/// field. Unlike InitManager, it dates round starts on the currentTime argument and logs
	/// nothing on a failed load.
	/// </summary>
	public void ConstructTimeSlotsPerStartTime(string startTime,DateTime currentTime)
	{
		string []startTimeAr=startTime.Split(slotSaperator);
		int startHour=Convert.ToInt32(startTimeAr[0]);
		startHour=startHour-4;
		m_gameStartTime=startHour.ToString()+":"+startTimeAr[1]+":00";
		
		
		string rootPath = UtilityMethods.GetRootPath();
		string timeSlotPath = rootPath + "TimeSlots.txt";
		Dictionary<string , object > timeSlotDict = null;
		bool success = XmlParser.SharedInstance().loadFromResourceFolder(timeSlotPath , ref timeSlotDict , false);
		if(success)
		{
			m_draftingTimes = GetTimeSlots(timeSlotDict ,"Drafting");
			m_draftDeadlineTimes = GetTimeSlots(timeSlotDict ,"DraftDeadline");
			m_roundInPlayTimes = GetTimeSlots(timeSlotDict ,"RoundInPlay");
			m_roundStartdts=null;
			m_roundStartdts=new List<DateTime >();
			for(int i=0;i<m_roundInPlayTimes.Count;i++)
			{
				TimeRange range=m_roundInPlayTimes[i];
				int roundStartTime=range.startTime;
				TimeSpan ts=TimeSpan.FromSeconds(roundStartTime);
				DateTime roundStartDateTime=new DateTime(currentTime.Year,currentTime.Month,currentTime.Day,ts.Minutes,ts.Seconds,0);
				
				m_roundStartdts.Add(roundStartDateTime);
				
			}
		}
	}
	
	/// <summary>
	/// Returns null when slotKey is absent. Otherwise it returns one TimeRange per list entry, and
	/// each entry needs "starttime" and "endtime" strings in "H:M" form.
	/// </summary>
	private List<TimeRange> GetTimeSlots(Dictionary<string , object > slotDict , string slotKey)
	{
		if(!slotDict.ContainsKey(slotKey))
			return null;
		
		string []startTimeAr=m_gameStartTime.Split(slotSaperator);
		int startHour=Convert.ToInt32(startTimeAr[0]);
		int startMinute=Convert.ToInt32(startTimeAr[1]);

		int minute;
		int hour;
		
		List<TimeRange> times =new List<TimeRange>();
		
		List<object > dataDict= slotDict[slotKey] as List<object >;

		for(int iCount =0 ; iCount < dataDict.Count ; iCount++)
		{
			Dictionary<string ,object > itemDict = dataDict[iCount] as Dictionary<string , object>;

			string roundStartTime = itemDict["starttime"].ToString();
			string[] slotBreakup = roundStartTime.Split(slotSaperator);
			
			
			int startTimeHour=Convert.ToInt32(slotBreakup[0]);
			int startTimeMinute=Convert.ToInt32(slotBreakup[1]);
			
			
			UtilityMethods.AddTime(startHour,startMinute,startTimeHour,startTimeMinute,out hour,out minute);
			
			// Ranges are kept in minutes of the day: hour 2, minute 15 gives 135.
			int startTimeInMinutes=(hour*60)+minute;
			
			string roundEndTime = itemDict["endtime"].ToString();
			string[] endSlotBreakup = roundEndTime.Split(slotSaperator);
			
			startTimeHour=Convert.ToInt32(endSlotBreakup[0]);
			startTimeMinute=Convert.ToInt32(endSlotBreakup[1]);
			
			UtilityMethods.AddTime(startHour,startMinute,startTimeHour,startTimeMinute,out hour,out minute);
			
			int endTimeInMinutes=(hour*60)+minute;
			TimeRange range;
			range=new TimeRange();
			range.startTime=startTimeInMinutes;
			range.endTime=endTimeInMinutes;
			
			times.Add(range);
		}
		return times;
	}
	
	/// <summary>
	/// Scans the chosen list and reports the first range containing nowTime.
	/// </summary>
	public void RangeInfo( DateTime nowTime , eTimeRangeType rangeType,out bool isInRange,out int round,out int remainingTimeInSeconds)
	{
		List<TimeRange>	times = null;
		string[] nowTimeAr = nowTime.ToString("HH:mm:ss").Split(slotSaperator);
		
		// Seconds since midnight on the 24-hour clock: 14:05:30 gives 14*3600 + 5*60 + 30 = 50730.
		int nowTimeInSec = (Convert.ToInt32(nowTimeAr[0]) * 3600) + (Convert.ToInt32(nowTimeAr[1]) * 60) + Convert.ToInt32(nowTimeAr[2]);
		
		if(rangeType == eTimeRangeType.eTRT_drafting)
		{
			times = m_draftingTimes;
		}
		else if(rangeType == eTimeRangeType.eTRT_draftDeadLine)
		{
			times = m_draftDeadlineTimes;
		}
		else if(rangeType == eTimeRangeType.eTRT_roundInPlay)
		{
			times = m_roundInPlayTimes;
		}
		for (int iCount = 0; iCount < times.Count; iCount++)
		{
			TimeRange timeRange = times[iCount];
			
			
			// Both bounds are inclusive and the lowest matching index wins. Example: a range of
			// 135 to 150 minutes covers 8100 to 9000 s; at 8400 s this index is reported with 600
			// s left.
			if(nowTimeInSec >= (timeRange.startTime*60) && nowTimeInSec <= (timeRange.endTime*60))
			{
				remainingTimeInSeconds = (timeRange.endTime*60) - nowTimeInSec;
				isInRange = true;
				round = iCount;
				return;
			}
		}
		// A value of -1 in both round and remaining time means no range contains nowTime.
		round = -1;
		remainingTimeInSeconds = -1;
		isInRange = false;
	}
	
	/// <summary>
	/// Tests only the given round instead of scanning the list.
	/// </summary>
	public bool IsWithinRange(DateTime nowTime , eTimeRangeType rangeType , int round , out int remainingTimeInSeconds)
	{
		
		List<TimeRange> times = null;
		string[] nowTimeAr = nowTime.ToString("HH:mm:ss").Split(slotSaperator);
		
		int nowTimeInSec = (Convert.ToInt32(nowTimeAr[0]) * 3600) + (Convert.ToInt32(nowTimeAr[1]) * 60) + Convert.ToInt32(nowTimeAr[2]);
		if(rangeType == eTimeRangeType.eTRT_drafting)
		{
			times = m_draftingTimes;
		}
		else if(rangeType == eTimeRangeType.eTRT_draftDeadLine)
		{
			times = m_draftDeadlineTimes;
		}
		else if(rangeType == eTimeRangeType.eTRT_roundInPlay)
		{
			times = m_roundInPlayTimes;
		}
		
		
		
		// Round -1, as the lookups return when nothing matched, or an index past the end gives
		// false and -1 seconds.
		if(round == -1 || round > times.Count - 1)
		{
			remainingTimeInSeconds = -1;
			return false;
		}
		
		TimeRange timeRange = times[round];
		
		int roundStartTimeInSec=(timeRange.startTime*60);
		int roundEndTimeInSec=(timeRange.endTime*60);
		
		if(nowTimeInSec >= roundStartTimeInSec && nowTimeInSec <= roundEndTimeInSec)
		{
			remainingTimeInSeconds = (timeRange.endTime*60) - nowTimeInSec;
			return true;
		}
		
		
		// Outside the range the remaining time is still set: it is negative after the end, and
		// longer than the range itself before the start.
		remainingTimeInSeconds = (timeRange.endTime*60)  - nowTimeInSec;
		
		return false;
	}
	
	/// <summary>
	/// Returns the index of the drafting range that contains currentTime, not a later one, or -1
	/// with -1 seconds when none does.
	/// </summary>
	public int GetNextJoinableRound(DateTime currentTime , out int remainingTimeInSeconds)
	{
		List<TimeRange> times = m_draftingTimes;
		string[] currTimeAr = currentTime.ToString("HH:mm:ss").Split(slotSaperator);
		int nowTimeInSec = (Convert.ToInt32(currTimeAr[0]) * 3600) + (Convert.ToInt32(currTimeAr[1]) * 60) + Convert.ToInt32(currTimeAr[2]);
		
		for (int iCount = 0; iCount < times.Count; iCount++)
		{
			TimeRange timeRange = times[iCount];
			
			
			if(nowTimeInSec >= (timeRange.startTime*60) && nowTimeInSec <= (timeRange.endTime*60))
			{
				remainingTimeInSeconds = (timeRange.endTime*60)  - nowTimeInSec;
				return iCount;
			}
		}
		
		remainingTimeInSeconds = -1;
		return -1;
	}
	
	/// <summary>
	/// Like GetNextJoinableRound, but over the round-in-play ranges: it returns the range
	/// containing currentTime, or -1.
	/// </summary>
	public int GetNextRoundInPlay(DateTime currentTime , out int remainingTimeInSeconds)
	{
		List<TimeRange> times = m_roundInPlayTimes;
		string[] currTimeAr = currentTime.ToString("HH:mm:ss").Split(slotSaperator);
		int nowTimeInSec = (Convert.ToInt32(currTimeAr[0]) * 3600) + (Convert.ToInt32(currTimeAr[1]) * 60) + Convert.ToInt32(currTimeAr[2]);
		
		for (int iCount = 0; iCount < times.Count; iCount++)
		{
			TimeRange timeRange = times[iCount];
			
			
			if(nowTimeInSec >= (timeRange.startTime*60) && nowTimeInSec <= (timeRange.endTime*60))
			{
				remainingTimeInSeconds = (timeRange.endTime*60) - nowTimeInSec;
				return iCount;
			}
		}
		
		remainingTimeInSeconds = -1;
		return -1;
	}
	
	//This will return the start time of round in date time
	public DateTime GetRoundStartingTime(int round)
	{
     // The index matches m_roundInPlayTimes; an index outside the list throws
     // ArgumentOutOfRangeException.
     return m_roundStartdts[round];	
	}
}
