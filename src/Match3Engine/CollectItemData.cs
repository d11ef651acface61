using UnityEngine;

namespace Match3Engine
{
    /// <summary>
    /// An item handed to the level logic to count toward a goal: its goal id, where it was, and
    /// the effect prefab that flies from bornPos to the goal panel.
    /// </summary>
    public class CollectItemData
    {
        public int id;
        public Transform item;
        public Vector3 bornPos;
        public string prefabName;
        public float upScale = 1f;
    }
}
