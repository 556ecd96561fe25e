/*
 * Returns the current UTC time as whole seconds since the Unix epoch.
 */
using UnityEngine;

public static class TimeUtil
{
    public static int GetUnixTimeStamp()
    {
        System.DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
        // The cast to int drops the fractional part of the seconds.
        return (int)(System.DateTime.UtcNow - epochStart).TotalSeconds;
    }
}
