/*
 * Launches a match-3 level from a cutscene. It stores the type, key and level in
 * LevelLoadController and loads the match-3 scene. The node finishes only when GameController
 * reports a won match. Finish removes the completion handler.
 */
using Match3Engine;
using System;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup(nameof(Node.NodeGroupType.Match3))]
    public class StartMatch3Node : ActionNode
    {
        public Match3Engine.Match3Type Match3Type;
        public string Match3Key;
        public int Level;

        public override void Start()
        {
            base.Start();
            StartMatch3();
        }

        /// <summary>
        /// Skipping does not bypass the level; it starts the match the same way Start does.
        /// </summary>
        public override void ForceFinish()
        {
            base.ForceFinish();
            StartMatch3();
        }

        public void StartMatch3()
        {
            // Subscribed before the scene loads so the completion event reaches this node. A loss
            // leaves the handler attached, so a later win still finishes the node.
            MonoSingleton<GameController>.Instance.OnMatch3Completed += OnMatch3Completed;

            // These static fields are set before LoadMatch3 is called.
            LevelLoadController.Match3Type = Match3Type;
            LevelLoadController.LevelKey = Match3Key;
            LevelLoadController.CurrentLevel = Level;
            MonoSingleton<SceneLoader>.Instance.LoadMatch3();
        }

        public void OnMatch3Completed(bool win)
        {
            if(win)
                Finish();
        }

        public override void Finish()
        {
            base.Finish();
            MonoSingleton<GameController>.Instance.OnMatch3Completed -= OnMatch3Completed;
        }
    }
}
