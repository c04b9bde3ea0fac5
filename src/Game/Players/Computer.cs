/*
 * Computer-controlled opponent that takes a turn by opening two face-down cards, pausing between
 * actions. MakeTurn stops any earlier turn coroutine before starting a new one, so only one bot
 * turn runs at a time. Each wait repeats while GameState.GameStarted is false, which holds the bot
 * until the game resumes. Cards come from the shared card list on
 * GameVIewController.SharedInstance.CardsSpawner.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Controller;
using Game.Cards;
using UnityEngine;

namespace Game.Players
{
	public class Computer : Player
	{
		private const float turnToWaitTime = 1.5f;

		protected override string playerName {
			get {
				return "Opponent";
			}
		}

		public Computer ()
		{
		}

		public void MakeTurn ()
		{
			StopAllCoroutines ();
			StartCoroutine (BotTurnCoroutine ());
		}

		IEnumerator BotTurnCoroutine ()
		{
			yield return new WaitForSeconds (turnToWaitTime);
			while (!GameState.GameStarted) {
				yield return new WaitForSeconds (turnToWaitTime);
			}

			// Next(0, 100) returns 0 to 99, and 80 of those values are below 80, so the bot opens
			// two random cards 80% of the time.
			var openRandomCard = _random.Next (0, 100) < 80;

			if (openRandomCard) {
				OpenRandomCard ();
				yield return new WaitForSeconds (turnToWaitTime);
				while (!GameState.GameStarted) {
					yield return new WaitForSeconds (turnToWaitTime);
				}
				OpenRandomCard ();
			} else {
				var card = getRandomCard ();
				OpenCard (card);
				yield return new WaitForSeconds (turnToWaitTime);
				while (!GameState.GameStarted) {
					yield return new WaitForSeconds (turnToWaitTime);
				}
				// In the other 20% of turns, the second pick is an unopened card with the same
				// CardId as the first, which makes a matching pair. If no such card exists, Find
				// returns null and OpenCard skips it.
				OpenCard (GameVIewController.SharedInstance.CardsSpawner.CardsList.Find (item => !item.Opened && item.CardId == card.CardId));
			}
		}

		void OpenCard (Card card)
		{
			if (card != null) {
				card.OpenCard ();
			}
		}

		void OpenRandomCard ()
		{
			OpenCard (getRandomCard ());
		}

		Card getRandomCard ()
		{
			var notOpenedCards = GameVIewController.SharedInstance.CardsSpawner.CardsList.FindAll (item => !item.Opened);
			return notOpenedCards [_random.Next (0, notOpenedCards.Count)];
		}

		static System.Random _random = new System.Random ();
	}
}
