namespace Match3Engine.Abilities.Extension
{
    public static class HoneyExtension
    {
        /// <summary>
        /// Redraws the honey borders of the cell and of its four neighbours, after honey came or
        /// went there.
        /// </summary>
        public static void UpdateNearHoney(this Slot slot)
        {
            UpdateBorder(slot);
            foreach (Side side in Utils.straightSides)
            {
                UpdateBorder(slot[side]);
            }
        }

        static void UpdateBorder(Slot slot)
        {
            HoneyAbility honey = slot ? slot.GetAbility<HoneyAbility>() : null;
            if (honey)
            {
                honey.UpdateBorder();
            }
        }
    }
}
