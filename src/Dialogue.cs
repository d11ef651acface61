/*
 * Asset that holds a dialogue as an ordered array of stages.
 */
using Assets.Scripts.Cutscene;
using UnityEngine;

public class Dialogue : ScriptableObject
{
    public DialogueStage[] stages;
}
