/*
 * Root screen switcher: each GAME_CONTROLLERS value maps to a prefab set in the Inspector, and
 * pushing a value instantiates that prefab as a child of this object. Screens move on by
 * destroying themselves through BaseController.destroyController and pushing the next value
 * through the static PushViewController, which relies on the Instance set in Awake. Awake also
 * starts purchasing and ads and opens the menu.
 */
using UnityEngine;
using Controller.BaseControllers;

namespace Controller.BaseControllers
{    
    public class NavigationController : MonoBehaviour
    {
        public enum GAME_CONTROLLERS
        {
            BANNERS_VIEW,
            GAME,
            MENU,
            DIFFICULTY,
            SETTINGS_VIEW,
            GAME_PAUSED_VIEW,
            DIALOG_BOX_VIEW,
            INFO_VIEW,
            CONGRATULATIONS,
            HELP_VIEW,
            PARENT_VIEW
        }

        static NavigationController Instance;
        [SerializeField] GameObject helpViewController;
        [SerializeField] GameObject congratulationsController = null;
        [SerializeField] GameObject infoViewController;
        [SerializeField] GameObject dialogBoxController;
        [SerializeField] GameObject gamePausedViewController;
        [SerializeField] AdsManager adsManager;
        [SerializeField] GameObject settingsViewController;
        [SerializeField] GameObject bannersViewControllerPrefab;
        [SerializeField] GameObject gameDifficultyControllerPrefab;
        [SerializeField] GameObject gameControllerPrefab;
        [SerializeField] GameObject menuControllerPrefab;
        [SerializeField] GameObject parentViewPrefab;

        /// <summary>
        /// Purchasing starts before ShowBanner because ShowBanner reads the no-ads item from the
        /// purchasing plugin. Instance is set before the menu is pushed so that code run while the
        /// menu is created can already call the static methods.
        /// </summary>
        void Awake()
        {
            Purchasing.UnityPluginsPurchase.Instance.InitializePurchasing();
            showAds();
            Instance = this;
            pushViewController(GAME_CONTROLLERS.MENU);
        }

        GameObject pushViewController(GAME_CONTROLLERS gameControllerType)
        {
            GameObject gameControllerGO = getViewControllerPrefab(gameControllerType);
            GameObject viewController = null;

            // An unassigned prefab, or a value with no case below, gives null; then nothing is
            // created and the caller gets null back.
            if(gameControllerGO != null)
            {
                // NGUITools.AddChild instantiates the prefab under this object, so every screen
                // shares this parent.
                viewController = NGUITools.AddChild(gameObject, gameControllerGO);
            }
            return viewController;
        }

        GameObject getViewControllerPrefab(GAME_CONTROLLERS gameControllerType)
        {
            switch(gameControllerType)
            {
            case GAME_CONTROLLERS.HELP_VIEW:
                return helpViewController;
            case GAME_CONTROLLERS.CONGRATULATIONS:
                return congratulationsController;
            case GAME_CONTROLLERS.INFO_VIEW:
                return infoViewController;
            case GAME_CONTROLLERS.DIALOG_BOX_VIEW:
                return dialogBoxController;
            case GAME_CONTROLLERS.GAME_PAUSED_VIEW:
                return gamePausedViewController;
            case GAME_CONTROLLERS.SETTINGS_VIEW:
                return settingsViewController;
            case GAME_CONTROLLERS.BANNERS_VIEW:
                return bannersViewControllerPrefab;
            case GAME_CONTROLLERS.DIFFICULTY:
                return gameDifficultyControllerPrefab;
            case GAME_CONTROLLERS.GAME:
                return gameControllerPrefab;
            case GAME_CONTROLLERS.MENU:
                return menuControllerPrefab;
            case GAME_CONTROLLERS.PARENT_VIEW:
                return parentViewPrefab;
            }
            return null;
        }
        
        public static GameObject PushViewController(GAME_CONTROLLERS gameControllerType)
        {
            return Instance.pushViewController(gameControllerType);
        }

        public static void DestroyController(GameObject go)
        {
            // Unity defers Destroy to the end of the current frame, so a screen that destroys
            // itself and pushes the next one briefly coexists with it.
            Destroy(go);
        }

        void showAds()
        {
            adsManager.Init();
            AdsManager.ShowBanner();
        }
    }
}
