/*
 * A single numbered attach spot. Attach parents a target here and tweens it to the spot's origin
 * over one second. Detach releases it to the scene root and tweens it to a world position, but
 * only for the target that was last attached.
 */
using DG.Tweening;
using UnityEngine;

namespace CharacterSystem.Attach
{
    public class AttachPoint : MonoBehaviour
    {
        public int id;
        protected Transform m_Target;
        public Ease ease = Ease.Linear;
        
        public void Attach(Transform target)
        {
            m_Target = target;
            target.SetParent(transform);
            target.DOLocalMove(Vector3.zero, 1).SetEase(ease);
        }

        public void Detach(Transform target, Vector3 position)
        {
            // Any target other than the one stored by Attach is ignored; m_Target is not cleared
            // after detaching.
            if (m_Target == target)
            {
                m_Target.SetParent(null);
                m_Target.DOMove(position, 1).SetEase(ease);
            }
        }
    }
}
