/*
 * Runs one memory-card match. Init registers the animator, the card spawner and the players for
 * the chosen mode as listeners, announces the start so the cards are dealt, and shows the first
 * player's banner. The spawner reports each finished pair through OnCardOpened: a match scores and
 * keeps the turn, a miss switches players and replays the banner, and an emptied field leads to
 * the congratulations view. GameState.GameStarted is shared with the pause button and the ad
 * coroutine, and each Card reads playerChanging to block clicks.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Utils;
using Game.Cards;
using Game.Players;
using Controller.BaseControllers;
using ParentControl;

namespace Controller {
    public class GameVIewController : BaseController {

        /// <summary>
        /// Set in Init before the cards are dealt, since every Card reaches the controller through
        /// SharedInstance.
        /// </summary>
        private static GameVIewController instance = null;
        /// <summary>
        /// Starts true so cards ignore taps until the first banner finishes; a miss sets it again
        /// and the banner callback clears it.
        /// </summary>
        public bool playerChanging = true;
        [SerializeField]
        private ChangingPlayerAnimator playerAnimator;
        [SerializeField]
        private GameObject btnPause;
        [SerializeField]
        private FirstPlayer firstPlayer;
        [SerializeField]
        private SecondPlayer secondPlayer;
        [SerializeField]
        private Computer botPlayer;

        private Player activePlayer;

        [SerializeField]
        private CardsSpawner cardsSpawner;

        public static GameVIewController SharedInstance {
            get {
                return instance;
            }
        }

        public CardsSpawner CardsSpawner {
            get {
                return cardsSpawner;
            }
        }

        public Player ActivePlayer {
            get {
                return activePlayer;
            }
        }

        /// <summary>
        /// Notified in insertion order on start and game over: animator, spawner, first player,
        /// then the bot or the second player.
        /// </summary>
        private List<GameListener> _gameListeners = new List<GameListener>();

        protected override void Init() {
            instance = this;
            _gameListeners.Add(playerAnimator);
            _gameListeners.Add(cardsSpawner);
            // Must run before gameStarted so the player objects are in the list when GameStarted
            // is sent.
            updatePlayerState();
            // Also starts the interstitial loop, which runs until the game is over.
            gameStarted();

            activePlayer = firstPlayer;

            playPlayerAnimation();
        }

        private void updatePlayerState() {
            _gameListeners.Add(firstPlayer);
            // MULTIPLAYER matches no case, so only the first player is registered and neither
            // opponent object is toggled.
            switch (GameState.GameMode) {
                case GameState.GAME_MODE.ONE_PLAYER:
                    _gameListeners.Add(botPlayer);
                    botPlayer.gameObject.SetActive(true);
                    secondPlayer.gameObject.SetActive(false);
                    break;
                case GameState.GAME_MODE.TWO_PLAYERS:
                    _gameListeners.Add(secondPlayer);
                    botPlayer.gameObject.SetActive(false);
                    secondPlayer.gameObject.SetActive(true);
                    break;
            }
        }

        private void gameStarted() {
            GameState.GameStarted = true;
            StartCoroutine(FullScreenCoroutine());
            foreach (GameListener g in _gameListeners) {
                g.GameStarted();
            }
        }

        protected override void Dispose() {
            GameState.GameStarted = false;
            AdsManager.ShowFullScreen(null);
        }


        public void showCongratulationsView() {

            GameState.GameStarted = false;
            // Stops the ad coroutine; the listeners then clear the animator's callback and destroy
            // the cards left on the field.
            StopAllCoroutines();
            foreach (GameListener g in _gameListeners) {
                g.GameOver();
            }

            GamePauseViewController gpvc = FindObjectOfType<GamePauseViewController>();
            // An open pause screen is closed with forceQuit set before the congratulations view is
            // pushed.
            if (gpvc != null) {
                gpvc.forceQuit = true;
                gpvc.destroyController();
            }
            CongratulationsViewController ccv = NavigationController.PushViewController(NavigationController.GAME_CONTROLLERS.CONGRATULATIONS).GetComponent<CongratulationsViewController>();
            ccv.Init(getGameOverText());
        }

        /// <summary>
        /// Side effect on an empty field: clears GameStarted and schedules showCongratulationsView
        /// by name one second later.
        /// </summary>
        private bool isGameOver() {
            if (cardsSpawner.CardsList.Count <= 0) {
                GameState.GameStarted = false;
                Invoke("showCongratulationsView", 1);
            }
            return cardsSpawner.CardsList.Count <= 0;
        }

        /// <summary>
        /// cardsMatched is true when the two open cards make a pair. A match awards 2 points and the same
        /// player keeps the turn; a miss hands the turn over.
        /// </summary>
        public void OnCardOpened(bool cardsMatched) {
            if (cardsMatched) {
                activePlayer.UpdateHighScores(Constants.CARDS_SCORES_COUNT);
                if (isGameOver()) {
                    return;
                }
                // The turn stays, so a bot that just matched is asked to move again.
                makeBotTurn();
                return;
            }

            // The outgoing player's tween stops and cards stay locked until the next banner's
            // callback.
            activePlayer.PlayTweenScale = false;
            playerChanging = true;
            switch (GameState.GameMode) {
                case GameState.GAME_MODE.TWO_PLAYERS:
                    if (activePlayer.GetType() == typeof(FirstPlayer)) {
                        activePlayer = secondPlayer;
                    } else {
                        activePlayer = firstPlayer;
                    }
                    break;
                case GameState.GAME_MODE.ONE_PLAYER:
                    if (activePlayer.GetType() == typeof(FirstPlayer)) {
                        activePlayer = botPlayer;
                    } else {
                        activePlayer = firstPlayer;
                    }
                    break;
            }
            if (isGameOver()) {
                return;
            }


            // During this one-second gap playerChanging still blocks taps; Invoke calls the method
            // by name.
            Invoke("playPlayerAnimation", 1.0f);
        }

        private void playPlayerAnimation() {
            // Runs when the banner's tween ends: unlocks taps, restarts the new player's tween and
            // starts the bot's move if the bot is up.
            playerAnimator.ShowPlayerAnimator(Constants.GetChangingPlayerText(activePlayer.PlayerName), () => {
                playerChanging = false;
                activePlayer.PlayTweenScale = true;
                makeBotTurn();
            });
        }

        private void makeBotTurn() {
            // this != null uses Unity's destroyed-object check, so a callback arriving after the
            // controller is destroyed does nothing.
            if (this != null && activePlayer.GetType() == typeof(Computer)) {
                botPlayer.MakeTurn();
            }
        }

        protected override void OnEnableController() {
            UIEventListener.Get(btnPause).onClick = OnPauseBtnClicked;
        }
        protected override void OnDisableController() {
            UIEventListener.Get(btnPause).onClick = null;
        }

        private void OnPauseBtnClicked(GameObject go) {
            // Clearing the flag holds the ad coroutine in its inner wait until play resumes.
            GameState.GameStarted = false;
            MusicPlayer.PlayAnyBtnSound();
            NavigationController.PushViewController(NavigationController.GAME_CONTROLLERS.GAME_PAUSED_VIEW);
        }



        private IEnumerator FullScreenCoroutine() {
            // Seconds between fullscreen ads: each round requests an ad, waits this long, then
            // shows it.
            float waitTime = 240;

            while (GameState.GameStarted) {
                AdsManager.RequestFullscreen();
                yield return new WaitForSeconds(waitTime);
                // A pause delays the ad until the game resumes, so it never shows over the pause
                // screen and the loop goes on.
                while (!GameState.GameStarted) {
                    yield return new WaitForSeconds(1);
                }
                AdsManager.ShowFullScreen(null);
            }
        }


        /// <summary>
        /// In two-player mode the win sound plays for every result, a draw included; against the
        /// bot a draw or a bot win plays the failed sound. Any other mode gets the draw text and no
        /// sound.
        /// </summary>
        private string getGameOverText() {
            switch (GameState.GameMode) {
                case GameState.GAME_MODE.TWO_PLAYERS:
                    MusicPlayer.PlayUserWinRound();
                    if (firstPlayer.Scores == secondPlayer.Scores) {
                        return Constants.ROUND_DRAW_TEXT;
                    }
                    if (firstPlayer.Scores > secondPlayer.Scores) {
                        return Constants.GetPlayerWinText(firstPlayer.PlayerName);
                    }
                    return Constants.GetPlayerWinText(secondPlayer.PlayerName);

                case GameState.GAME_MODE.ONE_PLAYER:
                    if (firstPlayer.Scores == botPlayer.Scores) {
                        MusicPlayer.PlayUserFailedRound();
                        return Constants.ROUND_DRAW_TEXT;
                    }
                    if (firstPlayer.Scores > botPlayer.Scores) {
                        MusicPlayer.PlayUserWinRound();
                        return Constants.GetPlayerWinText(firstPlayer.PlayerName);
                    }
                    MusicPlayer.PlayUserFailedRound();
                    return Constants.GetPlayerWinText(botPlayer.PlayerName);
                default:
                    return Constants.ROUND_DRAW_TEXT;
            }
        }
    }
}
