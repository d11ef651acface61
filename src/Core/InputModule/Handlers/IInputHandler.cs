using Match3Engine;
using UnityEngine;

namespace Core.InputModule.Handlers
{
    /// <summary>
    /// What the pointer can press on the board. Each call is given the active visitor, which
    /// decides what the press means.
    /// </summary>
    public interface IInputHandler
    {
        void OnPointerDown(IHandlerVisitor visitor);

        void OnPointerUp(IHandlerVisitor visitor);

        void OnPointerMove(IHandlerVisitor visitor, Vector3 position);

        void OnPointerSwap(IHandlerVisitor visitor, Side swapSide);

        void OnPointerClick(IHandlerVisitor visitor);
    }
}
