/*
 * Formats durations in seconds as display strings in four styles: spaced units, one unit per line,
 * a single rounded unit with its label, and zero-padded hh:mm:ss. All of them split seconds with
 * the hour and minute constants and never fold hours into days.
 */
using UnityEngine;

public static class TimeUtils
{
  public static int daySeconds = 86400;
  public static int hourSeconds = 3600;
  public static int minSeconds = 60;
  
  public static string ConvertTimeToString(float seconds)
  {
  	int hours, minutes;
  	int secs = 0;
  	string retString = string.Empty;
  	string hourStr = "h ";
  	string minStr = "m ";
  	string secStr = "s";
  	
    // Hours are not capped at 24: 3725 gives "1h 2m 5s", 125 gives "2m 5s" and 45 gives "45s".
    hours = (int)Mathf.Floor(seconds / hourSeconds);
    minutes = (int)Mathf.Floor((seconds % hourSeconds) / minSeconds);
    // Taking the day remainder first changes nothing, since a day is a whole number of hours.
    secs = (int)Mathf.Floor(seconds % daySeconds % hourSeconds % minSeconds);
  	 
  	 if (hours == 0){
  	 	 if (minutes ==0){
  	 	 	retString = secs + secStr;
  	   }else {
  			 retString = minutes + minStr + secs + secStr;
  	   }
  	 }else {
  	 	 retString = hours + hourStr + minutes + minStr + secs + secStr;
  	 }
  	return retString;
  }
  
  public static string GetHoursMinsString(float seconds)
  {
    int hours, minutes;
  	int secs = 0;
  	string retString = string.Empty;
  	string hourStr = "H";
  	string minStr = "M";
  	string secStr = "S";
  	
        hours = (int)Mathf.Floor(seconds / hourSeconds);
        minutes = (int)Mathf.Floor((seconds % hourSeconds) / minSeconds);
        secs = (int)Mathf.Floor(seconds % daySeconds % hourSeconds % minSeconds);
  	 
  	 // Minutes are kept even when zero, so 65 gives "1M" and "5S" on two lines, and 5 gives "0M"
  	 // and "5S".
  	 if (hours == 0){
  	 	 retString = minutes + minStr + "\n" + secs + secStr;
  	 }else {
  		 retString = hours + hourStr + "\n" + minutes + minStr + "\n" + secs + secStr;
  	 }
  	return retString;
  }
  
    public static string GetTimeString (int seconds) 
    {
        int time;
        string prefix = string.Empty;
        if( seconds >= hourSeconds)
        {
            // Rounds up: 5400 gives 2.
            time = (int)Mathf.Ceil(seconds/(float)hourSeconds);
            if(time > 1)
            {
                prefix = "Hours";
            }
            else
            {
                prefix = "Hour";
            }
        }
        else if( seconds >= minSeconds)
        {
            // Integer division truncates, so 150 gives 2 Mins and 119 gives 1 Min.
            time = seconds/minSeconds;
            if(time > 1)
            {
                prefix = "Mins";
            }
            else
            {
                prefix = "Min";
            }
        }
        else 
        {
            // Zero and one both take the singular label.
            time = seconds;
            if(time > 1)
            {
                prefix = "Seconds";
            }
            else
            {
                prefix = "Second";
            }
        }
        return (time).ToString() + "\n" + prefix;
    }  
      
    public static string ToTimeFormat (int seconds)
    {
		int hours, minutes;
		int secs = 0;
		
		string hourStr, minStr, secStr;
    	
		// 3725 gives "01:02:05"; hours above 99 print in full.
		hours = (int)Mathf.Floor(seconds / (float)hourSeconds);
		minutes = (int)Mathf.Floor((seconds % hourSeconds) / (float)minSeconds);
		secs = (int)Mathf.Floor(((seconds % daySeconds % hourSeconds) % minSeconds));     
	
	  // Mathf.Max turns negative parts into 0, so -5 gives "00:00:00".
	  if (hours < 10)
	  {
	      hourStr = "0" + Mathf.Max(hours, 0);
	  }
	  else
	  {
	  	hourStr = hours.ToString();
	  }
	  
	  if (minutes < 10)
	  {
	  	minStr = "0" + Mathf.Max(minutes, 0);
	  }
	  else
	  {
	  	minStr = minutes.ToString();
	  }
	  
	  if (secs < 10)
	  {
	  	secStr = "0" + Mathf.Max(secs, 0);
	  } 
	  else
	  {
	  	secStr = secs.ToString();
	  }
   
	  return hourStr + ":" + minStr + ":" + secStr;
    }
	
}
