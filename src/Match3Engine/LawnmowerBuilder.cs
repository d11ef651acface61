/*
 * Parts a lawnmower is drawn from. SpriteComponent wraps one SpriteRenderer and shows it through
 * its own transform: localRotation gives the driving direction, and localScale gives the mirror
 * and the fill. LawnmowerBottle and LawnmowerBlade hold inspector-assigned SpriteComponents,
 * return them unchanged (possibly null), and show or hide their whole GameObject.
 */
using UnityEngine;

namespace Match3Engine
{
    /// <summary>
    /// The parts a lawnmower is drawn with.
    /// </summary>
    public static class LawnmowerBuilder
    {
        /// <summary>
        /// One sprite of the mower, turned to the way the mower drives (its art points up).
        /// </summary>
        public class SpriteComponent : MonoBehaviour
        {
            private SpriteRenderer _renderer;
            /// <summary>
            /// Fill starts full and flip off. localScale is not touched until SetFilled or SetFlip
            /// first runs.
            /// </summary>
            private float _filled = 1f;
            private bool _flip;

            /// <summary>
            /// Uses the object's existing SpriteRenderer, adds one when there is none, and caches
            /// it, so callers never get null.
            /// </summary>
            private SpriteRenderer Renderer
            {
                get
                {
                    if (!_renderer)
                    {
                        _renderer = GetComponent<SpriteRenderer>();
                    }
                    if (!_renderer)
                    {
                        _renderer = gameObject.AddComponent<SpriteRenderer>();
                    }
                    return _renderer;
                }
            }

            public void SetSprite(Sprite sprite)
            {
                Renderer.sprite = sprite;
            }

            public void SetDirection(MoveDirection direction)
            {
                // Up and any other value give 0°, and Down gives 180°. Left is +90°
                // (counter-clockwise about z) and Right is -90°, turning the upward-drawn art.
                // Each call replaces the earlier rotation instead of adding to it.
                float angle;
                switch (direction)
                {
                    case MoveDirection.Down:
                        angle = 180f;
                        break;
                    case MoveDirection.Left:
                        angle = 90f;
                        break;
                    case MoveDirection.Right:
                        angle = -90f;
                        break;
                    default:
                        angle = 0f;
                        break;
                }
                transform.localRotation = Quaternion.Euler(0f, 0f, angle);
            }

            /// <summary>
            /// Shows the part filled to amount (0 to 1) along its length.
            /// </summary>
            public void SetFilled(float amount)
            {
                // Clamped to 0..1, so 1.5 acts as 1 and -0.2 as 0. At 0 the part has zero height.
                _filled = Mathf.Clamp01(amount);
                UpdateScale();
            }

            public void SetFlip(bool flip)
            {
                _flip = flip;
                UpdateScale();
            }

            private void UpdateScale()
            {
                // Fill and flip share localScale, so each setter rebuilds the whole vector: flip
                // on with fill 0.5 gives (-1, 0.5, 1). Any other scale set on this transform is
                // overwritten, and the fill shrinks toward the sprite's pivot.
                transform.localScale = new Vector3(_flip ? -1f : 1f, _filled, 1f);
            }
        }

        /// <summary>
        /// The bottle the mower fills before it starts: liquid behind glass.
        /// </summary>
        public class LawnmowerBottle : MonoBehaviour
        {
            [SerializeField] private SpriteComponent _liquid;
            [SerializeField] private SpriteComponent _glass;

            public SpriteComponent GetLiquid()
            {
                return _liquid;
            }

            public SpriteComponent GetGlass()
            {
                return _glass;
            }

            public void Show()
            {
                // Activating or deactivating the GameObject also shows or hides both child parts
                // with it.
                gameObject.SetActive(true);
            }

            public void Hide()
            {
                gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// The blade shown while the mower drives.
        /// </summary>
        public class LawnmowerBlade : MonoBehaviour
        {
            [SerializeField] private SpriteComponent _blade;
            [SerializeField] private SpriteComponent _bladeOver;
            [SerializeField] private SpriteComponent _rivet;

            public SpriteComponent GetBlade()
            {
                return _blade;
            }

            public SpriteComponent GetBladeOver()
            {
                return _bladeOver;
            }

            public SpriteComponent GetRivet()
            {
                return _rivet;
            }

            public void Show()
            {
                // The blade, its overlay and the rivet are shown or hidden together as one object.
                gameObject.SetActive(true);
            }

            public void Hide()
            {
                gameObject.SetActive(false);
            }
        }
    }
}
