/*
 * Formats a boxed int of seconds as minutes and two-digit seconds, so 125 gives 2:05.
 */
using UnityEngine;

public class TimeFormat : StatFormatter
{
    public TimeFormat()
    {
    }

    public string format(System.Object stat)
    {
        int secs = (int)stat;

        int mins = Mathf.FloorToInt(secs / 60);
        int seconds = secs % 60;
        string secondsFormat = seconds < 10 ? "0" + seconds : seconds.ToString();

        return mins + ":" + secondsFormat;
    }
}
