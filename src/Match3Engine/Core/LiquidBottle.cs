using System;
using UnityEngine;

namespace Match3Engine.Core
{
    /// <summary>
    /// Liquid that rises toward the poured amount at ProccesSpeed units a second. OnProccesing
    /// follows the level while it moves; OnFilled comes once the level reaches Capacity, OnEmptied
    /// when it is back at zero.
    /// </summary>
    public class LiquidBottle : MonoBehaviour, ILiquidBottle
    {
        public event Action<LiquidBottle> OnFilled;
        public event Action<LiquidBottle> OnProccesing;
        public event Action<LiquidBottle> OnEmptied;

        private float _poured;
        private float _reserved;
        private float _progress;

        public float Capacity { get; set; }

        public float ProccesSpeed { get; set; }

        public bool Filled
        {
            get { return 0f < Capacity && Capacity <= _progress; }
        }

        public bool Emptied
        {
            get { return _progress <= 0f; }
        }

        /// <summary>
        /// Reserved and poured liquid together fill the bottle.
        /// </summary>
        public bool FullReserve
        {
            get { return Capacity <= _poured + _reserved; }
        }

        public bool EmptyReserve
        {
            get { return _reserved <= 0f; }
        }

        public float ReservedCapacity
        {
            get { return _reserved; }
        }

        public float FillingProgress
        {
            get { return _progress; }
        }

        /// <summary>
        /// The level the liquid is rising to.
        /// </summary>
        public float FillingProgressLimit
        {
            get { return _poured; }
        }

        public void ReserveCapacity(float amount)
        {
            _reserved = Mathf.Clamp(_reserved + amount, 0f, Mathf.Max(0f, Capacity - _poured));
        }

        /// <summary>
        /// Pours amount, taking it from the reserve first.
        /// </summary>
        public void FillIn(float amount)
        {
            _reserved = Mathf.Max(0f, _reserved - amount);
            _poured = Mathf.Clamp(_poured + amount, 0f, Capacity);
        }

        void Update()
        {
            if (_progress == _poured)
            {
                return;
            }

            bool wasFilled = Filled;
            _progress = Mathf.MoveTowards(_progress, _poured, ProccesSpeed * Time.deltaTime);
            if (OnProccesing != null)
            {
                OnProccesing(this);
            }
            if (!wasFilled && Filled && OnFilled != null)
            {
                OnFilled(this);
            }
            if (Emptied && OnEmptied != null)
            {
                OnEmptied(this);
            }
        }
    }
}
