using UnityEngine;

/// <summary>
/// LiveTune performance snapshots: one snapshot at a time, named, from its start to its end. A
/// timed snapshot ends by itself after its duration (milliseconds). Each finished snapshot is
/// logged with its length.
/// </summary>
public static class LiveTuneController
{
    private static string s_CurrentName;
    private static float s_StartTime;
    private static float s_EndTime = -1f;

    /// <summary>
    /// A snapshot still running is ended first.
    /// </summary>
    public static void StartSnapshot(string snapshotName)
    {
        EndSnapshot();
        s_CurrentName = snapshotName;
        s_StartTime = Time.realtimeSinceStartup;
        s_EndTime = -1f;
    }

    public static void StartTimedSnapshot(string snapshotName, long duration)
    {
        StartSnapshot(snapshotName);
        s_EndTime = s_StartTime + duration / 1000f;
    }

    /// <summary>
    /// Does nothing when no snapshot runs. A timed snapshot past its end is recorded with its full
    /// duration.
    /// </summary>
    public static void EndSnapshot()
    {
        if (s_CurrentName == null)
        {
            return;
        }
        float endTime = Time.realtimeSinceStartup;
        if (s_EndTime >= 0f && endTime > s_EndTime)
        {
            endTime = s_EndTime;
        }
        Debug.LogFormat("LiveTune snapshot {0}: {1:0.00} s", s_CurrentName, endTime - s_StartTime);
        s_CurrentName = null;
        s_EndTime = -1f;
    }
}
