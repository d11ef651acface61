/*
 * Scales one chip id's spawn probability by a fixed coefficient through the static ChipSet and
 * logs the values before and after. Clone returns a new command with the same id and coefficient.
 * Undo does nothing, so a correction is never reverted through this command.
 */
using Match3Engine.Core.Command;

using UnityEngine;

namespace Match3Engine.Analyzing.Commands
{
    public class CorrectBerryWeightCommand : ISolution, ICommand
    {
        int _berryId;
        float _coef;

        public CorrectBerryWeightCommand(int berryId, float coef)
        {
            this._berryId = berryId;
            this._coef = coef;
        }

        public void Do()
        {
            float current = ChipSet.GetProbability(this._berryId);
            // With coefficient 1.5, a probability of 0.2 becomes 0.3.
            float updated = this._coef * current;
            ChipSet.SetProbability(this._berryId, updated);

            UnityEngine.Debug.LogFormat("CorrectBerryWeightCommand: id - {0}, coef - {1}, {2} -> {3}", this._berryId.ToString(), this._coef.ToString(), current.ToString(), updated.ToString());
        }

        public void Undo()
        {
        }

        public ISolution Clone()
        {
            return new Match3Engine.Analyzing.Commands.CorrectBerryWeightCommand(this._berryId, this._coef);
        }
    }
}
