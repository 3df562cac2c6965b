/*
 * Evaluates a set of boolean callbacks into one bit mask and runs each registered action whose
 * conditions match that mask. Every condition reserves two bits, one reported when its callback
 * returns true and one when it returns false, so a mask can demand either outcome. A decision
 * collects When masks, any one of which must be fully present, and Except masks, any one of which
 * vetoes it when fully present. Conditions and decisions are added first, then Execute evaluates
 * and dispatches.
 */
using System;
using System.Collections.Generic;

namespace Beltelio.Util
{
    /// <summary>
    /// Decision table.
    /// 判定のテーブル。
    /// 判定テーブルは、判定に関連する条件を表にまとめます。
    /// </summary>
    public class DecisionTable
    {
        /// <summary>
        /// Each condition takes two bits of a long, so 31 conditions use bits 0 to 61 and stay
        /// within the 64 available.
        /// </summary>
        const int ConditionNumberLimit = 31;

        /// <summary>
        /// The condition holder.
        /// 作成した真理値を保持しているので、それを再利用できるようにする
        /// </summary>
        private List<Condition> _conditions = new List<Condition>();
        /// <summary>
        /// The decisions.
        /// </summary>
        private List<Decision> _decisions = new List<Decision>();
        /// <summary>
        /// The truth number.
        /// </summary>
        private int _truthNumber = 0;

        /// <summary>
        /// Adds the condition.
        /// </summary>
        /// <returns>The condition.</returns>
        /// <param name="evaluator">Evaluator.</param>
        public ICondition AddCondition(Func<bool> evaluator)
        {
            if (evaluator == null)
            {
                throw new ArgumentNullException("evaluator");
            }

            // Checked before NewTruth so a rejected condition uses up no bits.
            BeginAddCondition();

            // Bits are handed out in pairs: the first condition gets 1 (true) and 2 (false), the
            // second gets 4 and 8, and so on.
            Condition newCondition = new Condition(evaluator, NewTruth(), NewTruth());

            EndAddCondition(newCondition);

            return newCondition;
        }

        public IDecision MakeDecision(Action action)
        {
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }

            var decision = new Decision(action);
            _decisions.Add(decision);
            return decision;
        }

        public void Execute()
        {
			// Count is read once, so decisions added by an action during this pass do not run
			// until the next Execute.
			int decisionCount = _decisions.Count;
			for (int i = 0; i < decisionCount; i++)
            {
				var decision = _decisions[i];
                // Conditions are evaluated again for every decision, so an action run earlier in
                // this loop can change what later decisions see. Example: A true and B false give
                // 1 | 8 = 9; When(A.IsTrue, B.IsFalse) has mask 9 and is accepted.
                long truth = GetTruth();
                if (decision.Accept(truth))
                {
                    decision.Execute();
                }
            }
        }

        long GetTruth()
        {
            long truth = 0;
            int conditionCount = _conditions.Count;
			for (int i = 0; i < conditionCount; i++)
            {
                long value = _conditions[i].Evaluate();
                // Each condition adds exactly one of its two bits, so the mask records every
                // outcome.
                truth |= value;
            }
            return truth;
        }

        void BeginAddCondition()
        {
            if (_conditions.Count == ConditionNumberLimit)
            {
                throw new System.InvalidOperationException(string.Format("Cannot have more than {0} conditions.", ConditionNumberLimit));
            }
        }

        void EndAddCondition(Condition condition)
        {
            _conditions.Add(condition);
        }

        long NewTruth()
        {
            // Post-increment returns the current bit before advancing, so the first call yields 1L
            // << 0.
            return 1L << _truthNumber++;
        }

        class Condition : ICondition
        {
            readonly long _true;
            readonly long _false;
            readonly Func<bool> _evaluator;

            public Condition(Func<bool> evaluator, long @true, long @false)
            {
                _true = @true;
                _false = @false;
                _evaluator = evaluator;
            }

            long ICondition.IsTrue
            {
                get
                {
                    return _true;
                }
            }

            long ICondition.IsFalse
            {
                get
                {
                    return _false;
                }
            }

            public long Evaluate()
            {
                ICondition _this = (ICondition)this;
                // The explicit interface members are reached through a cast to ICondition.
                return _evaluator() ? _this.IsTrue : _this.IsFalse;
            }
        }

        class Decision : IDecision
        {
            List<long> _acceptTruths = new List<long>();
            List<long> _exceptTruths = new List<long>();
            Action _onExecuted;

            public Decision(Action onExecuted)
            {
                _onExecuted = onExecuted;
            }

            IDecision IDecision.When(params long[] truths)
            {
                // Bits passed in one call are ORed into one mask and must all be present together;
                // separate calls add alternative masks. An empty call adds 0, which every truth
                // contains.
                var truth = Truths(truths);
                _acceptTruths.Add(truth);
                return this;
            }

            IDecision IDecision.Except(params long[] truths)
            {
                var truth = Truths(truths);
                _exceptTruths.Add(truth);
                return this;
            }

            static long Truths(long[] truths)
            {
                long truth = 0;
                int truthCount = truths.Length;
				for (int i = 0; i < truthCount; i++)
                {
                    truth |= truths[i];
                }
                return truth;
            }

            public bool Accept(long truth)
            {
                // Exceptions are checked first and win over any When match; for example,
                // Except(A.IsTrue) rejects whenever A is true.
                int exceptionCount = _exceptTruths.Count;
				for (int i = 0; i < exceptionCount; i++)
				{
					var u = _exceptTruths[i];
                    if ((truth & u) == u)
                    {
                        return false;
                    }
                }

                int acceptCount = _acceptTruths.Count;
                // With no When masks, a decision runs on every Execute unless an exception
                // matched.
                if (acceptCount == 0)
                {
                    return true;
                }

                bool accept = false;
				for (int i = 0; i < acceptCount; i++)
				{
					var u = _acceptTruths[i];
                    // A mask holding both bits of one condition can never be contained, since only
                    // one of them is ever set.
                    if ((truth & u) == u)
                    {
                        accept = true;
                        break;
                    }
                }

                return accept;
            }

            public void Execute()
            {
                _onExecuted();
            }
        }
    }
}
