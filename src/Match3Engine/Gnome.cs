using UnityEngine;

namespace Match3Engine
{
    /// <summary>
    /// A hidden picture lying under the grass of the cells from (startX, startY) to (endX, endY).
    /// It is collected once no grass is left over it.
    /// </summary>
    public class Gnome : MonoBehaviour
    {
        public int startX;
        public int startY;
        public int endX;
        public int endY;

        public bool Collected { get; private set; }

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

        public void Initialize(int fromX, int fromY, int toX, int toY)
        {
            startX = fromX;
            startY = fromY;
            endX = toX;
            endY = toY;
            transform.position = (FieldAssistant.main.SlotPosition(fromX, fromY) + FieldAssistant.main.SlotPosition(toX, toY)) * 0.5f;
        }

        public bool IsUncovered()
        {
            for (int x = startX; x <= endX; x++)
            {
                for (int y = startY; y <= endY; y++)
                {
                    if (FieldAssistant.main.GetJelly(x, y))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Hands the picture to the level logic for the picture goal; the goal takes it away.
        /// </summary>
        public void Collect()
        {
            if (Collected)
            {
                return;
            }
            Collected = true;
            FieldAssistant.main.RemoveCachedItem(this);
            AudioAssistant.Shot("GnomeFound");
            SessionAssistant.logic.Collect(new CollectItemData
            {
                id = (int)FieldAssistant.ElementsIds.PHOTO,
                item = transform,
                bornPos = transform.position,
                prefabName = "GnomeCollectEffect",
                upScale = 1.2f
            });
        }
    }
}
