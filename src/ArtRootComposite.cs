/*
 * Passes layer and sort-order settings down to a list of child art components. While the list is
 * empty, the getters return the last values set on the composite itself. Otherwise they return the
 * first child's values.
 */
using System;
using System.Collections.Generic;
using Match3Engine.Core;
using UnityEngine;

public class ArtRootComposite : ArtRootComponent
{
    [SerializeField]
    public List<ArtRootComponent> compositeList;
    
    private String _defaultLayer;
    private int _defaultOrderLayer;

    public override String GetLayer()
    {
        return 0 < compositeList.Count ? compositeList[0].GetLayer() : _defaultLayer;
    }
    
    public override int GetOrderLayer()
    {
        return 0 < compositeList.Count ? compositeList[0].GetOrderLayer() : _defaultOrderLayer;
    }
    
    public override void SetLayer(String layer)
    {
        _defaultLayer = layer;
        for (var i = 0; i < compositeList.Count; i++)
        {
            compositeList[i].SetLayer(layer);
        }
    }
    
    public override void SetOrderLayer(int layer)
    {
        _defaultOrderLayer = layer;
        var cachesDefaultLayer = layer;
        // Children are set from last to first, so the last child gets the given order and each
        // earlier child sits above it. For example, with order 5 and three plain children, the
        // orders become 5, 6 and 7 from last to first.
        for (var i = compositeList.Count - 1; 0 <= i; i--)
        {
            compositeList[i].SetOrderLayer(cachesDefaultLayer);
            // The next order comes from what the child reports after being set, so a nested
            // composite that spreads over several orders is stacked above as a whole.
            cachesDefaultLayer = compositeList[i].GetOrderLayer() + 1;
        }
    }
}
