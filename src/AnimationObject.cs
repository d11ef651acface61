using CharacterSystem;
using UnityEngine;

/// <summary>
/// An animated object of the zoo scene that cutscene nodes find by ObjectName, the way they find
/// characters.
/// </summary>
public class AnimationObject : MonoBehaviour
{
    public string ObjectName;

    private MovementController _movementController;
    private CharacterAnimController _animController;

    public MovementController MovementController
    {
        get
        {
            if (_movementController == null)
                _movementController = GetComponent<MovementController>();
            return _movementController;
        }
    }

    public CharacterAnimController AnimController
    {
        get
        {
            if (_animController == null)
                _animController = GetComponent<CharacterAnimController>();
            return _animController;
        }
    }

    private void Start()
    {
        if (string.IsNullOrEmpty(ObjectName))
            ObjectName = name;
        MonoSingleton<GameController>.Instance.AddAnimationObject(this);
    }
}
