/*
 * Difficulty picker: each mode button stores its level in GameState.GameDifficulty, then replaces
 * this screen with the game, while Back returns to the menu. Init runs the view animation at
 * triple speed and starts a loop that replays it on a timer.
 */
using UnityEngine;
using Utils;
using Controller.BaseControllers;

namespace Controller{
    public class GameDifficulyViewController : Controller.BaseControllers.BaseController {
        [SerializeField] GameObject btnBack;
        [SerializeField] AnimationClip scaleAnimationClip;
        [SerializeField] Animation animationController;
        [SerializeField] GameObject btnEasyMode;
        [SerializeField] GameObject btnNormalMode;
        [SerializeField] GameObject btnHardMode;
        
        protected override void Init () {
            animationController ["DifficultyViewAnimation"].speed = 3;
            playScaleAnimation();
        }

        protected override void OnEnableController(){
            UIEventListener.Get(btnBack).onClick = OnBtnBackClicked;
            UIEventListener.Get(btnEasyMode).onClick = OnBtnEasyModeClicked;
            UIEventListener.Get (btnNormalMode).onClick = OnBtnNormalModeClicked;
            UIEventListener.Get (btnHardMode).onClick = OnBtnHardModeClicked;
        }

        protected override void OnDisableController(){
            UIEventListener.Get(btnBack).onClick = null;
            UIEventListener.Get(btnEasyMode).onClick = null;
            UIEventListener.Get (btnNormalMode).onClick = null;
            UIEventListener.Get (btnHardMode).onClick = null;
        }

        void OnBtnEasyModeClicked(GameObject go) {
            MusicPlayer.PlayAnyBtnSound ();
            GameState.GameDifficulty = GameState.GAME_DIFFICULTY.EASY;
            StartGame();
        }

        void OnBtnNormalModeClicked(GameObject go) {
            MusicPlayer.PlayAnyBtnSound ();
            GameState.GameDifficulty = GameState.GAME_DIFFICULTY.NORMAL;
            StartGame();
        }

        void OnBtnHardModeClicked(GameObject go) {
            MusicPlayer.PlayAnyBtnSound ();
            GameState.GameDifficulty = GameState.GAME_DIFFICULTY.HARD;
            StartGame();
        }

        public void playScaleAnimation()
        {
            animationController.Play("DifficultyViewAnimation");
            // The delay uses the clip's length at normal speed, but the clip plays at speed 3. A
            // 1.5 s clip finishes in 0.5 s, and the next replay starts 5.5 s after the last,
            // leaving about 5 s idle. Invoke finds the method by name, and the loop has no stop
            // condition of its own.
            Invoke("playScaleAnimation", scaleAnimationClip.length + 4);
        }

        void StartGame(){
            // Destroy is deferred, so this screen and the new game screen exist together until the
            // frame ends.
            destroyController();
            NavigationController.PushViewController(NavigationController.GAME_CONTROLLERS.GAME);
        }

        void OnBtnBackClicked(GameObject go)
        {
            MusicPlayer.PlayCloseButtonSound ();
            destroyController ();
            NavigationController.PushViewController(NavigationController.GAME_CONTROLLERS.MENU);
        }
    }
}
