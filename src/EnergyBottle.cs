/*
 * Animates a bottle's liquid level toward a target over frames and raises events as it moves.
 * AddLiquid raises the target _liquidFactor, clamped to 0..MaxLiquid, and starts FilledRoutine
 * unless one is already running. That coroutine steps Liquid up each frame, then reports the
 * filling as finished and, once Liquid has reached MaxLiquid, as full. ResetBottle drops the
 * target to zero and runs UnfilledRoutine, which drains much faster. SetMaxLiquid has to come
 * first, because while MaxLiquid is 0, Full is already true and AddLiquid returns early.
 */
using UnityEngine.Events;

public class EnergyBottle : UnityEngine.MonoBehaviour
{
    private bool _filling;
    private float _liquidFactor;

    public float Liquid { get; private set; }
    public float MaxLiquid { get; private set; }
    public bool Full { get { return MaxLiquid <= Liquid; } }

    public UnityAction<EnergyBottle> OnBottleFill;
    public UnityAction<EnergyBottle> OnBottleFillingStart;
    public UnityAction<EnergyBottle> OnBottleFillingFinish;
    public UnityAction<EnergyBottle> OnBottleUnfill;
    public UnityAction<EnergyBottle> OnBottleLiquidChange;

    private void OnDestroy()
    {
        OnBottleFill = null;
        OnBottleFillingStart = null;
        OnBottleFillingFinish = null;
        OnBottleUnfill = null;
        OnBottleLiquidChange = null;
    }

    /// <summary>
    /// for Restart game
    /// </summary>
    public void ResetBottle()
    {
        _liquidFactor = 0;
        StartCoroutine(UnfilledRoutine());
    }

    public void SetMaxLiquid(float count)
    {
        MaxLiquid = count;
    }

    public void AddLiquid(float count)
    {
        if (Full)
            return;
        // With MaxLiquid 10 and a target of 8, adding 5 clamps 13 to 10.
        _liquidFactor = UnityEngine.Mathf.Clamp(_liquidFactor + count, 0, MaxLiquid);
        // A running FilledRoutine reads the raised target on each frame, so no second routine is
        // started.
        if (_filling == false)
            StartCoroutine(FilledRoutine());
    }

    private System.Collections.IEnumerator FilledRoutine()
    {
        _filling = true;
        if (OnBottleFillingStart != null)
            OnBottleFillingStart(this);
        while (Liquid < _liquidFactor)
        {
            // At 7 units per second, filling from 0 to 10 takes about 1.4 s, while the drain below
            // runs at 90.
            Liquid = UnityEngine.Mathf.MoveTowards(Liquid, _liquidFactor, UnityEngine.Time.deltaTime * 7);
            if (OnBottleLiquidChange != null)
                OnBottleLiquidChange(this);
            yield return null;
        }
        _filling = false;
        if (OnBottleFillingFinish != null)
            OnBottleFillingFinish(this);
        if (Full && OnBottleFill != null)
            OnBottleFill(this);
    }

    private System.Collections.IEnumerator UnfilledRoutine()
    {
        _filling = true;
        while (_liquidFactor < Liquid)
        {
            Liquid = UnityEngine.Mathf.MoveTowards(Liquid, _liquidFactor, UnityEngine.Time.deltaTime * 90);
            if (OnBottleLiquidChange != null)
                OnBottleLiquidChange(this);
            yield return 0;
        }
        _filling = false;
        if (!Full && OnBottleUnfill != null)
            OnBottleUnfill(this);
    }
}
