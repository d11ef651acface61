using System.Collections.Generic;
using Core.InputModule.Handlers;
using Match3Engine.Builder.Resource;
using UnityEngine;

namespace Match3Engine
{
    /// <summary>
    /// A bottle filled by matches beside it: each match of its current colour pours one unit in.
    /// Once the units of a colour reach the capacity, the next colour of its list follows; when the
    /// last colour is full the bottle is done, counts for the bottle goal and frees its cell.
    /// </summary>
    public class ColorBottle : Block
    {
        [SerializeField]
        private SpriteRenderer _liquidRenderer;
        [SerializeField]
        private SpriteRenderer _labelRenderer;

        private readonly List<int> _colors = new List<int>();
        private int _capacity = 1;
        private int _colorIndex;
        private int _poured;

        public int TargetColor
        {
            get { return _colorIndex < _colors.Count ? _colors[_colorIndex] : -1; }
        }

        public bool Filled
        {
            get { return _colors.Count <= _colorIndex; }
        }

        protected override int CollectId
        {
            get { return 39; }
        }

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

        /// <summary>
        /// targetColors lists colour ids separated by commas, for example "1,3".
        /// </summary>
        public void SetData(int capacity, string targetColors)
        {
            _capacity = Mathf.Max(1, capacity);
            _colors.Clear();
            foreach (string part in (targetColors ?? string.Empty).Split(','))
            {
                int color;
                if (int.TryParse(part.Trim(), out color))
                {
                    _colors.Add(color);
                }
            }
            if (_colors.Count == 0)
            {
                _colors.Add(ChipSet.GetRandomSimpleChipId());
            }
            _colorIndex = 0;
            _poured = 0;
            UpdateSkin();
        }

        public override bool ProcessMatchIn()
        {
            return true;
        }

        public override bool ProcessMatchNear(int nearId)
        {
            if (nearId == TargetColor && eventCountBorn != SessionAssistant.EventCount)
            {
                eventCountBorn = SessionAssistant.EventCount;
                Pour();
            }
            return true;
        }

        /// <summary>
        /// Blasts do not break the bottle.
        /// </summary>
        public override void TryCrush()
        {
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

        void Pour()
        {
            AudioAssistant.Shot("BottleFill");
            if (++_poured < _capacity)
            {
                UpdateSkin();
                return;
            }

            _poured = 0;
            _colorIndex++;
            if (!Filled)
            {
                UpdateSkin();
                return;
            }

            level = 0;
            FieldAssistant.main.field.blocks[slot.x, slot.y] = 0;
            Collect();
            slot.SetBlock(null);
            Destroy(gameObject);
            SlotGravity.Reshading();
        }

        void UpdateSkin()
        {
            ColorBottleResource resource = ResourceManager.GetResource<ColorBottleResource>("Match3/ColorBottleResource");
            if (resource && !Filled)
            {
                _liquidRenderer.sprite = resource.GetLiquid(TargetColor);
                _labelRenderer.sprite = resource.GetLabel(TargetColor);
            }
        }
    }
}
