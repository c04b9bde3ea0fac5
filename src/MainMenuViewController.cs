/*
 * Main menu that routes each button to a screen. The game mode buttons record the mode in
 * GameState and replace the menu with the difficulty picker. Help, settings and the no-ads gate
 * open on top of the menu. The no-ads button is hidden once the purchase is known, either at Init
 * or through the purchase event subscribed in Init and removed in Dispose.
 */
using UnityEngine;
using Controller.BaseControllers;
using Purchasing;
using System;

public class MainMenuViewController : BaseController
{
    [SerializeField]
    private GameObject btnHowToPlay;
    [SerializeField]
    private GameObject btnSettings;
    [SerializeField]
    private GameObject btnMoreGames;
    [SerializeField]
    private GameObject btnOnePlayer;
    [SerializeField]
    private GameObject btnTwoPlayers;
    [SerializeField]
    private GameObject btnMultiPlayer;
    [SerializeField]
    private GameObject btnNoAds;
    [SerializeField]
    private NativeShare nativeShare;
    [SerializeField]
    private UISprite btnShare;

    protected override void Init() {
        btnNoAds.SetActive(!AdsManager.NoAdsPurchased);
        UnityPluginsPurchase.OnProcessPurchase += onProductPuchased;
        // The share sprite is the Android one on every platform.
        btnShare.spriteName = "btn_share_android";
    }

    protected override void Dispose() {
        // Unsubscribing here stops the static event from calling into a destroyed menu.
        UnityPluginsPurchase.OnProcessPurchase -= onProductPuchased;
    }

    protected override void OnEnableController() {
        UIEventListener.Get(btnHowToPlay).onClick = OnBtnHowToPlayClicked;
        UIEventListener.Get(btnSettings).onClick = OnSettingsBtnClicked;
        UIEventListener.Get(btnMoreGames).onClick = OnMoreGamesBtnClicked;
        UIEventListener.Get(btnOnePlayer).onClick = OnBtnOnePlayerClicked;
        UIEventListener.Get(btnTwoPlayers).onClick = OnTwoPlayersClicked;
        UIEventListener.Get(btnMultiPlayer).onClick = OnBtnMultiPlayerClicked;
        UIEventListener.Get(btnNoAds).onClick = onNoAdsBtnClicked;
        UIEventListener.Get(btnShare.gameObject).onClick = onShareImageBtnClicked;
    }

    protected override void OnDisableController() {
        UIEventListener.Get(btnHowToPlay).onClick = null;
        UIEventListener.Get(btnSettings).onClick = null;
        UIEventListener.Get(btnMoreGames).onClick = null;
        UIEventListener.Get(btnOnePlayer).onClick = null;
        UIEventListener.Get(btnTwoPlayers).onClick = null;
        UIEventListener.Get(btnMultiPlayer).onClick = null;
        UIEventListener.Get(btnNoAds).onClick = null;
        UIEventListener.Get(btnShare.gameObject).onClick = null;
    }

    private void onShareImageBtnClicked(GameObject go) {
        Utils.MusicPlayer.PlayAnyBtnSound();
        nativeShare.ShareImageWithText(Constants.SHARE_TEXT);
    }

    private void onNoAdsBtnClicked(GameObject go) {
        Utils.MusicPlayer.PlayAnyBtnSound();
        // The purchase starts only after the parent check screen succeeds, and is skipped if the
        // menu has been destroyed by then.
        ParentControl.ParentControlView.OnExampleResolvedCallBack = new Action(() => {
            if (this == null) {
                return;
            }
            // This product id must match the one checked in onProductPuchased.
            UnityPluginsPurchase.Instance.BuyProductID("item.noads");
        });
        NavigationController.PushViewController(NavigationController.GAME_CONTROLLERS.PARENT_VIEW);
    }

    private void onProductPuchased(string productId, bool purchased) {
        // Only a completed purchase of that product hides the button; other products and failed
        // purchases are ignored.
        if ("item.noads".Equals(productId) && purchased) {
            btnNoAds.SetActive(false);
        }
    }

    private void OnMoreGamesBtnClicked(GameObject go) {
        Utils.MusicPlayer.PlayAnyBtnSound();
        // The menu is destroyed before the banners view is pushed, so it is replaced rather than
        // covered.
        destroyController();
        NavigationController.PushViewController(NavigationController.GAME_CONTROLLERS.BANNERS_VIEW);
    }

    private void OnBtnOnePlayerClicked(GameObject go) {
        Utils.MusicPlayer.PlayAnyBtnSound();
        GameState.GameMode = GameState.GAME_MODE.ONE_PLAYER;
        showGameDifficultyView();
    }


    private void OnBtnMultiPlayerClicked(GameObject go) {
        Utils.MusicPlayer.PlayAnyBtnSound();
        // Multiplayer is not playable from here: it only shows an info popup and never sets the
        // MULTIPLAYER mode.
        InfoViewController icv = NavigationController.PushViewController(NavigationController.GAME_CONTROLLERS.INFO_VIEW).GetComponent<InfoViewController>();
        icv.Init(Constants.COMING_SOON_TEXT);
    }

    private void OnBtnHowToPlayClicked(GameObject go) {
        Utils.MusicPlayer.PlayAnyBtnSound();
        NavigationController.PushViewController(NavigationController.GAME_CONTROLLERS.HELP_VIEW);
    }

    private void OnTwoPlayersClicked(GameObject go) {
        Utils.MusicPlayer.PlayAnyBtnSound();
        GameState.GameMode = GameState.GAME_MODE.TWO_PLAYERS;
        showGameDifficultyView();
    }

    private void showGameDifficultyView() {
        destroyController();
        NavigationController.PushViewController(NavigationController.GAME_CONTROLLERS.DIFFICULTY);

    }

    private void OnSettingsBtnClicked(GameObject go) {
        Utils.MusicPlayer.PlayAnyBtnSound();
        // Settings open over the menu without destroying it.
        NavigationController.PushViewController(NavigationController.GAME_CONTROLLERS.SETTINGS_VIEW);
    }
}
