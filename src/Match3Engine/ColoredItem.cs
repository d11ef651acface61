/*
 * Keeps a list of colour ids and an index into it. A near match of the current colour, or any
 * blast, moves the index on at most once per session event, by comparing against
 * SessionAssistant.EventCount. Passing the last colour starts a coroutine that marks the chip as
 * being destroyed and gives it to the level logic to collect. When it is not collected, the
 * coroutine plays the crush animation instead, and then the chip is removed.
 */
using System.Collections;
using System.Collections.Generic;
using Core.InputModule.Handlers;
using Match3Engine.Builder.Resource;
using Match3Engine.Core.Ability.Interact;
using UnityEngine;

namespace Match3Engine
{
    /// <summary>
    /// An item that wants a row of colours: a match of its current colour beside it, or a blast,
    /// moves it to the next colour, and after the last one it is collected. The hammer changes its
    /// colour to the next one.
    /// </summary>
    public class ColoredItem : Chip
    {
        [SerializeField]
        private SpriteRenderer _bodyRenderer;

        private readonly List<int> _colors = new List<int>();
        private int _colorIndex;
        /// <summary>
        /// Event count of the last colour change; set in Initialize, so the event that placed the
        /// item cannot change its colour.
        /// </summary>
        private int _eventCountBorn;
        /// <summary>
        /// Set when collection starts; after that, ChangeColor refuses.
        /// </summary>
        private bool _collected;

        public int TargetColor
        {
            get { return _colorIndex < _colors.Count ? _colors[_colorIndex] : -1; }
        }

        protected override void Awake()
        {
            base.Awake();
            FieldAssistant.main.CacheItem(this);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (FieldAssistant.main)
            {
                FieldAssistant.main.RemoveCachedItem(this);
            }
        }

        /// <summary>
        /// targetColors lists colour ids separated by commas, for example "0,4,2".
        /// </summary>
        public void Initialize(string targetColors)
        {
            chipType = "ColoredItem";
            LockMatch = true;
            LockReplace = true;
            _eventCountBorn = SessionAssistant.EventCount;
            _colors.Clear();
            // Parts that are not integers are skipped: " 0, x,4" gives [0, 4]. An empty list gives
            // TargetColor -1, and the first change collects the item.
            foreach (string part in (targetColors ?? string.Empty).Split(','))
            {
                int color;
                if (int.TryParse(part.Trim(), out color))
                {
                    _colors.Add(color);
                }
            }
            _colorIndex = 0;
            UpdateSkin();
        }

        /// <summary>
        /// Moves to the next colour of the row, collecting the item after the last.
        /// </summary>
        public bool ChangeColor()
        {
            if (_collected)
            {
                return false;
            }
            _colorIndex++;
            // Example with "0,4,2": the index goes to 1, then 2, and the third change reaches 3,
            // which is past the last colour, so the item is collected.
            if (_colors.Count <= _colorIndex)
            {
                StartCoroutine(CollectRoutine());
            }
            else
            {
                UpdateSkin();
            }
            return true;
        }

        protected override bool DoClick(IHandlerVisitor visitor)
        {
            visitor.OnClick(this);
            return true;
        }

        protected override bool DoSwap(IHandlerVisitor visitor, Side swapSide)
        {
            visitor.OnSwap(this, swapSide);
            return true;
        }

        protected override bool DoMatchNear(int nearId)
        {
            if (nearId == TargetColor && _eventCountBorn != SessionAssistant.EventCount)
            {
                _eventCountBorn = SessionAssistant.EventCount;
                return ChangeColor();
            }
            // A near match of another colour, or a second one in the same event, returns false and
            // leaves the item as it is.
            return false;
        }

        protected override bool DoExplode(Explosion type)
        {
            if (_eventCountBorn != SessionAssistant.EventCount)
            {
                _eventCountBorn = SessionAssistant.EventCount;
                return ChangeColor();
            }
            // A second blast in the same event is taken (true) without another colour change.
            return true;
        }

        IEnumerator CollectRoutine()
        {
            _collected = true;
            // Marked as being destroyed so that Update no longer moves it and DestroyChip ignores
            // it.
            destroing = true;
            // The session's matching counter is held until the item leaves the field.
            SessionAssistant.main.matching++;

            bool collecting = SessionAssistant.logic.Collect(new CollectItemData
            {
                id = id,
                item = transform,
                bornPos = transform.position,
                prefabName = "ColoredItemCollectEffect",
                upScale = 1f
            });
            if (!collecting)
            {
                animations.PlayDestroyAnimation(animController);
                AudioAssistant.Shot("ChipCrush");
                // Waits for the crush animation to finish; when the item is collected, it is
                // removed in the same frame.
                yield return new WaitWhile(() => animController.isPlaying);
            }

            SessionAssistant.main.matching--;
            ParentRemove();
            Destroy(gameObject);
        }

        void UpdateSkin()
        {
            ColoredItemResource resource = ResourceManager.GetResource<ColoredItemResource>("Match3/ColoredItemResource");
            // The skin stays as it is when the resource is missing or the index is past the last
            // colour.
            if (resource && 0 <= TargetColor)
            {
                _bodyRenderer.sprite = resource.GetSpriteByID(TargetColor);
            }
        }
    }
}
