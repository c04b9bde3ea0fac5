/*
 * Drives the more-games screen. When it is enabled, it sets a click handler on each of six
 * serialized button objects: five play a button sound and open a link from Constants, and one
 * closes the screen and asks the navigation controller for the menu. Disabling clears every
 * handler, so the listeners that UIEventListener.Get added keep no callbacks while the screen is
 * off.
 */
using UnityEngine;
using Controller.BaseControllers;
using Utils;

/// <summary>
/// More games: one button for each of the links in Constants, and a back button to the menu.
/// </summary>
public class BannersViewController : BaseController
{
    [SerializeField]
    private GameObject btnBack;
    [SerializeField]
    private GameObject btnJumper;
    [SerializeField]
    private GameObject btnSquirrel;
    [SerializeField]
    private GameObject btnGoodOldPuzzles;
    [SerializeField]
    private GameObject btnCoolOldPuzzles;
    [SerializeField]
    private GameObject btnJigsawPuzzleCraft;

    protected override void OnEnableController() {
        UIEventListener.Get(btnBack).onClick = OnBtnBackClicked;
        // Each lambda ignores the tapped object and captures only its own constant URL.
        UIEventListener.Get(btnJumper).onClick = go => openLink(Constants.JUMPER_PLATFORM_URL);
        UIEventListener.Get(btnSquirrel).onClick = go => openLink(Constants.SQUIRREL_PLATFORM_URL);
        UIEventListener.Get(btnGoodOldPuzzles).onClick = go => openLink(Constants.GOOD_OLD_PUZZLES_PLATFORM_URL);
        UIEventListener.Get(btnCoolOldPuzzles).onClick = go => openLink(Constants.COOL_OLD_PUZZLES_PLATFORM_URL);
        UIEventListener.Get(btnJigsawPuzzleCraft).onClick = go => openLink(Constants.JIGSAW_PUZZLE_CRAFT_URL);
    }

    protected override void OnDisableController() {
        UIEventListener.Get(btnBack).onClick = null;
        UIEventListener.Get(btnJumper).onClick = null;
        UIEventListener.Get(btnSquirrel).onClick = null;
        UIEventListener.Get(btnGoodOldPuzzles).onClick = null;
        UIEventListener.Get(btnCoolOldPuzzles).onClick = null;
        UIEventListener.Get(btnJigsawPuzzleCraft).onClick = null;
    }

    private void openLink(string url) {
        MusicPlayer.PlayAnyBtnSound();
        Application.OpenURL(url);
    }

    private void OnBtnBackClicked(GameObject go) {
        MusicPlayer.PlayCloseButtonSound();
        // The screen destroys itself before the menu is pushed, so the back button does not stack
        // screens.
        destroyController();
        NavigationController.PushViewController(NavigationController.GAME_CONTROLLERS.MENU);
    }
}
