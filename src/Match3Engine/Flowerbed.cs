using Core.InputModule.Handlers;
using UnityEngine;

namespace Match3Engine
{
    /// <summary>
    /// A bed of flowers of one colour. A match of that colour beside it, or a blast, picks one
    /// flower for the goal of that colour; the bed goes when its last flower is picked. Its look
    /// shows how much is left: tied with ropes, covered with wood, then open.
    /// </summary>
    public class Flowerbed : Block
    {
        public enum TypeFlowerBed
        {
            Active,
            WoodLeft,
            ActiveRopes
        }

        public int id;
        public TypeFlowerBed typeFlowerbed;

        void Awake()
        {
            FieldAssistant.main.CacheItem(this);
        }

        void OnDestroy()
        {
            if (FieldAssistant.main)
            {
                FieldAssistant.main.RemoveCachedItem(this);
            }
        }

        public override void Initialize()
        {
            base.Initialize();
            UpdateType();
        }

        public override bool ProcessMatchNear(int nearId)
        {
            if (nearId == id)
            {
                TryCrush();
            }
            return true;
        }

        public override void TryCrush()
        {
            if (0 < level && eventCountBorn != SessionAssistant.EventCount)
            {
                Collect(id);
            }
            base.TryCrush();
            UpdateType();
        }

        public override bool OnClick(IHandlerVisitor visitor)
        {
            visitor.OnClick(this);
            return true;
        }

        public override bool OnSwap(IHandlerVisitor visitor, Side swapSide)
        {
            visitor.OnSwap(this, swapSide);
            return true;
        }

        void UpdateType()
        {
            typeFlowerbed = 3 <= level ? TypeFlowerBed.ActiveRopes : 2 == level ? TypeFlowerBed.WoodLeft : TypeFlowerBed.Active;
        }
    }
}
