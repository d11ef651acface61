/*
 * Plays a first-use tutorial as a sequence of actions and records it as completed once all of them
 * have run. StartTutor looks up the popup and its mask, then starts TutorRoutine only if the named
 * tutorial is not yet saved as completed or repeating is requested. The static fueInProgress
 * points to the running controller and is cleared on save. TutorRoutine waits until the field is
 * shown, then runs each action's scene setup, play, finish condition and scene reset in turn,
 * sending step analytics around each.
 */
using System.Collections;
using Assets.Scripts.Core;
using Match3Engine.FUE;
using UnityEngine;

namespace Match3Engine
{
    public class FUEController : MonoBehaviour
    {
        public static FUEController fueInProgress;
        private string currentFUE;
        public UIMatch3FUEWindow popup;
        public UIFUEMaskController mask;

        public virtual void StartTutor(string currentFUE, FUEMechanic fueMechanic, bool shouldRepeatFUE)
        {
            popup = MonoSingleton<UIMainController>.Instance.GetWindow<UIMatch3FUEWindow>("Match3FUE");
            if (popup) mask = popup.mask;

            // This is cleared first, so a skipped tutorial leaves no controller marked as in
            // progress.
            fueInProgress = null;
            this.currentFUE = currentFUE;
            if (!MonoSingleton<StorageController>.Instance.data.fueData.IsFueCompleted(currentFUE) || shouldRepeatFUE)
            {
                fueInProgress = this;
                StartCoroutine(TutorRoutine(fueMechanic));
            }
        }

        private IEnumerator TutorRoutine(FUEMechanic fueMechanic)
        {
            yield return new WaitUntil(() => MonoSingleton<FieldCamera>.Instance.IsFieldShown);
            
            for (int i = 0; i < fueMechanic.actions.Count; i++)
            {
                var action = fueMechanic.actions[i];
                action.SetSceneBeforAction();
                MonoSingleton<AnalyticsController>.Instance.TutorialStep($"{currentFUE}_step_{i + 1}_started");
                yield return StartCoroutine(action.PlayAction());
                yield return StartCoroutine(action.GetActionFinishCondition().Wait());
                yield return StartCoroutine(action.SetSceneDefault(0.5f));
                MonoSingleton<AnalyticsController>.Instance.TutorialStep($"{currentFUE}_step_{i + 1}_finished");
            }
            
            SaveTutor();
        }

        protected virtual void SaveTutor()
        {
            MonoSingleton<StorageController>.Instance.data.fueData.SaveFue(currentFUE);
            fueInProgress = null;
        }
    }
}
