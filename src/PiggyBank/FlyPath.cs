using System;
using UnityEngine;

namespace PiggyBank
{
    /// <summary>
    /// Where the piggy bank's coins fly: from the spawn point over p1 to the target.
    /// </summary>
    [Serializable]
    public class FlyPath
    {
        public Transform spawnPostion;
        public Transform p1;
        public Transform targetPosition;
    }
}
