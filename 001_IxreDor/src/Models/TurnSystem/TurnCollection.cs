/*
 * Keeps an ordered set of turn targets with a cursor over it and hands out turns round-robin.
 * BeginNextTurn moves the cursor to the next target that still has turns, spends one of them and
 * remembers that target as Current. When every target is spent, it refills all of their turns and
 * starts over. The ICollection members forward to the underlying Sequence.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SupplamentalCL.Silverlight.Linq;
using IxreDor.Models.Items;

namespace IxreDor.Models.TurnSystem
{
    public class TurnCollection<TTurnTarget>
        : ICollection<TTurnTarget>
        where TTurnTarget : ITurnTarget
    {
        public Sequence<TTurnTarget> _turnTargets = new Sequence<TTurnTarget>();

        private TTurnTarget _current = default(TTurnTarget);
        public TTurnTarget Current
        {
            get
            {
                return _current;
            }
            private set
            {
                _current = value;
            }
        }

        public TTurnTarget BeginNextTurn()
        {
            // Up to three passes. The first resumes from the cursor, the second rewinds and scans
            // from the start, and the third follows ResetTurns so every non-null target is
            // refilled. Example: with A and B both at 0 turns, passes one and two find nothing,
            // ResetTurns refills both, and pass three returns A after one UseTurn. Default is
            // returned when the collection is empty or even refilled targets have fewer than 1
            // turn; Current then keeps its old value.
            for (int attempt = 0; attempt < 3; ++attempt)
            {
                while (_turnTargets.MoveNext())
                {
                    if (_turnTargets.Current == null)
                        continue;
                    else if (_turnTargets.Current.Turns < 1)
                        continue;

                    Current = _turnTargets.Current;

                    Current.UseTurn();

                    return Current;
                }
                if (attempt == 0)
                    _turnTargets.Reset();
                else if (attempt == 1)
                {
                    ResetTurns();
                    _turnTargets.Reset();
                }
                else if (attempt >= 2)
                    return default(TTurnTarget);
            }
            return default(TTurnTarget);
        }

        public void ResetTurns()
        {
            foreach (TTurnTarget turnTarget in _turnTargets)
            {
                if (turnTarget != null) turnTarget.ResetTurns();
            }
        }

        #region implement ICollection<TTurnTarget>
        public int Count
        {
            get
            {
                return _turnTargets.Count;
            }
        }

        public void Add(TTurnTarget a_item)
        {
            _turnTargets.Add(a_item);
        }

        public void Clear()
        {
            _turnTargets.Clear();
        }

        public bool Remove(TTurnTarget a_item)
        {
            return _turnTargets.Remove(a_item);
        }

        public bool Contains(TTurnTarget a_item)
        {
            return _turnTargets.Contains(a_item);
        }

        public void CopyTo(TTurnTarget[] a_array, int a_nArrayIndex)
        {
            _turnTargets.CopyTo(a_array, a_nArrayIndex);
        }

        bool ICollection<TTurnTarget>.IsReadOnly
        {
            get { return false; }
        }

        public IEnumerator<TTurnTarget> GetEnumerator()
        {
            return _turnTargets.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion
    }

    /// <summary>
    /// Non-generic shorthand for a collection of any ITurnTarget.
    /// </summary>
    public class TurnCollection
        : TurnCollection<ITurnTarget>
    {
    }
}
