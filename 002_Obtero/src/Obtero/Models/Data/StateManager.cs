/*
 * Keeps a short history of screen state objects in one shared instance. SetState appends to a list
 * capped at five entries. GetState finds an entry by its exact runtime type and moves it to the
 * newest end, so states that are being read are not the next to be evicted.
 */
using System;
using System.Collections.Generic;
using Obtero.Models.State;
using Obtero.Models.Data;
using Obtero.Common;

namespace Obtero.Models.Data
{
    /// <summary>
    /// State Manager
    // 画面遷移前の状態保存及び参照。
    /// </summary>
    public class StateManager
    {
        #region field
        private static StateManager _instance;
        /// <summary>
        /// Cap on held states; adding a sixth removes the oldest entry at index 0.
        /// </summary>
        private readonly int keepStateCount = 5;        // 保持するState数
        #endregion field

        private List<IBaseState> _states = new List<IBaseState>();

        #region singleton
        private StateManager() { }

        /// <summary>
        /// Created on first access and reused after that.
        /// </summary>
        public static StateManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new StateManager();
                }
                return _instance;
            }
        }
        #endregion singleton

        #region public function
        public void SetState(IBaseState state)
        {
            _states.Add(state);

            // 履歴数が最大履歴数超えたら、最前Stateを削除。
            if (_states.Count > this.keepStateCount)
            {
                _states.RemoveAt(0);
            }
        }

        public void Clear()
        {
            _states.Clear();
        }

        public T GetState<T>() where T : class
        {
            return GetState(typeof(T)) as T;
        }

        /// <summary>
        /// Matches on exact type, so a subclass instance is not found by its base type, and when
        /// two states share a type the older one is returned. E.g. with A to E held, reading A's
        /// type moves A to the end, so the next SetState evicts B instead.
        /// </summary>
        public IBaseState GetState(Type type)
        {
            if (type == null) { return null; }

            IBaseState state = null;
            foreach (IBaseState state_ in _states)
            {
                if (state_ != null && state_.GetType() == type)
                {
                    state = state_;
                    break;
                }
            }
            if (state != null && _states.Count > 1)
            {
                _states.Remove(state);
                _states.Add(state);
            }
            return state;
        }
        #endregion public function
    }
}
