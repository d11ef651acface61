using System;
using System.Collections;
using Match3Engine.Core.EventSystem;
using Match3Engine.Explosions;
using Match3Engine.Extension;
using UnityEngine;

namespace Match3Engine
{
    /// <summary>
    /// Moves on the board that are animated: the player's swap of two neighbours, and items
    /// flying along a curve (coins, energy, a new rainbow).
    /// </summary>
    public class AnimationAssistant : MonoBehaviour
    {
        const float SwapDuration = 0.2f;

        public static AnimationAssistant main;

        /// <summary>
        /// When set (by a tutorial step), only swaps it accepts may be made.
        /// </summary>
        public Func<Chip, Chip, bool> SwapChecker;

        void Awake()
        {
            main = this;
        }

        void OnDestroy()
        {
            if (main == this)
            {
                main = null;
            }
        }

        /// <summary>
        /// Swaps the chip with its neighbour on side. A swap that makes no line (and sets off no
        /// rainbow and joins no two bombs) goes back; otherwise it costs a move.
        /// </summary>
        public void SwapChipTo(Chip chip, Side side)
        {
            SessionAssistant session = SessionAssistant.main;
            if (!chip || !chip.parentSlot || !session || !session.CanIMatch())
            {
                return;
            }

            Slot from = chip.parentSlot.slot;
            Slot to = from[side];
            if (!to || Blocked(from, side))
            {
                return;
            }

            Chip other = to.GetChip();
            if (!other || !from.SwapUnlocked() || !to.SwapUnlocked() || !chip.SwapUnlocked() || !other.SwapUnlocked())
            {
                return;
            }

            if (SwapChecker != null && !SwapChecker(chip, other))
            {
                return;
            }

            StartCoroutine(SwapRoutine(chip, other));
        }

        /// <summary>
        /// Flies item to target along a curve bent toward side; returns the flight time. speed is
        /// in units per second.
        /// </summary>
        public float CollectCoinFlyTo(Transform item, Vector3 target, Vector3 side, float speed)
        {
            Vector3 start = item.position;
            float duration = Mathf.Max(0.3f, (Vector3.Distance(start, target) + side.magnitude) / speed);
            StartCoroutine(FlyRoutine(item, start, start + side, target, duration, item.localScale, item.localScale, item.localScale));
            return duration;
        }

        /// <summary>
        /// Flies a new rainbow to target along a curve bent toward side, growing from startScale
        /// to peakScale halfway and shrinking to endScale; returns the flight time, at least
        /// minDuration.
        /// </summary>
        public float NewRainbowFlyTo(Transform item, Vector3 target, Vector3 side, float startScale, float endScale, float peakScale, float minDuration, float speed)
        {
            Vector3 start = item.position;
            float duration = Mathf.Max(minDuration, (Vector3.Distance(start, target) + side.magnitude) / speed);
            StartCoroutine(FlyRoutine(item, start, start + side, target, duration, Vector3.one * startScale, Vector3.one * peakScale, Vector3.one * endScale));
            return duration;
        }

        static bool Blocked(Slot from, Side side)
        {
            switch (side)
            {
                case Side.Top:
                    return from.topWall;
                case Side.Bottom:
                    return from.bottomWall;
                case Side.Left:
                    return from.leftWall;
                case Side.Right:
                    return from.rightWall;
                default:
                    return true;
            }
        }

        IEnumerator SwapRoutine(Chip a, Chip b)
        {
            SessionAssistant session = SessionAssistant.main;
            session.swapping = true;
            session.animate++;
            a.swapping = b.swapping = true;
            a.swappingAnim = b.swappingAnim = true;

            AudioAssistant.Shot("Swap");

            SlotForChip slotA = a.parentSlot;
            SlotForChip slotB = b.parentSlot;
            yield return StartCoroutine(MoveRoutine(a, b, slotB.transform.position, slotA.transform.position));
            Exchange(a, b, slotA, slotB);
            a.swappingAnim = b.swappingAnim = false;

            bool valid = Combine(a, b);
            if (!valid)
            {
                valid = session.HasSolutionWith(a, b);
            }

            if (valid)
            {
                session.OnSwapDone(a, b);
            }
            else
            {
                AudioAssistant.Shot("SwapBack");
                a.swappingAnim = b.swappingAnim = true;
                yield return StartCoroutine(MoveRoutine(a, b, slotA.transform.position, slotB.transform.position));
                Exchange(a, b, slotB, slotA);
                a.swappingAnim = b.swappingAnim = false;
            }

            a.swapping = b.swapping = false;
            session.animate--;
            session.swapping = false;
        }

        /// <summary>
        /// Sets off what two swapped power-ups do together: a rainbow fires on the colour of the
        /// other chip (on everything for two rainbows), two bombs blow as one. Returns whether the
        /// swap did that.
        /// </summary>
        static bool Combine(Chip a, Chip b)
        {
            Rainbow rainbowA = a.GetComponent<Rainbow>();
            Rainbow rainbowB = b.GetComponent<Rainbow>();
            if (rainbowA && rainbowB)
            {
                rainbowA.ActivateForAll();
                rainbowB.ActivateForAll();
                return true;
            }
            if (rainbowA || rainbowB)
            {
                Rainbow rainbow = rainbowA ? rainbowA : rainbowB;
                Chip other = rainbowA ? b : a;
                rainbow.ActivateWith(other);
                return true;
            }

            Bomb bombA = a as Bomb;
            Bomb bombB = b as Bomb;
            if (bombA && bombB)
            {
                MixExplosion mix = new MixExplosion(bombB.Radius, bombA.Radius);
                bombB.SetExplosion(mix);
                bombA.ParentRemove();
                Destroy(bombA.gameObject);
                bombB.Explode();
                return true;
            }
            return false;
        }

        static void Exchange(Chip a, Chip b, SlotForChip slotA, SlotForChip slotB)
        {
            slotA.chip = b;
            b.parentSlot = slotA;
            slotB.chip = a;
            a.parentSlot = slotB;
        }

        static IEnumerator MoveRoutine(Chip a, Chip b, Vector3 targetA, Vector3 targetB)
        {
            Vector3 startA = a.transform.position;
            Vector3 startB = b.transform.position;
            float time = 0f;
            while (time < SwapDuration)
            {
                time += Time.deltaTime;
                float k = Mathf.Clamp01(time / SwapDuration);
                float t = k * k * (3f - 2f * k);
                if (a)
                {
                    a.transform.position = Vector3.Lerp(startA, targetA, t);
                }
                if (b)
                {
                    b.transform.position = Vector3.Lerp(startB, targetB, t);
                }
                yield return null;
            }
            if (a)
            {
                a.transform.position = targetA;
            }
            if (b)
            {
                b.transform.position = targetB;
            }
        }

        static IEnumerator FlyRoutine(Transform item, Vector3 start, Vector3 control, Vector3 target, float duration, Vector3 startScale, Vector3 peakScale, Vector3 endScale)
        {
            float time = 0f;
            while (time < duration && item)
            {
                time += Time.deltaTime;
                float t = Mathf.Clamp01(time / duration);
                float u = 1f - t;
                item.position = u * u * start + 2f * u * t * control + t * t * target;
                item.localScale = t < 0.5f ? Vector3.Lerp(startScale, peakScale, t * 2f) : Vector3.Lerp(peakScale, endScale, (t - 0.5f) * 2f);
                yield return null;
            }
            if (item)
            {
                item.position = target;
                item.localScale = endScale;
            }
        }
    }
}
