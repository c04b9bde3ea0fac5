/*
 * Deals and judges the cards. On game start it shuffles the prefab list, clones the first
 * CardsOnFieldCount / 2 prefabs twice each, shuffles the result and lays it out in the table. Each
 * card calls back into OnCardOpened when it finishes opening. Once two cards are open, it either
 * closes them or moves the pair to the active player, then tells GameVIewController which of the
 * two happened.
 */
using System.Collections.Generic;
using UnityEngine;
using Utils;

namespace Game.Cards {
    public class CardsSpawner : MonoBehaviour, GameListener {

        [SerializeField]
        private List<Card> cardPrefabsList;

        private List<Card> _cardsList = new List<Card>();
        [SerializeField]
        private UITable contentTable;

        public List<Card> CardsList {
            get {
                return _cardsList;
            }
        }
       

        public void GameStarted() {
            spawnCardsToField();
        }

        public void GameOver() {
           
            // Destroys only the cards still on the field; captured cards have been moved under the
            // player objects.
            foreach (Card card in _cardsList) {
                NGUITools.Destroy(card.gameObject);
            }
            _cardsList.Clear();
        }

        private void spawnCardsToField() {
            cardPrefabsList.Shuffle();
            GameState.GameInfo gameInfo = GameState.GetGameInfo();

            contentTable.columns = gameInfo.TableColumnsCount;
            // On HARD, 20 cards come from 10 prefabs, so the prefab list needs at least that many
            // entries.
            for (int i = 0; i < gameInfo.CardsOnFieldCount / 2; i++) {
                AddCardToList(cardPrefabsList[i].gameObject);
                AddCardToList(cardPrefabsList[i].gameObject);
            }
            // Cards are created under the spawner, shuffled, and then moved into the table before
            // Reposition lays out the grid.
            _cardsList.Shuffle();
            foreach (Card c in _cardsList) {
                c.transform.SetParent(contentTable.transform);
            }
            contentTable.Reposition();
        }

        private void AddCardToList(GameObject cardPrefab) {
            Card card = spawnCard(cardPrefab);
            card.Init(OnCardOpened);
            _cardsList.Add(card);
        }

        private Card spawnCard(GameObject cardPrefab) {
            return NGUITools.AddChild(gameObject, cardPrefab).GetComponent<Card>();
        }

        private void OnCardOpened(int openedCardId) {
            int countOfCardsForPlayersPossession = 2;
            List<Card> openedCards = _cardsList.FindAll(item => {
                return item.Opened;
            });

            // The first card of a pair only waits for the second.
            if (openedCards != null && openedCards.Count < countOfCardsForPlayersPossession) {
                return;
            }

            // The pair matches when both open cards share the id of the card just opened;
            // otherwise both are flipped back.
            List<Card> coupleCards = openedCards.FindAll(item => {
                return item.CardId == openedCardId;
            });

            if (coupleCards == null || coupleCards.Count < countOfCardsForPlayersPossession) {
                foreach (Card card in openedCards) {
                    card.CloseCard();
                }
                Controller.GameVIewController.SharedInstance.OnCardOpened(false);

            } else {

                foreach (Card card in openedCards) {
                    // Leaving the field list is how isGameOver later sees an empty field.
                    _cardsList.Remove(card);
                    card.transform.SetParent(Controller.GameVIewController.SharedInstance.ActivePlayer.transform);
                    int siblingIndex = card.transform.GetSiblingIndex();
                    card.UpdateWidgetsDepth(siblingIndex);
                    card.PlayTweenPosition();
                }
                Controller.GameVIewController.SharedInstance.OnCardOpened(true);
            }
        }
    }
}
