/*
 * Help screen that hides the banner ad while open and shows it again when disposed; the close
 * button and the overlay both play the button sound and close it.
 */
using UnityEngine;
using ParentControl;
using Utils;
using Controller.BaseControllers;

public class HelpViewController : BaseController
{
    [SerializeField]
    private GameObject btnClose;
    [SerializeField]
    private GameObject overlay;

    protected override void Init()
    {
        AdsManager.HideBanner();
    }

    protected override void Dispose()
    {
        AdsManager.ShowBanner();
    }

    protected override void OnEnableController()
    {
        UIEventListener.Get(btnClose).onClick = onOverlayClicked;
        UIEventListener.Get(overlay).onClick = onOverlayClicked;
    }

    protected override void OnDisableController()
    {
        UIEventListener.Get(btnClose).onClick = null;
        UIEventListener.Get(overlay).onClick = null;
    }

    private void onOverlayClicked(GameObject go)
    {
        MusicPlayer.PlayAnyBtnSound();
        destroyController();
    }
}
