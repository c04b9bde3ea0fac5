/*
 * Popup that shows a text passed to Init after it is pushed, and closes with the close sound on a
 * tap of its button or the overlay.
 */
using UnityEngine;
using Controller.BaseControllers;
using Utils;


public class InfoViewController : BaseController
{
    [SerializeField]
    private GameObject btnClose;
    [SerializeField]
    private GameObject overlay;
    [SerializeField]
    private UILabel textLabel;

    /// <summary>
    /// An overload the pushing code calls right after PushViewController, as the main menu does.
    /// </summary>
    public void Init(string textToShow)
    {
        textLabel.text = textToShow;
    }

    protected override void OnEnableController()
    {
        UIEventListener.Get(btnClose).onClick = OnOverlayBtnClicked;
        UIEventListener.Get(overlay).onClick = OnOverlayBtnClicked;
    }

    protected override void OnDisableController()
    {
        UIEventListener.Get(btnClose).onClick = null;
        UIEventListener.Get(overlay).onClick = null;
    }


    private void OnOverlayBtnClicked(GameObject go)
    {
        MusicPlayer.PlayCloseButtonSound();
        destroyController();
    }
}
