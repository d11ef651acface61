/*
 * Serializable subclass with no members of its own; FUEUseEnergyAction uses it as the type of its
 * data field.
 */
using System;

namespace Match3Engine.FUE
{
    [Serializable]
    public class FUESimpleWithAdditionalItemsStepData : FUEWithAdditionalItemsStepData
    {
    }
}
