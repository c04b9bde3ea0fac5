/*
 * Yes/no dialog: Init stores two callbacks, and the Yes button runs the first. The No button, the
 * close button and the overlay all run the second, and the dialog destroys itself either way.
 */
using UnityEngine;
using System;


public class DialogBoxViewController : Controller.BaseControllers.BaseController
{
    [SerializeField] GameObject btnClose;
    [SerializeField] GameObject overlay;
    [SerializeField] GameObject btnYes;
    [SerializeField] GameObject btnNo;
    Action OnYesBtnClickedAction = new Action(delegate() {});
    Action OnNoBtnClickedAction = new Action(delegate() {});

    /// <summary>
    /// Null defaults overwrite the empty initial delegates, which is why the click paths check for
    /// null.
    /// </summary>
    public void Init(Action OnYesBtnClicked = null, Action OnNoBtnClicked = null)
    {
        OnYesBtnClickedAction = OnYesBtnClicked;
        OnNoBtnClickedAction = OnNoBtnClicked;
    }

    protected override void OnEnableController()
    {
        UIEventListener.Get(btnClose).onClick = OnNoBtnClicked;
        UIEventListener.Get(btnYes).onClick = OnYesBtnClicked;
        UIEventListener.Get(btnNo).onClick = OnNoBtnClicked;
        UIEventListener.Get(overlay).onClick = OnOverlayClicked;
    }

    protected override void OnDisableController()
    {
        UIEventListener.Get(overlay).onClick = null;
        UIEventListener.Get(btnClose).onClick = null;
        UIEventListener.Get(btnYes).onClick = null;
        UIEventListener.Get(btnNo).onClick = null;
        UIEventListener.Get(overlay).onClick = null;
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so the callback run after it still finds this
    /// dialog alive; the No path runs its callback first.
    /// </summary>
    void OnYesBtnClicked(GameObject go)
    {
        Utils.MusicPlayer.PlayAnyBtnSound();
        destroyController();
        if (OnYesBtnClickedAction != null)
            OnYesBtnClickedAction();
    }

    /// <summary>
    /// Closes as No, but without the button sound.
    /// </summary>
    void OnOverlayClicked(GameObject go)
    {
        closeController();
    }


    void closeController()
    {
        if (OnNoBtnClickedAction != null)
            OnNoBtnClickedAction();
        destroyController();
    }

    void OnNoBtnClicked(GameObject go)
    {
        Utils.MusicPlayer.PlayCloseButtonSound();
        closeController();
    }
}
