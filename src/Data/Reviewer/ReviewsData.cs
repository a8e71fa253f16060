/*
 * Asset type holding the pool of reviews, each a localization key marked positive or negative,
 * plus a random range; LastReviewStruct records one review by its id and type.
 */
using System;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;

namespace Game.Data.Reviewer
{
    [CreateAssetMenu(fileName = "Reviews Data", menuName = "Game Data/Reviewer/Reviews")]
    public class ReviewsData : ScriptableObject
    {
        public List<Review> ReviewsList = new List<Review>();
        public Vector2 ReviewRandomValue;
    }

    [Serializable]
    public class Review
    {
        public string ReviewTextKey;
        public ReviewType ReviewType;

        /// <summary>
        /// Translated on every read through I2 Localization, so the text follows the current
        /// language.
        /// </summary>
        public string LocalizedReviewText => LocalizationManager.GetTranslation(ReviewTextKey);
    }

    public enum ReviewType
    {
        Positive,
        Negative
    }

    [Serializable]
    public struct LastReviewStruct
    {
        public int ReviewID;
        public ReviewType ReviewType;
    }
}
