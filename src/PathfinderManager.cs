using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The zoo's named navigation points: the children of this object, looked up by name when a
/// character walks to a named point. Each zone groups the points that passers of that zone use.
/// </summary>
public class PathfinderManager : MonoBehaviour
{
    public enum WaypointsZone
    {
        Default,
        Entrance,
        Center,
        Outskirts
    }

    public static PathfinderManager Instance { get; private set; }

    private readonly Dictionary<string, Transform> _points = new Dictionary<string, Transform>();

    private void Awake()
    {
        Instance = this;
        CollectPoints(transform);
    }

    private void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }

    private void CollectPoints(Transform root)
    {
        foreach (Transform child in root)
        {
            if (!_points.ContainsKey(child.name))
                _points.Add(child.name, child);
            CollectPoints(child);
        }
    }

    public bool TryGetPoint(string pointName, out Vector3 position)
    {
        Transform point;
        if (!string.IsNullOrEmpty(pointName) && _points.TryGetValue(pointName, out point) && point != null)
        {
            position = point.position;
            return true;
        }
        position = Vector3.zero;
        return false;
    }
}
