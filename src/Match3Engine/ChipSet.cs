/*
 * A static facade over one IChipset implementation that is created on first access. The
 * constructor picks the implementation from the chipset setting of the level data loaded at that
 * moment. Default and unrecognised values get WeightCustomChipset, DefaultUpgrade gets
 * WeightChipset and CountWeight gets CountWeightChipset. Every static method forwards to the
 * current implementation, and SetChipset swaps that implementation in place. Clear empties the
 * implementation and drops the instance, so the next call builds a new one from whichever level
 * data is then current.
 */
using Match3Engine.Core.Chipset;

using UnityEngine;


namespace Match3Engine
{
    public class ChipSet
    {
        IChipset _chipsetImpl;

        /// <summary>
        /// Shared by all static calls; null until first access or after Clear.
        /// </summary>
        static ChipSet _instance;


        private ChipSet()
        {
            // Reads LevelLoadController.currFieldData at construction, so that data must be set
            // before the first ChipSet call.
            switch (LevelLoadController.currFieldData.chipset)
            {
                case Match3Level.FieldData.ChipsetVersion.Default:
                {
                    Debug.LogFormat("Level {0} chanset {1}...",  LevelLoadController.CurrentLevel.ToString(), Match3Level.FieldData.ChipsetVersion.Default.ToString());
                    _chipsetImpl = new Match3Engine.Core.Chipset.WeightCustomChipset();   
                }
                break;
                case Match3Level.FieldData.ChipsetVersion.DefaultUpgrade:
                {
                    Debug.LogFormat("Level {0} chanset {1}...", LevelLoadController.CurrentLevel.ToString(), Match3Level.FieldData.ChipsetVersion.DefaultUpgrade.ToString());
                    _chipsetImpl = new Match3Engine.Core.Chipset.WeightChipset();
                }
                break;
                case Match3Level.FieldData.ChipsetVersion.CountWeight:
                {
                    Debug.LogFormat("Level {0} chanset {1}...", LevelLoadController.CurrentLevel.ToString(), Match3Level.FieldData.ChipsetVersion.CountWeight.ToString());
                    _chipsetImpl = new Match3Engine.Core.Chipset.CountWeightChipset();
                }
                break;
                // Unrecognised values log the Default name and use the same implementation as
                // Default.
                default:
                {
                    Debug.LogFormat("Level {0} chanset {1}...",  LevelLoadController.CurrentLevel.ToString(), Match3Level.FieldData.ChipsetVersion.Default.ToString());
                    _chipsetImpl = new Match3Engine.Core.Chipset.WeightCustomChipset();
                }
                break;
            }
        }

        private static ChipSet Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ChipSet();
                }

                return _instance;
            }
        }

        public static void SetChipset(IChipset chipset)
        {
            // Going through Instance builds the default implementation first if none exists, and
            // it is then replaced here.
            Instance._chipsetImpl = chipset;
        }

        public static IChipset GetChipset()
        {
            return Instance._chipsetImpl;
        }

        public static void AddChip(int num, int probability)
        {
            Instance._chipsetImpl.AddChip(num, probability);
        }
        
        public static void AddExtraChip(int num, int probability) {
            Instance._chipsetImpl.AddExtraChip(num, probability);
        }

        public static void RemoveChip(int num)
        {
            Instance._chipsetImpl.RemoveChip(num);
        }

        public static bool HasChip(int num)
        {
            return Instance._chipsetImpl.HasChip(num);
        }

        public static float GetProbability(int num)
        {
            return Instance._chipsetImpl.GetProbability(num);
        }

        public static void SetProbability(int num, float probability)
        {
            Instance._chipsetImpl.SetProbability(num, probability);
        }

        public static void Clear()
        {
            // Clearing runs before the instance is dropped. Calling Clear with no instance first
            // builds one from the current level data and then clears it.
            Instance._chipsetImpl.Clear();
            _instance = null;
        }

        public static int GetRandomChipId()
        {
            return Instance._chipsetImpl.GetRandomChipId();
        }
        
        public static int GetRandomSimpleChipId() {
            return Instance._chipsetImpl.GetRandomSimpleChipId();
        }

        public static void OnCreate(int num)
        {
            // Creation and destruction counts reach only CountWeightChipset; other implementations
            // ignore them.
            CountWeightChipset cs = Instance._chipsetImpl as CountWeightChipset;
            if (cs != null)
            {
                cs.OnCreate(num);
            }
        }

        public static void OnDestroy(int num)
        {
            CountWeightChipset cs = Instance._chipsetImpl as CountWeightChipset;
            if (cs != null)
            {
                cs.OnDestroy(num);
            }
        }
    }
}
