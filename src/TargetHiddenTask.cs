/*
 * Collecting task that is neither main nor required to finish the level. It counts each collected
 * item twice. _collectedWithoutFly rises as soon as an item is collected, while Collected rises
 * only after that item's fly animation to target has ended. Complete reads the first counter and
 * CompleteProcces reads the second. The completion event is raised once, when landed items reach
 * Need.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Match3Engine;
using UnityEngine;

public class TargetHiddenTask : CollectingTask
{
    public Transform target;

    private int _collectedWithoutFly;

    private bool _completeEventInvoke;
    private bool _disposed;

    public TargetHiddenTask(int targetId, int need) : base(targetId, need)
    {
        // Starts from whatever Collected the base constructor left, so both counters begin equal.
        _collectedWithoutFly = Collected;
        _completeEventInvoke = false;
    }

    public override bool IsNeedToComplete
    {
        get { return false; }
    }

    public override bool Complete
    {
        get { return Need <= _collectedWithoutFly; }
    }

    public override bool CompleteProcces
    {
        get
        {
            return Need <= Collected;
        }
    }

    public override bool Main
    {
        get
        {
            return false;
        }
    }

    protected override IEnumerator DoCollectAction(CollectItemData data)
    {
        // Counting before the fly lets Complete turn true as soon as the last item starts flying.
        // For example, with Need 3, Complete is true during the third flight, while
        // CompleteProcces stays false until that flight ends.
        _collectedWithoutFly += 1;
        
        var flyChip = ContentAssistant.main.GetItem<FlyAnimation>(data.prefabName, data.bornPos);
        var flyDuration = flyChip.FlyTo(target.position, Vector3.one);
        AudioAssistant.Shot("MatchFly", 0.4f);

        yield return new WaitForSeconds(flyDuration);
        UnityEngine.Object.Destroy(flyChip.gameObject);
        Collected += 1;
        
        if (Need <= Collected && !_completeEventInvoke)
        {
            // The flag becomes true here, so later landings past Need do not raise the event
            // again.
            _completeEventInvoke = !_completeEventInvoke;
            CompleteEventInvoke();
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (!_disposed)
        {
            if (disposing)
            {
                target = null;
            }
            _disposed = true;
        }
        
        base.Dispose(disposing);
    }
}
