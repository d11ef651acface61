/*
 * Block spanning width by height slots, anchored at its slot and extending right in x and down in
 * y. Initialize saves each covered slot's gravity and its chip's lock flags into _defData, then
 * turns gravity off, locks the chips and writes the level into the field's block map. Each
 * distinct event count removes one level. At zero, ResetBlockArea restores the saved flags and
 * clears the block and the map, and the block is destroyed after SlotGravity.Reshading.
 */
using UnityEngine;
using Match3Engine.ObjectPool;

namespace Match3Engine
{
	public class MultiBlock : Block
	{
		struct ChipDefData
		{
			public bool swapChipLock;
			public bool matchChipLock;
			public bool gravityChipLock;
			public bool replaceChipLock;

			public bool gravitySlotLock;
		}

		public int width;
		public int height;

		ChipDefData[] _defData;

		public override void Initialize()
		{
			eventCountBorn = SessionAssistant.EventCount;

			sr= GetComponent<SpriteRenderer>();
            // Level 1 uses sprites[0], so the level must lie between 1 and sprites.Length.
            sr.sprite = sprites[level - 1];

			// get matrix
			_defData = new ChipDefData[GetArea()];

            SetBlockArea();
		}

		public override bool ProcessMatchIn()
		{
			// Matches inside or next to the block never affect it; within this class only TryCrush
			// removes levels.
			return false;
		}

		public override bool ProcessMatchNear(int nearId)
		{
			return false;
		}

		public override void TryCrush()
		{
			// A cleared block, or a second hit in the same event count, is ignored.
			if (level <= 0 || eventCountBorn == SessionAssistant.EventCount)
			{
				return;
			}

			eventCountBorn = SessionAssistant.EventCount;
			Crush();
		}

		void Crush()
		{
			PoolManager pool = SessionAssistant.main.Pool;
			pool.Pop("BlockCrush", new AutoPushParticleEffect.Memento()
			{
				position = transform.position,
				rotation = Quaternion.identity,
			});

			AudioAssistant.Shot("BlockCrush");

			--level;

			if (level == 0)
			{
				ResetBlockArea();

				SlotGravity.Reshading();
				Destroy(gameObject);
			}
            else
			{
				// Remaining levels are written back over the whole area of the block map.
				SetLevelArea(level);

                sr.sprite = sprites[level - 1];
			}
		}

		public int GetArea()
		{
			return width * height;
		}

        public void SetLevelArea(int levelValue)
		{
			for (int widthIt = 0; widthIt < width; widthIt++)
			{
				for (int heightIt = 0; heightIt < height; heightIt++)
				{
					Slot newSlot = FieldAssistant.main.GetSlot(slot.x + widthIt, slot.y - heightIt);
					if (newSlot)
					{
						FieldAssistant.main.field.blocks[slot.x + widthIt, slot.y - heightIt] = levelValue;
					}
				}
			}
		}

		void SetBlockArea()
		{
			for (int widthIt = 0; widthIt < width; widthIt++)
			{
				for (int heightIt = 0; heightIt < height; heightIt++)
				{
					Slot newSlot = FieldAssistant.main.GetSlot(slot.x + widthIt, slot.y - heightIt);
					if (newSlot)
					{
						// Cells are stored column by column: with width 2 and height 3, cell (1,
						// 2) lands at 1 * 3 + 2 = 5.
						_defData[widthIt * height + heightIt].gravitySlotLock = newSlot.gravity;
						newSlot.gravity = false;

						newSlot.SetBlock(this);
						var chip = newSlot.GetChip();
						if (chip)
						{
							_defData[widthIt * height + heightIt].gravityChipLock = chip.LockGravity;
							_defData[widthIt * height + heightIt].matchChipLock = chip.LockMatch;
							_defData[widthIt * height + heightIt].replaceChipLock = chip.LockReplace;
							_defData[widthIt * height + heightIt].swapChipLock = chip.LockSwap;

							chip.LockGravity = true;
							chip.LockMatch = true;
							chip.LockReplace = true;
							chip.LockSwap = true;
						}
                        FieldAssistant.main.field.blocks[slot.x + widthIt, slot.y - heightIt] = level;
                    }
				}
			}
		}

		void ResetBlockArea()
		{
			for (int widthIt = 0; widthIt < width; widthIt++)
			{
				for (int heightIt = 0; heightIt < height; heightIt++)
				{
					Slot newSlot = FieldAssistant.main.GetSlot(slot.x + widthIt, slot.y - heightIt);
					// Slots that GetSlot doesn't return were never saved or locked, and are
					// skipped the same way here.
					if (newSlot)
					{
						ChipDefData def = _defData[widthIt * height + heightIt];

						newSlot.gravity = def.gravitySlotLock;
						newSlot.SetBlock(null);
						var chip = newSlot.GetChip();
						if (chip)
						{
							chip.LockGravity = def.gravityChipLock;
							chip.LockMatch = def.matchChipLock;
							chip.LockReplace = def.replaceChipLock;
							chip.LockSwap = def.swapChipLock;
						}
                        // level is 0 when this runs from Crush, so the area is cleared in the
                        // block map.
                        FieldAssistant.main.field.blocks[slot.x + widthIt, slot.y - heightIt] = level;
                    }
				}
			}
		}
	}
}
