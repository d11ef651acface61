using Core.InputModule.Handlers;

namespace Match3Engine
{
    /// <summary>
    /// The parking place of a lawnmower: it holds the mower in its cell, takes no hits, and hands
    /// taps to the mower. It goes when the mower drives off for good.
    /// </summary>
    public class LawnmowerBlock : Block
    {
        [System.NonSerialized]
        public Lawnmower lawnmower;

        public override bool ProcessMatchIn()
        {
            return true;
        }

        public override bool ProcessMatchNear(int nearId)
        {
            return true;
        }

        public override void TryCrush()
        {
        }

        public override bool OnClick(IHandlerVisitor visitor)
        {
            if (lawnmower)
            {
                visitor.OnClick(lawnmower);
            }
            return true;
        }

        public override bool OnSwap(IHandlerVisitor visitor, Side swapSide)
        {
            if (lawnmower)
            {
                visitor.OnSwap(lawnmower, swapSide);
            }
            return true;
        }

        void Update()
        {
            if (!lawnmower || lawnmower.Activated)
            {
                slot.SetBlock(null);
                FieldAssistant.main.field.blocks[slot.x, slot.y] = 0;
                Destroy(gameObject);
                SlotGravity.Reshading();
            }
        }
    }
}
