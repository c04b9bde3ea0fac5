/*
 * Binds the settings screen to MusicPlayer's sound and music flags. Init copies the stored flags
 * into the two toggles, and the change handlers added in OnEnableController write each change back
 * and relabel it; a checked toggle means that output is off. OnDisableController removes the
 * handlers, so enabling the screen again does not stack them.
 */
using UnityEngine;
using Utils;
using System;
using Controller.BaseControllers;

namespace Controller {
    public class SettingsViewController : BaseController {

        [SerializeField]
        private UIToggle btnDisableMusic;
        [SerializeField]
        private UILabel soundLabel;
        [SerializeField]
        private UILabel musicLabel;
        [SerializeField]
        private GameObject btnClose;
        [SerializeField]
        private GameObject overlay;
        [SerializeField]
        private GameObject btnRestorePurchases;

        [SerializeField]
        private UIToggle btnDisableSound;

        protected override void Init() {
            btnDisableSound.value = MusicPlayer.DisableSound;
            btnDisableMusic.value = MusicPlayer.DisableMusic;
        }
        protected override void OnEnableController() {
            UIEventListener.Get(btnDisableMusic.gameObject).onClick = OnMusicBtnClicked;
            // Both toggles share this click handler, which only plays the button sound; the flag
            // itself changes through onChange.
            UIEventListener.Get(btnDisableSound.gameObject).onClick = OnMusicBtnClicked;
            btnDisableMusic.onChange.Add(new EventDelegate(() => {
                MusicPlayer.DisableMusic = btnDisableMusic.value;
                musicLabel.text = btnDisableMusic.value ? "music off" : "music on";
            }));
            // The close button gets two handlers, the close sound and then the overlay handler
            // that destroys the screen; a tap on the overlay closes without a sound.
            UIEventListener.Get(btnClose).onClick += OnCloseBtnClicked;
            UIEventListener.Get(btnClose).onClick += OnOverlayBtnClicked;
           
            btnDisableSound.onChange.Add(new EventDelegate(() => {
                MusicPlayer.DisableSound = btnDisableSound.value;
                soundLabel.text = btnDisableSound.value ? "sound off" : "sound on";
            }));

            UIEventListener.Get(overlay).onClick = OnOverlayBtnClicked;

            // The restore button is optional; when it is not assigned, the screen works without
            // it.
            if (btnRestorePurchases != null) {
                UIEventListener.Get(btnRestorePurchases).onClick = OnRestoreBtnClicked;
            }

        }

        private void OnMusicBtnClicked(GameObject go)
        {
            MusicPlayer.PlayAnyBtnSound();
        }

        protected override void OnDisableController() {
            UIEventListener.Get(btnDisableMusic.gameObject).onClick = null;
            UIEventListener.Get(btnDisableSound.gameObject).onClick = null;
            UIEventListener.Get(btnClose).onClick = null;
            btnDisableMusic.onChange.Clear();
            btnDisableSound.onChange.Clear();
            if (btnRestorePurchases != null) {
                UIEventListener.Get(btnRestorePurchases).onClick = null;
            }
            UIEventListener.Get(overlay).onClick = null;
        }

        private void OnRestoreBtnClicked(GameObject go) {
            MusicPlayer.PlayAnyBtnSound();
            // Restore runs only after the parent check screen resolves, and is skipped if this
            // screen was destroyed meanwhile or the store is not initialised.
            ParentControl.ParentControlView.OnExampleResolvedCallBack = new Action(() => {
                if (this == null) {
                    return;
                }
                if (Purchasing.UnityPluginsPurchase.MarketInit) {
                    Purchasing.UnityPluginsPurchase.Instance.RestorePurchases();
                }
            });
            NavigationController.PushViewController(NavigationController.GAME_CONTROLLERS.PARENT_VIEW);
        }

        private void OnCloseBtnClicked(GameObject go) {
            MusicPlayer.PlayCloseButtonSound();
        }

        /// <summary>
        /// Virtual; both the close button and the overlay route here.
        /// </summary>
        protected virtual void OnOverlayBtnClicked(GameObject go) {
            destroyController();
        }
    }
}
