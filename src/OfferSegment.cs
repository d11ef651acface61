using System;
using Assets.Scripts.Core;
using SimpleJSON;

/// <summary>
/// A group of players an advanced offer targets: a level range ("lvl", "lvlTo"), a range of money
/// spent ("wastedMoney", "wastedMoneyTo") and a time window ("start", "end" in milliseconds). A
/// bound of 0 is open.
/// </summary>
public class OfferSegment
{
    public string Id { get; private set; }

    private int _minLevel;
    private int _maxLevel;
    private int _minWastedMoney;
    private int _maxWastedMoney;
    private int _startTime;
    private int _endTime;

    public static OfferSegment CreateSegmentByJSON(JSONNode json)
    {
        var segment = new OfferSegment();
        segment.Id = json["id"];
        segment._minLevel = json["lvl"].AsInt;
        segment._maxLevel = json["lvlTo"].AsInt;
        segment._minWastedMoney = json["wastedMoney"].AsInt;
        segment._maxWastedMoney = json["wastedMoneyTo"].AsInt;
        long temp;
        if (Int64.TryParse((string)json["start"], out temp))
            segment._startTime = (int)(temp / 1000L);
        if (Int64.TryParse((string)json["end"], out temp))
            segment._endTime = (int)(temp / 1000L);
        return segment;
    }

    public bool IsActive()
    {
        int level = MonoSingleton<GameController>.Instance.GetMatch3Level();
        if (_minLevel > 0 && level < _minLevel)
            return false;
        if (_maxLevel > 0 && level > _maxLevel)
            return false;
        int spent = StorageController.Instance.IAPHistory.GetTotalMoneySpentCeil();
        if (_minWastedMoney > 0 && spent < _minWastedMoney)
            return false;
        if (_maxWastedMoney > 0 && spent > _maxWastedMoney)
            return false;
        int now = DateTimeUtils.GetCurrentTime();
        if (_startTime > 0 && now < _startTime)
            return false;
        if (_endTime > 0 && now >= _endTime)
            return false;
        return true;
    }
}
