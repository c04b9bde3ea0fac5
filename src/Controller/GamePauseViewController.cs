/*
 * Pause screen built on the settings view: the banner is hidden while it is open and shown again
 * when it is destroyed, and Quit replaces it with a yes/no dialog.
 */
using UnityEngine;
using Utils;
using Controller.BaseControllers;

namespace Controller{
    public class GamePauseViewController : SettingsViewController {
        [SerializeField] GameObject btnQuit;
        public bool forceQuit = false;

        protected override void Init () {
            base.Init ();
            AdsManager.HideBanner ();
        }

        protected override void Dispose () {
            base.Dispose ();
            // AdsManager.ShowBanner returns early once no-ads is owned.
            AdsManager.ShowBanner ();
            // After Quit or game over, GameStarted is left alone here. The dialog's No action sets
            // it instead.
            if (!forceQuit) {
                GameState.GameStarted = true;
            }
        }

        protected override void OnEnableController(){
            base.OnEnableController ();
            UIEventListener.Get(btnQuit).onClick = OnBtnQuitClicked;

        }

        protected override void OnDisableController(){
            base.OnDisableController ();
            UIEventListener.Get(btnQuit).onClick = null;
        }
    
        /// <summary>
        /// forceQuit is set before destroyController because Dispose reads it when the object is
        /// destroyed. The Yes action closes the game view and opens the menu.
        /// </summary>
        void OnBtnQuitClicked(GameObject go){
            forceQuit = true;
            MusicPlayer.PlayAnyBtnSound();
            destroyController ();

            DialogBoxViewController dialogController = NavigationController.PushViewController(NavigationController.GAME_CONTROLLERS.DIALOG_BOX_VIEW).GetComponent<DialogBoxViewController>();
            dialogController.Init(delegate() {
                GameVIewController.SharedInstance.destroyController ();
                NavigationController.PushViewController(NavigationController.GAME_CONTROLLERS.MENU);
            }, delegate() {
                GameState.GameStarted = true;
            });
        }
    }
}
