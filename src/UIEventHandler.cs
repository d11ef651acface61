/*
 * Empty base type for the components that UIEventSystem holds and dispatches calls to.
 */
using UnityEngine;

public abstract class UIEventHandler : MonoBehaviour 
{
}
