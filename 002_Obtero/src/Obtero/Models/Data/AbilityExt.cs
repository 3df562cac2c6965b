/*
 * Reads, sums and copies the seven ability scores of an ability entity. GetAbilityValue maps each
 * ability type to its field, and returns 0 for None or any value without a matching field. The
 * sums go through it, either over every type or over only the types that a position lists for
 * practice. The rank-up remainder compares that position total with the next rank's border.
 */
using System;

namespace Obtero.Models.Data
{
    public static class AbilityExt
    {
        public static int GetTotalAbility<T>(this T self) where T : PlayerNormalData, AbilityEntity
        {
            return GetTotalAbility(self, self.positionData);
        }

        public static int GetRankupRemain<T>(this T self) where T : PlayerNormalData, AbilityEntity
        {
            var nextRank = self.nextRank;
            if (nextRank != null) {
                // Example: a border of 300 and a position total of 280 give 20. When there is no
                // next rank, -1 is returned instead.
                return nextRank.border - GetTotalAbility<T>(self);
            }
            return -1;
        }

        public static int GetTotalAllAbilityValue(this AbilityEntity self)
        {
            var sum = 0;
            // Enum.GetValues includes None, which adds 0, so the result is the sum of all seven
            // fields; for example, 10 in each field gives 70.
            foreach (Const.AbilityType abilityType in Enum.GetValues(typeof(Const.AbilityType))) {
                sum += GetAbilityValue(self, abilityType);
            }
            return sum;
        }

        public static int GetTotalAbility(this AbilityEntity self, PositionData positionData)
        {
            var sum = 0;
            // A type listed twice in abilityTypesForPractice is counted twice.
            foreach (var abilityType in positionData.abilityTypesForPractice) {
                sum += GetAbilityValue(self, abilityType);
            }
            return sum;
        }

        public static int GetAbilityValue(this AbilityEntity self, Const.AbilityType abilityType)
        {
            switch (abilityType) {
                case Const.AbilityType.Fielding:
                    return self.fielding;

                case Const.AbilityType.Power:
                    return self.power;

                case Const.AbilityType.Meet:
                    return self.meet;

                case Const.AbilityType.Run:
                    return self.run;

                case Const.AbilityType.Velocity:
                    return self.velocity;

                case Const.AbilityType.Control:
                    return self.control;

                case Const.AbilityType.BreakingBall:
                    return self.breakingBall;

                default:
                    return 0;
            }
        }

        public static void MergeAbility(this AbilityEntity self, AbilityEntity another)
        {
            // The values are overwritten, not added.
            self.fielding = another.fielding;
            self.power = another.power;
            self.meet = another.meet;
            self.run = another.run;
            self.velocity = another.velocity;
            self.control = another.control;
            self.breakingBall = another.breakingBall;
        }
    }
}
