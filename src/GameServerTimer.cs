/*
 * Estimates server time in seconds from the last server timestamp plus its offset to the local
 * clock, and reports how far that estimate can be trusted.
 */
using UnityEngine;

public class GameServerTimer
{
    private int _serverTS;
    private int _diff;

    public void UpdateServerTS(long ts)
    {
        _serverTS = (int)(ts / 1000);
        _diff = _serverTS - DateTimeUtils.GetCurrentTime();
    }

    public GameServerTimerResult GetCurrentServerTS()
    {
        GameServerTimerResult result = new GameServerTimerResult();

        if (_serverTS == 0)
        {
            result.status = GameServerTimerStatus.NotConnected;
            result.value = DateTimeUtils.GetCurrentTime();
            return result;
        }

        int maybeCorrectTS = DateTimeUtils.GetCurrentTime() + _diff;

        // _serverTS is never advanced, so the estimate drifts from it as local time passes. For
        // example, UpdateServerTS(1000100000) at local 1000000 followed by local 1000050 gives
        // 1000150, which is 50 off (more than 40), so the result is NotReliable and clamped to
        // 1000140.
        if (Mathf.Abs(_serverTS - maybeCorrectTS) > 40)
        {
            result.status = GameServerTimerStatus.NotReliable;
            result.value = Mathf.Clamp(maybeCorrectTS, _serverTS - 40, _serverTS + 40);
            return result;
        }
        else
        {
            result.status = GameServerTimerStatus.Reliable;
            result.value = maybeCorrectTS;
            return result;
        }
    }
}
