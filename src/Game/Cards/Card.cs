/*
 * A single card that flips when tapped. A tap opens it only when fewer than two cards on the field
 * are open, the active player is not the bot and no player change is running. The open or closed
 * state drives one rotation clip, played forward or backward. When an opening finishes, the card
 * reports its id to the callback given in Init, which is the spawner's pair check; a captured card
 * is then tweened beside the active player.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Utils;

namespace Game.Cards {
    public class Card : MonoBehaviour {

        private UIWidget _widget;

        [SerializeField]
        private int cardId;

        [SerializeField]
        private Animation AnimationController;

        private bool _isFindCouple = false;

        private bool isInit = false;

        private TweenPosition _tweenPosition;

        private bool _opened = false;

        private Action<int> onCardOpened = (a) => {

        };

        /// <summary>
        /// Reads the spawner's list, so captured cards, which stay Opened but are removed from it,
        /// do not count toward the two-card limit.
        /// </summary>
        private bool playerCanOpenCard {
            get {
                List<Card> openedCards = Controller.GameVIewController.SharedInstance.CardsSpawner.CardsList.FindAll(item => {
                    return item._opened;
                });
                int openedCardsCount = openedCards == null ? 0 : openedCards.Count;
                return openedCardsCount < 2 && Controller.GameVIewController.SharedInstance.ActivePlayer.GetType() != typeof(Players.Computer) && !Controller.GameVIewController.SharedInstance.playerChanging;
            }
        }

        public UIWidget Widget {
            get {
                return _widget;
            }
        }

        public int CardId {
            get {
                return cardId;
            }
        }

        public bool IsFindCouple {
            get {
                return _isFindCouple;
            }
            set {
                _isFindCouple = value;
            }
        }

        public bool Opened {
            get {
                return _opened;
            }
            set {
                _opened = value;
            }
        }


        /// <summary>
        /// Runs once; later calls keep the first callback and tween.
        /// </summary>
        public void Init(Action<int> onCardOpened) {
            if (isInit) {
                return;
            }
            _widget = GetComponent<UIWidget>();
            this.onCardOpened = onCardOpened;
            _tweenPosition = gameObject.AddComponent<TweenPosition>();
            _tweenPosition.enabled = false;
            _tweenPosition.tweenFactor = 0;
            _tweenPosition.duration = Constants.CARD_TWEEN_POSITION_DURATION;
            updateCardSize();
            isInit = true;
        }

        private void updateCardSize() {
            if (ScreenUtils.ScreenAspectRatio == ScreenUtils.SCREEN_TYPE.RECTANLGE) {
                // Heights fall as the card count rises, e.g. 290, 250 and 200 on RECTANLGE screens
                // for 6, 12 and 20 cards.
                _widget.height = GameState.GameDifficulty == GameState.GAME_DIFFICULTY.EASY ? 290 : (GameState.GameDifficulty == GameState.GAME_DIFFICULTY.NORMAL ? 250 : 200);
            } else {
                _widget.height = GameState.GameDifficulty == GameState.GAME_DIFFICULTY.EASY ? 340 : (GameState.GameDifficulty == GameState.GAME_DIFFICULTY.NORMAL ? 280 : 250);
            }
        }

        private void OnEnable() {
            UIEventListener.Get(gameObject).onClick = OnCardClicked;
        }

        private void OnDisable() {
            UIEventListener.Get(gameObject).onClick = null;
        }

        private void OnCardClicked(GameObject go) {
            if (!playerCanOpenCard) {
                return;
            }
            OpenCard();
        }


        public void playCardTweenPos() {

        }

        private void playAnimation() {
            string animationName = "CardRotationAnimation";
            // Closing plays the same clip backward from its end, so one clip serves both
            // directions.
            if (!_opened) {
                AnimationController[animationName].normalizedTime = 1;
                AnimationController[animationName].speed = -1;
            } else {
                AnimationController[animationName].normalizedTime = 0;
                AnimationController[animationName].speed = 1;
            }
            AnimationController.Play(animationName);
        }

        public void OnAnimationFinished() {
            // Only an opening reports; the backward play after a close does not.
            if (_opened && onCardOpened != null) {
                onCardOpened(cardId);
            }
        }

        public void PlayTweenPosition() {
            // x shifts left for the first player and right otherwise: by 60 or 40 on HARD and by
            // 20 or 0 on other levels, depending on screen type. y steps down per sibling in
            // integer math; with a 600-high player widget, 12 cards and sibling index 3, the drop
            // is (3 - 1) * (600 / 12) / 2 = 50 below the start y.
            Vector2 vector2 = new Vector2(GameState.GameDifficulty == GameState.GAME_DIFFICULTY.HARD ?
                        (Controller.GameVIewController.SharedInstance.ActivePlayer.GetType() == typeof(Players.FirstPlayer) ? (Utils.ScreenUtils.ScreenAspectRatio == Utils.ScreenUtils.SCREEN_TYPE.RECTANLGE ? -60 : -40) : (Utils.ScreenUtils.ScreenAspectRatio == Utils.ScreenUtils.SCREEN_TYPE.RECTANLGE ? 60 : 40)) : (Controller.GameVIewController.SharedInstance.ActivePlayer.GetType() == typeof(Players.FirstPlayer) ? (Utils.ScreenUtils.ScreenAspectRatio == Utils.ScreenUtils.SCREEN_TYPE.RECTANLGE ? -20 : 0) : (Utils.ScreenUtils.ScreenAspectRatio == Utils.ScreenUtils.SCREEN_TYPE.RECTANLGE ? 20 : 0)), Constants.StartedAnimationCardPosition.y - (transform.GetSiblingIndex() - 1) * (Controller.GameVIewController.SharedInstance.ActivePlayer.Widget.height / GameState.GetGameInfo().CardsOnFieldCount) / 2);

            _tweenPosition.enabled = false;
            _tweenPosition.tweenFactor = 0;
            _tweenPosition.from = transform.localPosition;
            _tweenPosition.to = vector2;
            _tweenPosition.PlayForward();
        }


        public void UpdateWidgetsDepth(int depth) {
            UIWidget[] allWidgets = GetComponentsInChildren<UIWidget>();

            foreach (UIWidget w in allWidgets) {
                // Adding the sibling index draws later captured cards above earlier ones in the
                // same pile.
                w.depth += depth;
            }
        }


        public void OpenCard() {
            // Ignores taps during a flip and on a card that is already open.
            if (AnimationController.isPlaying || _opened) {
                return;
            }
            MusicPlayer.PlayOpenCardSound();
            _opened = true;
            playAnimation();
        }

        public void CloseCard() {
            if (!_opened) {
                return;
            }
            MusicPlayer.PlayCardClosedSound();
            _opened = false;
            playAnimation();
        }
    }
}
