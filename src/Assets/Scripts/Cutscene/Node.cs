/*
 * ScriptableObject base for cutscene nodes. It re-exposes the inherited name and hideFlags as new
 * public properties that forward to the base values, and it clones itself by instantiating a copy
 * of the asset.
 */
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [System.Serializable]
    public class Node : ScriptableObject
    {
        public enum NodeGroupType
        {
            Character,
            CutScene,
            Move,
            Match3,
            Mail,
            Tournaments
        }

        new public string name
        {
            get { return base.name; }
            set { base.name = value; }
        }

        new public HideFlags hideFlags
        {
            get { return base.hideFlags; }
            set { base.hideFlags = value; }
        }

        /// <summary>
        /// Object.Instantiate returns a new ScriptableObject instance of the same type; subclasses
        /// may override this to change how copies are made.
        /// </summary>
        public virtual Node Clone()
        {
            return Object.Instantiate(this);
        }
    }
}
