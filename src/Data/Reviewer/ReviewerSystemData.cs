/*
 * Asset type holding the shop's rating and five rating levels, each with a fill value and a pair
 * of bounds; AutoStarsUpdater derives every level's fill and the overall star level from
 * ShopRating, so it must run again after ShopRating or any bounds change.
 */
using System;
using UnityEngine;

namespace Game.Data.Reviewer
{
    [CreateAssetMenu(fileName = "Reviewer System Data", menuName = "Game Data/Reviewer/Reviewer System")]
    public class ReviewerSystemData : ScriptableObject
    {
        public float ShopRating;
        public RatingStarLevel RatingStarLevel;

        #region Rating levels

        [Space]
        public RatingLevel FirstRatingLevel = new RatingLevel();
        public RatingLevel SecondRatingLevel = new RatingLevel();
        public RatingLevel ThirdRatingLevel = new RatingLevel();
        public RatingLevel FourthRatingLevel = new RatingLevel();
        public RatingLevel FifthRatingLevel = new RatingLevel();

        #endregion

        // Fills each level's star by where ShopRating lies within that level's bounds, and sets
        // RatingStarLevel to the highest level whose lower bound the rating has reached.
        public void AutoStarsUpdater()
        {
            // The array follows the enum order, so index i is cast to RatingStarLevel i below; the
            // levels must stay First to Fifth.
            var levels = new[] { FirstRatingLevel, SecondRatingLevel, ThirdRatingLevel, FourthRatingLevel, FifthRatingLevel };

            // Starting at First means a rating below every lower bound still yields the lowest
            // star level.
            RatingStarLevel = RatingStarLevel.First;
            for (int i = 0; i < levels.Length; i++)
            {
                Vector2 bounds = levels[i].LevelBounds;
                float range = bounds.y - bounds.x;

                // With bounds (2, 4), a rating of 3 fills (3 - 2) / 2 = 0.5, a rating of 5 clamps
                // to 1 and a rating of 1 to 0; a zero or negative range avoids dividing and fills
                // fully only once the rating reaches y.
                levels[i].CurFillValue = range > 0f
                    ? Mathf.Clamp((ShopRating - bounds.x) / range, 0f, 1f)
                    : (ShopRating >= bounds.y ? 1f : 0f);

                // Later levels overwrite earlier ones, so with lower bounds 0, 1, 2, 3, 4 a rating
                // of 2.5 ends on Third.
                if (ShopRating >= bounds.x)
                    RatingStarLevel = (RatingStarLevel)i;
            }
        }
    }

    [Serializable]
    public class RatingLevel
    {
        public float CurFillValue;
        /// <summary>
        /// x is the level's lower rating bound and y its upper one.
        /// </summary>
        public Vector2 LevelBounds;
    }
}
