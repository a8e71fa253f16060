/*
 * Shows the shop's rating, its star fill and up to three recent review cards. AddNewReview keeps
 * LastReviews and the card list in step and drops the oldest review once three are shown. Each new
 * card draws a random rating change from its review data's range and adds it to
 * ReviewerSystemData.ShopRating. LoadSavedData rebuilds the saved cards without changing the
 * rating, and OnAppEnabled refreshes the rating text and stars each time the app opens.
 */
using System.Collections.Generic;
using Game.Data.Reviewer;
using Sirenix.Utilities;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Game
{
	public class ReviewCard : MonoBehaviour
	{
		/// <summary>
		/// Holds the three text fields that are filled when a card is spawned from reviewPrefab.
		/// </summary>
		public TextMeshProUGUI ReviewerNameText;
		public TextMeshProUGUI ReviewContentText;
		public TextMeshProUGUI ReviewValueText;
	}

	public class ReviewerApp : MonoBehaviour, ILoadingData
	{
		public static ReviewerApp Instance;
		/// <summary>
		/// Ordered oldest first: index 0 is removed when a fourth review arrives. LoadSavedData
		/// rebuilds the cards from this list.
		/// </summary>
		public List<LastReviewStruct> LastReviews = new List<LastReviewStruct>();

		[SerializeField] private ReviewerSystemData reviewerSystemData;
		[SerializeField] private ReviewsData positiveReviewsData;
		[SerializeField] private ReviewsData negativeReviewsData;
		[SerializeField] private Color positiveColor;
		[SerializeField] private Color negativeColor;
		[SerializeField] private GameObject reviewPrefab;
		
		[Space(20)]
		[SerializeField] private Transform reviewsParent;
		[SerializeField] private TextMeshProUGUI ratingText;
		[SerializeField] private TextMeshProUGUI emptyText;
		[SerializeField] private Image firstStarImage;
		[SerializeField] private Image secondStarImage;
		[SerializeField] private Image thirdStarImage;
		[SerializeField] private Image fourthStarImage;
		[SerializeField] private Image fifthStarImage;

		/// <summary>
		/// The pool from which each card draws its random reviewer name.
		/// </summary>
		private string[] _namesArray = 
		{ "Herman",
			"Ashley",
			"Ahmad",
			"Callum",
			"Bradley",
			"Antonio",
			"Ahmed",
			"Violet",
			"Sebastian",
			"William",
			"Willard",
			"Osian",
			"Isaiah",
			"Patrick",
			"Kane",
			"Joe",
			"Alex",
			"Howard",
			"Richard",
			"Erik",
			"Yusuf",
			"Dewey",
			"Melvin",
			"Kieron",
			"Anas",
			"Jim",
			"Euan",
			"Keaton",
			"Julia",
			"Floyd",
			"Andrew",
			"Lucas",
			"Farhan",
			"Mason",
			"Nathan",
			"Alan",
			"Miles",
			"James",
			"Kian",
			"Keith",
			"Eliza",
			"Faith",
			"Nadia",
			"Kyran",
			"Kira",
			"Sonny",
			"Fred",
			"Terry",
			"Jake",
			"Sana",
			"Sabrina",
			"Felicity",
			"Aysha",
			"Leonie",
			"Penelope",
			"Evangeline",
			"Harriet",
			"Sarah",
			"Diana",
			"Betty",
			"Eva",
			"Maryam",
			"Megan",
			"Katherine",
			"Kaitlyn",
			"Bonnie",
			"Sadie",
			"Zara",
			"Tilly",
			"Eden",
			"Carrie",
			"Eleanor",
			"Kitty",
			"Christina",
			"Natalie",
			"Gloria",
			"Vanessa",
			"Jodie",
			"Abby",
			"Natalia",
			
			
			"Benjamin Cress",
			"Mona Fox",
			"Crispin Hartley",
			"Drogo Holden",
			"Darcy Warner",
			"Estelle Webb",
			"Cynthia Lyons",
			"Fabian Fraley",
			"Verda Richardson",
			"Nicholas Harrett",
			"Fern Hicks",
			"Garfield Dunn",
			"Luke Woolery",
			"Robin Davis",
			"Egbert Howell",
			"Dennis Page",
			"Paisley Steele",
			"Melissa Saunders",
			"Lois Gibbs",
			"Alexis Dean",
			"Orson Barker",
			"Max Slater",
			"Gene French",
			"Oscar Rhodes",
			"Miranda Covington",
			"Salena Lee",
			"Ned Thompson",
			"Britney Patton",
			"Horace Burton",
			"Milton Andrews",
			"Vere Weber",
			"Vita Titterington",
			"Emerson Palmer",
			"Alger Jenning",
			"Beata Dennis" 
		};
		
		
		private void Awake()
		{
			Instance = this;
		}

		/// <summary>
		/// The star fills come from ReviewerSystemData after AutoStarsUpdater, so that call must
		/// run before they are read. With no cards, the empty text shows and the achievement check
		/// is skipped.
		/// </summary>
		public void OnAppEnabled()
		{
			ratingText.text = string.Format("{0}: {1}", 
				I2.Loc.LocalizationManager.GetTranslation("Rating"), reviewerSystemData.ShopRating); 
			
			reviewerSystemData.AutoStarsUpdater();
			
			firstStarImage.fillAmount = reviewerSystemData.FirstRatingLevel.CurFillValue;
			secondStarImage.fillAmount = reviewerSystemData.SecondRatingLevel.CurFillValue;
			thirdStarImage.fillAmount = reviewerSystemData.ThirdRatingLevel.CurFillValue;
			fourthStarImage.fillAmount = reviewerSystemData.FourthRatingLevel.CurFillValue;
			fifthStarImage.fillAmount = reviewerSystemData.FifthRatingLevel.CurFillValue;
			
			if (reviewsParent.childCount == 0)
			{
				emptyText.gameObject.SetActive(true);
				return;
			}
			
			// Grants the achievement once the rating reaches the upper bound of the fifth level.
			if (reviewerSystemData.ShopRating >= reviewerSystemData.FifthRatingLevel.LevelBounds.y)
				SteamAchievementsManager.GetAchievement(SteamAchievementsManager.ACH_BestShop);
		}

		public void OnAppDisabled()
		{
			emptyText.gameObject.SetActive(false);
		}

		public void AddNewReview(int reviewType, int reviewID)
		{
			// Only 1 counts as positive; any other value is treated as negative.
			ReviewType type = reviewType == 1 ? ReviewType.Positive : ReviewType.Negative;

			// New cards are placed first in sibling order, so the last child is the oldest card
			// and matches LastReviews[0]. Removing both keeps three reviews after the add.
			if (reviewsParent.childCount > 2)
			{
				LastReviews.RemoveAt(0);
				Destroy(reviewsParent.GetChild(reviewsParent.childCount - 1).gameObject);
			}

			LastReviews.Add(new LastReviewStruct(){ReviewID = reviewID, ReviewType = type});
			InstantiateReviewCard(type, reviewID);
		}

		private void InstantiateReviewCard(ReviewType reviewType, int reviewID)
		{
			ReviewsData curReviewsData = reviewType == ReviewType.Positive ? positiveReviewsData : negativeReviewsData;

			float randomReviewValue = 0;
			
			// The loop only looks for index reviewID. An ID that is negative, or at or past the
			// list count, creates no card and leaves the rating unchanged.
			for (int i = 0; i < curReviewsData.ReviewsList.Count; i++)
			{
				if (i == reviewID)
				{
					// Passing true for worldPositionStays keeps the prefab's world transform when
					// it is parented.
					var newReview = Instantiate(reviewPrefab, reviewsParent, true);
					var newReviewCard = newReview.GetComponent<ReviewCard>();
					
					randomReviewValue = 
						(float)System.Math.Round(Random.Range(curReviewsData.ReviewRandomValue.x, curReviewsData.ReviewRandomValue.y), 2);
					newReviewCard.ReviewerNameText.text = _namesArray[Random.Range(0, _namesArray.Length)];
					newReviewCard.ReviewContentText.text = curReviewsData.ReviewsList[i].LocalizedReviewText;
					// Positive reviews get an explicit plus sign; negative values already carry
					// their own minus.
					newReviewCard.ReviewValueText.text = curReviewsData.ReviewsList[i].ReviewType == ReviewType.Positive
						? string.Format("+{0}", randomReviewValue)
						: string.Format("{0}", randomReviewValue);
					newReviewCard.ReviewValueText.color = curReviewsData.ReviewsList[i].ReviewType == ReviewType.Positive
						? positiveColor
						: negativeColor;

					// Moves the newest card to the top of the list.
					newReview.transform.SetAsFirstSibling();
					
					// Adds the value, then rounds to two decimals, so repeated additions don't
					// leave float drift in the shown rating. For example, 4.25 plus 0.35 stores
					// 4.6.
					reviewerSystemData.ShopRating = (float)System.Math.Round(reviewerSystemData.ShopRating += randomReviewValue, 2);
					
					return;
				}
			}
		}

		public void LoadSavedData()
		{
			// IsNullOrEmpty covers both a null list and an empty one, so no cards are built in
			// either case.
			if (LastReviews.IsNullOrEmpty()) return;
			
			// The saved rating already holds these reviews, so the cards leave it as it is.
			var shopRating = reviewerSystemData.ShopRating;
			foreach (var review in LastReviews)
			{
				InstantiateReviewCard(review.ReviewType, review.ReviewID);
			}
			// Undoes the random values that each InstantiateReviewCard call added.
			reviewerSystemData.ShopRating = shopRating;
		}
	}
}
