using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The blocks of the infinity levels event. Each block holds levelsInBlock levels of the key and
/// type below, following on from the previous block; its current level is the player's level of
/// that key.
/// </summary>
[Serializable]
public class InfinityLevelEventPart : EventPart
{
    public Match3Engine.Match3Type type = Match3Engine.Match3Type.Event;
    public string key;
    public int levelsInBlock = 5;

    [NonSerialized] protected List<LevelBlock> m_LevelBlocks = new List<LevelBlock>();

    public override void OnInit()
    {
        GetBlock();
    }

    /// <summary>
    /// The current block, created at the player's level of the key on first use.
    /// </summary>
    public LevelBlock GetBlock()
    {
        if (m_LevelBlocks == null)
        {
            m_LevelBlocks = new List<LevelBlock>();
        }
        int level = MonoSingleton<GameController>.Instance.GetMatch3Data(key, type).level;
        if (m_LevelBlocks.Count == 0)
        {
            m_LevelBlocks.Add(CreateBlock(0, level));
        }
        LevelBlock block = m_LevelBlocks[m_LevelBlocks.Count - 1];
        block.currentLevel = Mathf.Clamp(level, block.minLevel, block.maxLevel);
        return block;
    }

    /// <summary>
    /// Starts the next block where the current one ends.
    /// </summary>
    public void IncreaseStage()
    {
        LevelBlock block = GetBlock();
        m_LevelBlocks.Add(CreateBlock(block.stage + 1, block.maxLevel));
    }

    public override void Save(EventData.SEvent sEvent)
    {
        base.Save(sEvent);
        var infinityEvent = sEvent as EventData.SInfinityEvent;
        if (infinityEvent != null)
        {
            infinityEvent.levelBlocks = new List<LevelBlock>(m_LevelBlocks);
        }
    }

    public override void Load(EventData.SEvent sEvent)
    {
        base.Load(sEvent);
        var infinityEvent = sEvent as EventData.SInfinityEvent;
        if (infinityEvent != null && infinityEvent.levelBlocks != null)
        {
            m_LevelBlocks = new List<LevelBlock>(infinityEvent.levelBlocks);
        }
    }

    private LevelBlock CreateBlock(int stage, int minLevel)
    {
        return new LevelBlock
        {
            stage = stage,
            minLevel = minLevel,
            maxLevel = minLevel + levelsInBlock,
            currentLevel = minLevel,
            blockType = type,
            blockKey = key
        };
    }
}
