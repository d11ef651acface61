/*
 * Serializable pair of an FUEMechanic and a LevelCondition, with no logic.
 */
using System;

namespace Match3Engine.FUE
{
    [Serializable]
    public class FUELevel
    {
        public FUEMechanic mechanic;
        public LevelCondition condition;
    }
}
