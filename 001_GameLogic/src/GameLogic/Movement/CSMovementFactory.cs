/*
 * Maps a configured movement-type string to a new movement object bound to the given entity. An
 * unmatched string returns null, so callers must check before using the result.
 */
using UnityEngine;
using GameLogic.Entity;

namespace GameLogic.Movement
{
    class CSMovementFactory
    {
        /// <summary>
        /// The strings must match config text exactly. Each call builds a fresh instance, which
        /// runs that type's constructor setup against the entity's current position.
        /// </summary>
        public static CSBaseMovement CreateMovement(IMoveableEntity moveableEntiy,string sMovementType)
        {
            CSBaseMovement curMovement = null;
            switch (sMovementType)
            {

                case "匀速移动自旋转":
                    curMovement = new CSUniSelfRotateMovement(moveableEntiy);
                    break;
                case "匀速移动":
                    curMovement = new CSUniformMovement(moveableEntiy);
                    break;
                case "抛物线":
                    curMovement = new CSParabolicMovement(moveableEntiy);
                    break;
                case "垂直降落":
                    curMovement = new CSVerticalMovement(moveableEntiy);
                    break;
                case "奔流":
                    curMovement = new CSTorrentMovement(moveableEntiy);
                    break;
                case "半抛物线":
                    curMovement = new CSHalfParabolicMovement(moveableEntiy);
                    break;
                case "反弹":
                    curMovement = new CSBounceMovement(moveableEntiy);
                    break;
            }
            return curMovement;
        }
    }
}
