/*
 * Configures a passer as an editor-created asset: its waypoint zone, character name, gating
 * conditions, selection weight, and weighted lists of idle action names and spawn points.
 * IsAvailable gates the passer on its conditions, and the random getters draw from the weighted
 * collections.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Passers;

namespace Passers
{
    [CreateAssetMenu(menuName = "Passers/PasserData")]
    public class PassersData : ScriptableObject, IWeightObject
    {
        [System.Serializable]
        public struct IdleActionData : IWeightObject
        {
            public string name;
            
            public float weight;
            public float Weight { get { return weight; } }

        }

        [System.Serializable]
        public struct SpawnData : IWeightObject
        {
            public string name;

            public float weight;
            public float Weight { get { return weight; } }
        }

        [System.Serializable]
        public class LogicWeightedCollection : WeightedCollection<IdleActionData> { }

        [System.Serializable]
        public class SpawnWeightedCollection : WeightedCollection<SpawnData> { }

        public PathfinderManager.WaypointsZone zone;

        public string characterName;

        /// <summary>
        /// Hidden from the default inspector and read through Conditions.
        /// </summary>
        [HideInInspector]
        public List<Assets.Scripts.Cutscene.ConditionNode> conditions = new List<Assets.Scripts.Cutscene.ConditionNode>();
        public List<Assets.Scripts.Cutscene.ConditionNode> Conditions { get { return conditions; } }

        public float weight = 1f;
        public float Weight { get { return weight; } }

        public LogicWeightedCollection logicCollection = new LogicWeightedCollection();
        public SpawnWeightedCollection spawnCollection = new SpawnWeightedCollection();

        /// <summary>
        /// No conditions means always available. Otherwise every condition is updated first, then
        /// all of them must report true.
        /// </summary>
        public bool IsAvailable()
        {
            if (Conditions.Count == 0) return true;

            Conditions.ForEach(x => x.Update());

            return Conditions.All(x => x.GetState());
        }


        /// <summary>
        /// LoadDefaultActions in the character AI checks this before calling GetRandomAction, so
        /// that call never draws from an empty list.
        /// </summary>
        public bool CanGetRandomAction()
        {
            return logicCollection.Collection.Count > 0;
        }

        public IdleActionData GetRandomAction()
        {
            return logicCollection.GetRandomWeightedItem();
        }

        public SpawnData GetRandomSpawnPosition()
        {
            return spawnCollection.GetRandomWeightedItem();
        }
    }
}
