/*
 * A six-chest guessing game paid for from GameManager.Instance.Money. A bet button deducts the
 * stake and enters PlayingStart, which locks all buttons, plays the shuffle clip and picks a
 * winning chest. The chests stay locked until something outside this class calls PlayingState. The
 * first chest click reveals every chest, and two seconds later the chests close and the round
 * settles as Win or Lose. Win and Lose update GameManager's win and loss counters and re-enable
 * betting. ChangeState is the one place that switches button locks and texts, and OnEnable resets
 * the screen to Start.
 */
namespace Game
{
    using I2.Loc;
    using System;
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;

    public class ChestsApp : MonoBehaviour
    {
        /// <summary>
        /// Written by every branch of ChangeState to mirror the state it just applied.
        /// </summary>
        public GameState CurGameState;
        private Color32 _winColor = new Color32(39, 174, 96, 255);
        private Color32 _loseColor = new Color32(192, 57, 43, 255);

        [Space]
        [SerializeField] private TextMeshProUGUI winsAmountText;
        [SerializeField] private TextMeshProUGUI losesAmountText;
        [SerializeField] private TextMeshProUGUI amountOfWinText;
        [SerializeField] private TextMeshProUGUI gameStatusText;

        [Space]
        [SerializeField] private Button bet25Button;
        [SerializeField] private Button bet50Button;
        [SerializeField] private Button bet150Button;
        [SerializeField] private Button bet300Button;

        [Space]
        [SerializeField] private Button chest1Button;
        [SerializeField] private Button chest2Button;
        [SerializeField] private Button chest3Button;
        [SerializeField] private Button chest4Button;
        [SerializeField] private Button chest5Button;
        [SerializeField] private Button chest6Button;

        [SerializeField] private GameObject waitingContent;

        [Space]
        [SerializeField] private Sprite closedChestIcon;
        [SerializeField] private Sprite openedEmptyChestIcon;
        [SerializeField] private Sprite openedWinChestIcon;

        private Animation _animation;

        /// <summary>
        /// Must match the name of a clip on this object's Animation component, or Play finds
        /// nothing to play.
        /// </summary>
        private const string _chestsShuffle = "ChestsShuffle";

        /// <summary>
        /// The stake, already taken from Money in Bet, so a loss takes nothing more.
        /// </summary>
        private int _bet;
        /// <summary>
        /// Holds 1 to 6 after GenerateWinChest; it is compared against the ids passed to ChestOpen.
        /// </summary>
        private int _winChestID;
        /// <summary>
        /// Lets only the first chest click of a round count; PlayingStart clears it.
        /// </summary>
        private bool _isClicked;


        private void Start()
        {
            // The Animation component is looked up once here and used for the shuffle when a round
            // starts.
            _animation = gameObject.GetComponent<Animation>();

            bet25Button.onClick.AddListener(() => { Bet(25); });
            bet50Button.onClick.AddListener(() => { Bet(50); });
            bet150Button.onClick.AddListener(() => { Bet(150); });
            bet300Button.onClick.AddListener(() => { Bet(300); });


            // The ids 1 to 6 passed here must line up with the chest numbering in OpenChests and
            // GenerateWinChest.
            chest1Button.onClick.AddListener(() => { ChestOpen(1); });
            chest2Button.onClick.AddListener(() => { ChestOpen(2); });
            chest3Button.onClick.AddListener(() => { ChestOpen(3); });
            chest4Button.onClick.AddListener(() => { ChestOpen(4); });
            chest5Button.onClick.AddListener(() => { ChestOpen(5); });
            chest6Button.onClick.AddListener(() => { ChestOpen(6); });
        }

        private void ChestOpen(int buttonID)
        {
            // A second click in the same round is ignored, even though the chest buttons stay
            // enabled while the reveal is shown.
            if (_isClicked) return;

            Debug.Log($"Clicked chest: [{buttonID}]");
            OpenChests();

            // Both outcomes wait 2 seconds with the opened sprites visible before closing the
            // chests and settling.
            if (buttonID == _winChestID)
            {
                LeanTween.delayedCall(2.0f, () =>
                {
                    CloseChests();
                    ChangeState(GameState.Win);
                });
            }
            else
            {
                LeanTween.delayedCall(2.0f, () =>
                {
                    CloseChests();
                    ChangeState(GameState.Lose);
                });
            }

            ComputerController.Instance.PlaySFX("SFX.ButtonClick1");
            _isClicked = true;
        }

        /// <summary>
        /// Gives the winning chest the win sprite and every other chest the empty sprite, so the
        /// player sees where the prize was whichever chest was picked.
        /// </summary>
        private void OpenChests()
        {
            if (_winChestID == 1)
            {
                chest1Button.GetComponent<Image>().sprite = openedWinChestIcon;
            }
            else
            {
                chest1Button.GetComponent<Image>().sprite = openedEmptyChestIcon;
            }

            if (_winChestID == 2)
            {
                chest2Button.GetComponent<Image>().sprite = openedWinChestIcon;
            }
            else
            {
                chest2Button.GetComponent<Image>().sprite = openedEmptyChestIcon;
            }

            if (_winChestID == 3)
            {
                chest3Button.GetComponent<Image>().sprite = openedWinChestIcon;
            }
            else
            {
                chest3Button.GetComponent<Image>().sprite = openedEmptyChestIcon;
            }

            if (_winChestID == 4)
            {
                chest4Button.GetComponent<Image>().sprite = openedWinChestIcon;
            }
            else
            {
                chest4Button.GetComponent<Image>().sprite = openedEmptyChestIcon;
            }

            if (_winChestID == 5)
            {
                chest5Button.GetComponent<Image>().sprite = openedWinChestIcon;
            }
            else
            {
                chest5Button.GetComponent<Image>().sprite = openedEmptyChestIcon;
            }

            if (_winChestID == 6)
            {
                chest6Button.GetComponent<Image>().sprite = openedWinChestIcon;
            }
            else
            {
                chest6Button.GetComponent<Image>().sprite = openedEmptyChestIcon;
            }
        }

        /// <summary>
        /// Puts every chest back to the closed sprite so the next round starts hidden.
        /// </summary>
        private void CloseChests()
        {
            chest1Button.GetComponent<Image>().sprite = closedChestIcon;
            chest2Button.GetComponent<Image>().sprite = closedChestIcon;
            chest3Button.GetComponent<Image>().sprite = closedChestIcon;
            chest4Button.GetComponent<Image>().sprite = closedChestIcon;
            chest5Button.GetComponent<Image>().sprite = closedChestIcon;
            chest6Button.GetComponent<Image>().sprite = closedChestIcon;
        }

        /// <summary>
        /// The click sound plays even when the bet is refused. If money is short, a notification
        /// shows for 15 seconds and the state does not change.
        /// </summary>
        private void Bet(int betAmount)
        {
            ComputerController.Instance.PlaySFX("SFX.ButtonClick1");

            if (GameManager.Instance.Money < betAmount)
            {
                NotificationController.Instance.ShowNotification("Notification01", 15.0f); ;
                return;
            }

            // The stake is paid up front. A 50 bet leaves Money 50 lower; a win later credits 200,
            // for a net gain of 150.
            GameManager.Instance.Money -= betAmount;

            _bet = betAmount;

            ChangeState(GameState.PlayingStart);
        }

        /// <summary>
        /// On first activation Unity runs OnEnable before Start. That is harmless here because the
        /// Start branch does not touch _animation or the listeners. The Start branch leaves the
        /// chest buttons' enabled state as it was.
        /// </summary>
        private void OnEnable()
        {
            ChangeState(GameState.Start);
        }

        private void ChangeState(GameState gameState)
        {
            switch (gameState)
            {
                case GameState.Start:
                    {
                        CurGameState = GameState.Start;

                        // Counters come from GameManager, so totals carry across openings of the
                        // app.
                        winsAmountText.text = LocalizationManager.GetTranslation("ChestsApp/Wins") + $": " + GameManager.Instance.ChestsAppWins.ToString();
                        losesAmountText.text = LocalizationManager.GetTranslation("ChestsApp/Lose") + $": " + GameManager.Instance.ChestsAppLoses.ToString();

                        gameStatusText.color = Color.white;
                        gameStatusText.text = LocalizationManager.GetTranslation("ChestsApp/Waiting");

                        amountOfWinText.color = Color.white;
                        // Written as a literal, so it does not follow the N0 format used for real
                        // results.
                        amountOfWinText.text = "0.0 $";

                        bet25Button.enabled = true;
                        bet50Button.enabled = true;
                        bet150Button.enabled = true;
                        bet300Button.enabled = true;

                        waitingContent.SetActive(true);

                    }
                    break;

                case GameState.PlayingStart:
                    {
                        CurGameState = GameState.PlayingStart;

                        // Betting and chests are both locked here, which stops a second bet or an
                        // early pick during the shuffle.
                        bet25Button.enabled = false;
                        bet50Button.enabled = false;
                        bet150Button.enabled = false;
                        bet300Button.enabled = false;

                        chest1Button.enabled = false;
                        chest2Button.enabled = false;
                        chest3Button.enabled = false;
                        chest4Button.enabled = false;
                        chest5Button.enabled = false;
                        chest6Button.enabled = false;

                        _animation.Play(_chestsShuffle);
                        // The click guard is reset only at round start, which is why a finished
                        // round accepts no more picks.
                        _isClicked = false;
                        // The winner is chosen after the shuffle starts and before any chest can
                        // be clicked.
                        GenerateWinChest();
                        waitingContent.SetActive(false);

                    }
                    break;

                case GameState.Playing:
                    {
                        CurGameState = GameState.Playing;

                        chest1Button.enabled = true;
                        chest2Button.enabled = true;
                        chest3Button.enabled = true;
                        chest4Button.enabled = true;
                        chest5Button.enabled = true;
                        chest6Button.enabled = true;

                    }
                    break;

                case GameState.Win:
                    {
                        CurGameState = GameState.Win;

                        gameStatusText.color = _winColor;
                        gameStatusText.text = LocalizationManager.GetTranslation("ChestsApp/Win");

                        // A win pays four times the stake; with the stake already deducted, the
                        // net gain is three times the bet.
                        int winAmount = _bet * 4;

                        amountOfWinText.color = _winColor;
                        amountOfWinText.text = "+" + winAmount.ToString("N0") + " $";
                        GameManager.Instance.Money += winAmount;
                        GameManager.Instance.ChestsAppWins += 1;
                        winsAmountText.text = LocalizationManager.GetTranslation("ChestsApp/Wins") + $": " + GameManager.Instance.ChestsAppWins.ToString();
                        losesAmountText.text = LocalizationManager.GetTranslation("ChestsApp/Lose") + $": " + GameManager.Instance.ChestsAppLoses.ToString();

                        bet25Button.enabled = true;
                        bet50Button.enabled = true;
                        bet150Button.enabled = true;
                        bet300Button.enabled = true;

                        waitingContent.SetActive(true);

                    }
                    break;

                case GameState.Lose:
                    {
                        CurGameState = GameState.Lose;

                        gameStatusText.color = _loseColor;
                        gameStatusText.text = LocalizationManager.GetTranslation("ChestsApp/Lose");

                        amountOfWinText.color = _loseColor;
                        // Shows the lost stake only; Money is not touched here because Bet already
                        // took it.
                        amountOfWinText.text = "-" + _bet.ToString("N0") + " $";
                        GameManager.Instance.ChestsAppLoses += 1;
                        winsAmountText.text = LocalizationManager.GetTranslation("ChestsApp/Wins") + $": " + GameManager.Instance.ChestsAppWins.ToString();
                        losesAmountText.text = LocalizationManager.GetTranslation("ChestsApp/Lose") + $": " + GameManager.Instance.ChestsAppLoses.ToString();

                        bet25Button.enabled = true;
                        bet50Button.enabled = true;
                        bet150Button.enabled = true;
                        bet300Button.enabled = true;

                        waitingContent.SetActive(true);
                    }
                    break;
            }
        }

        private void GenerateWinChest()
        {
            // Int Random.Range excludes 7, so each of 1 to 6 is equally likely; the switch copies
            // the roll into _winChestID one to one.
            int rng = UnityEngine.Random.Range(1, 7);

            switch (rng)
            {
                case 1:
                    _winChestID = 1;
                    break;
                case 2:
                    _winChestID = 2;
                    break;
                case 3:
                    _winChestID = 3;
                    break;
                case 4:
                    _winChestID = 4;
                    break;
                case 5:
                    _winChestID = 5;
                    break;
                case 6:
                    _winChestID = 6;
                    break;
            }
        }

        /// <summary>
        /// The only way from PlayingStart to Playing. Nothing in this class calls it, so chests
        /// stay locked until it is invoked from outside.
        /// </summary>
        public void PlayingState()
        {
            ChangeState(GameState.Playing);
        }


        /// <summary>
        /// The member order is not the order of play (Start, PlayingStart, Playing, then Win or
        /// Lose). Unity serializes the public CurGameState as the underlying number, so reordering
        /// members changes stored values.
        /// </summary>
        public enum GameState
        {
            Start,
            Playing,
            PlayingStart,
            Win,
            Lose,
        }
    }
}
