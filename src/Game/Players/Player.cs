/*
 * Base component for a player that shows its score and name in labels and can play a pulse effect.
 * GameStarted must run first, because it caches the widget, sets the tween to grow from scale 1 to
 * 1.1 over 0.5 seconds, and resets the score to zero. UpdateHighScores then adds to the running
 * total and refreshes the label.
 */
using UnityEngine;

namespace Game.Players
{
	public abstract class Player : MonoBehaviour, GameListener
	{
		[SerializeField]
		ParticleSystem snowParticleSystem;

		[SerializeField]
		TweenScale tweenScale;

		public string PlayerName{ get { return playerName; } }

		private UIWidget _widget;

		/// <summary>
		/// True replays the snow effect and restarts the tween from its start. False stops the
		/// tween and snaps the scale back to 1.
		/// </summary>
		public bool PlayTweenScale {
			set {
				if (value) {
					snowParticleSystem.Play ();
					tweenScale.tweenFactor = 0f;
					tweenScale.PlayForward ();
				} else {
					tweenScale.enabled = false;
					transform.localScale = Vector3.one;
				}
			}
		}

		public UIWidget Widget {
			get {
				return _widget;
			}
		}

		[SerializeField]
		UILabel highScoreLabel;

		[SerializeField]
		UILabel playerNameLabel;

		private int scores;

		protected Player ()
		{
		}

		protected virtual string playerName {
			get {
				return "Player 1";
			}
		}

		public int Scores {
			get {
				return scores;
			}
			set {
				scores = value;
			}
		}

		#region GameListener

		public void GameStarted ()
		{
			// Widget returns null until this method has run.
			this._widget = GetComponent<UIWidget> ();
			tweenScale.enabled = false;
			tweenScale.duration = 0.5f;
			tweenScale.from = Vector3.one;
			tweenScale.to = Vector3.one * 1.1f;
			this.scores = 0;
			this.highScoreLabel.text = this.scores.ToString ();
			this.playerNameLabel.text = this.playerName;
		}

		public void GameOver ()
		{
		}

		#endregion

		public void UpdateHighScores (int score)
		{
			this.scores += score;
			this.highScoreLabel.text = this.scores.ToString ();
		}
	}
}
