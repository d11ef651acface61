/*
 * Declares three Goods subclasses that only add plain fields: an extra-time count, a bundle of
 * moves, added time and several booster counts, and a lizard count.
 */
using UnityEngine;

namespace Match3Engine
{
    public class ExtraTime : Goods
    {
        public int Count;
    }

    public class ExtraBundle : Goods
    {
        public int MovesCount;
        public float TimeAdd;
        public int BombsCount;
        public int DynamiteCount;
        public int WarheadsCount;
        public int LightningCount;
        public int HammerCount;
    }

    public class ReturnLizards : Goods
    {
        public int Count;
    }
}
