/*
 * Finds the screen position of a collect-panel slot by its id, for a tutorial search step. On any
 * failure it logs an exception that names the match-3 type, level key and current level, and it
 * returns zero.
 */
using System;
using UnityEngine;

namespace Match3Engine.FUE
{
    /// <summary>
    /// Step data for finding UI items on task panel by id.
    /// </summary>
    [Serializable]
    public class
        FUESearchTaskPanelStepData : FUESearchItemStepData
    {
        public int id;

        public override Vector2 GetPosition()
        {
            try
            {
                // Any exception thrown by the lookup or by reading .Value goes to the catch block
                // below.
                Vector3 slot = HUDController.GetCollectPanelSlotPos(id).Value;
                // The Vector3 converts implicitly to the Vector2 return type, which drops z.
                return slot;
            }
            catch
            {
                var log = $"{LevelLoadController.Match3Type} {LevelLoadController.LevelKey} {LevelLoadController.CurrentLevel} " +
                          $"FUESearchTaskPanelStepData.GetPosition() of id: {id}";
                Debug.LogException(new Exception(log));
                return Vector2.zero;
            }
        }
    }
}
