/*
 * Wraps just a cutie id for avatar animation. Every constructor ends in the int one, taking the id
 * from a CutieData, a UserCutieLargeData or a UserUnlockedCutieData; a null argument throws.
 */
namespace Obtero.Models.Data
{
    using System;

    [Serializable]
    public class CutieAvatarAnimationData
    {
        public CutieAvatarAnimationData(int cutieId)
        {
            this.cutieId = cutieId;
        }

        public CutieAvatarAnimationData(CutieData cutie) : this(cutie.id)
        {
        }

        public CutieAvatarAnimationData(UserCutieLargeData cutie) : this(cutie.cutieId)
        {
        }

        public CutieAvatarAnimationData(UserUnlockedCutieData cutie) : this(cutie.cutieId)
        {
        }

        /// <summary>
        /// Set only by the constructors, so the id is fixed once the object is made.
        /// </summary>
        public int cutieId { get; private set; }
    }
}
