using UnityEngine;

namespace Core.InputModule.InputAdapter
{
    /// <summary>
    /// Takes the raw pointer of a device: where it went down, moved and came up.
    /// </summary>
    public interface IDeviceInputAdapter
    {
        void OnPointerDown(Vector3 position);

        void OnPointerMove(Vector3 position);

        void OnPointerUp(Vector3 position);
    }
}
