/*
 * Narrows a store special offer to user segments. At init, the offer's JSON lists segment ids, and
 * each id is looked up once through the game controller's special offers. The offer counts as
 * available on a location only when the base check passes and one of those segments is active. The
 * active segment's id is then stored in currentSegmentOfferID.
 */
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;


public class AdvancedStoreSpecialOffer : StoreSpecialOffer
{
    public string currentSegmentOfferID = null;

    private List<OfferSegment> _segments = new List<OfferSegment>();

    protected override void InitByJSON(JSONNode json)
    {
        base.InitByJSON(json);
        LinkSegments(json["segments"]);
    }

    public override bool IsAvailableOnLocation(SpecialOfferLocation location)
    {
        if (!base.IsAvailableOnLocation(location))
        {
            return false;
        }

        // The first active segment in JSON order wins, so with no linked segments the offer is
        // never available.
        OfferSegment activeSegment = _segments.Find(x => x.IsActive());
        if ( activeSegment != null)
        {
            currentSegmentOfferID = activeSegment.Id;
            return true;
        }

        return false;
    }

    private void LinkSegments(JSONNode json)
    {
        int segmentsCount = json.Count;
        
        if (segmentsCount > 0)
        {
            for (int i = 0; i < json.Count; i++)
            {
                // An id that resolves to no segment is skipped without an error.
                var id = (string)json[i];
                var segment = MonoSingleton<GameController>.Instance.SpecialOffers.GetSegmentById(id);
                if (segment != null)
                {
                    _segments.Add(segment);
                }
            }
        }
    }
}
