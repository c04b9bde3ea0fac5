/*
 * Shows a text banner that scales in over one second, runs a stored callback and then hides
 * itself. GameStarted hides the banner and hooks the tween's finish handler. Each
 * ShowPlayerAnimator call stores a new callback and replays the tween from its start. GameOver
 * drops both the callback and the finish handler.
 */
using UnityEngine;
using System;

public class ChangingPlayerAnimator : MonoBehaviour, GameListener {

    [SerializeField]
    private UILabel label;
    [SerializeField]
    private TweenScale tweenScale;

    private Action callbackToCall = () => {

    };

    public void GameStarted() {
        gameObject.SetActive(false);
        tweenScale.enabled = false;
        tweenScale.duration = 1;
        tweenScale.tweenFactor = 0;
        tweenScale.SetOnFinished(new EventDelegate(onTweenPlayed));
    }

    public void ShowPlayerAnimator(string textToShow, Action onPlayerAnimationCompleted = null) {
        callbackToCall = onPlayerAnimationCompleted;
        label.text = textToShow;
        tweenScale.enabled = false;
        tweenScale.tweenFactor = 0;
        gameObject.SetActive(true);
        tweenScale.PlayForward();
    }

    private void onTweenPlayed() {
        if (callbackToCall != null) {
            callbackToCall();
        }
        gameObject.SetActive(false);
    }



    public void GameOver() {
        callbackToCall = null;
        gameObject.SetActive(false);
        tweenScale.onFinished.Clear();
    }
}
