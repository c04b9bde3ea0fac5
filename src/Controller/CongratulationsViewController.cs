/*
 * Congratulation screen: Init sets the message and replays a half-second scale-in tween. After
 * three seconds, an overlay click closes both the game view and this screen and opens the menu.
 */
using UnityEngine;
using Utils;
using Controller.BaseControllers;

namespace Controller{
    public class CongratulationsViewController : Controller.BaseControllers.BaseController {
        [SerializeField] GameObject overlay;
        TweenScale _tweenScale;
        private const float timerPeriod = 3f;

        [SerializeField] UILabel label;
        bool userCanDestroyController;

        public void Init(string textToShow){
            label.text = textToShow;

            _tweenScale = GetComponentInChildren<TweenScale> ();
            _tweenScale.enabled = false;
            _tweenScale.duration = 0.5f;
            _tweenScale.tweenFactor = 0f;
            _tweenScale.PlayForward ();

            // Invoke looks the method up by name, so renaming OnTimerOver would silently stop the
            // unlock; until it fires, overlay clicks are ignored.
            Invoke ("OnTimerOver", timerPeriod);
        }

        private void OnTimerOver() {
            userCanDestroyController = true;
        }

        protected override void OnEnableController(){
            UIEventListener.Get (overlay).onClick = onOverlayClicked;
        }

        protected override void OnDisableController(){
            UIEventListener.Get (overlay).onClick = null;
        }

        void onOverlayClicked(GameObject go) {
            if (userCanDestroyController) {
                MusicPlayer.PlayAnyBtnSound ();
                if (GameVIewController.SharedInstance != null)
                {
                    GameVIewController.SharedInstance.destroyController();
                }
                destroyController ();
                    
                NavigationController.PushViewController (NavigationController.GAME_CONTROLLERS.MENU);
            }
        }
    }
}
