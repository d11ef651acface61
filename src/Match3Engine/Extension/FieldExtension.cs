/*
 * Extension helpers on FieldAssistant that read its item cache for Rainbow and Bomb powerups.
 * PowerupsOnField reports whether either kind is cached. The two Set methods append to a caller's
 * list only those powerups that are ready to activate.
 */
using System.Collections.Generic;
using UnityEngine;
using Match3Engine.Abilities;

namespace Match3Engine.Extension
{
    public static class FieldExtension
    {
        public static bool PowerupsOnField(this FieldAssistant assistant)
        {
            return assistant.HasCachedItems(typeof(Rainbow)) || assistant.HasCachedItems(typeof(Bomb));
        }

        /// <summary>
        /// Appends to the caller's list and never clears it. A rainbow is added only if its chip
        /// has a slot, that slot has no block, no HoneyAbility and no BlockAbility, and the chip's
        /// own ability list is empty.
        /// </summary>
        public static void SetRainbowsForActivate(this FieldAssistant assistant, ref List<Chip> result)
        {
            List<MonoBehaviour> rainbows = FieldAssistant.main.GetCachedItems(typeof(Rainbow));
            if (null != rainbows && 0 < rainbows.Count)
            {
                for (int i = 0; i < rainbows.Count; i++)
                {
                    Chip ch = ((Rainbow)rainbows[i]).GetChip();
                    if (null != ch.parentSlot)
                    {
                        Slot slot = ch.parentSlot.slot;
                        if (null == slot.GetBlock() && null == slot.GetAbility<HoneyAbility>()
                            && null == slot.GetAbility<BlockAbility>() && ch.EmptyAbilityList)
                            result.Add(ch);
                    }
                }
            }
        }

        /// <summary>
        /// Same filter as for rainbows, applied to cached Bomb chips directly.
        /// </summary>
        public static void SetBombsForActivate(this FieldAssistant assistant, ref List<Chip> result)
        {
            List<MonoBehaviour> bombs = FieldAssistant.main.GetCachedItems(typeof(Bomb));
            if (null != bombs && 0 < bombs.Count)
            {
                for (int i = 0; i < bombs.Count; i++)
                {
                    Chip bomb = (Bomb)bombs[i];
                    if (null != bomb.parentSlot)
                    {
                        Slot slot = bomb.parentSlot.slot;
                        if (null == slot.GetBlock() && null == slot.GetAbility<HoneyAbility>()
                            && null == slot.GetAbility<BlockAbility>() && bomb.EmptyAbilityList)
                            result.Add(bomb);
                    }
                }
            }
        }
    }
}
