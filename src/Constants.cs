/*
 * Collects fixed settings for the app: ad server and no-ads purchase values, card table layout and
 * tween timings, AdMob ad unit ids, and store links for other games. It also holds the card start
 * position and UI text, with helpers that put player names into messages.
 */
using UnityEngine;

public class Constants : MonoBehaviour
{
    //Server Configuration
    public const string WEB_BASED_SERVER_URL = "http://ads.example:8080/ad-server/";
    public const string WEB_BASED_SERVER_SLOT_ID = "cards_games";
    public const float NO_ADS_COST = 0.99f;
    /// <summary>
    /// AdsManager compares against its own copy of this literal rather than this constant, so
    /// changing one means changing both.
    /// </summary>
    public const string NO_ADS_TRADING_ITEM_ID = "item.noads";

    /*-----------------------------  GAME CONFIGURATION  ----------------------------------*/
    public const float CARD_TWEEN_ROTATION_DURATION = 0.3f;
    public const float CARD_TWEEN_POSITION_DURATION = 1f;
    /// <summary>
    /// A multiple of TABLE_ROWS_COUNT: 16 cards over 4 rows is 4 per row.
    /// </summary>
    public const int CARDS_ON_FIELD_COUNT = 16;
    public const int TABLE_ROWS_COUNT = 4;
    public const int CARDS_SCORES_COUNT = 2;

    public static string SHARE_TEXT {
        get {
            return "Wow! Come and join me in Kids Memory Trainer: Christmas Joy!";
        }
    }


    /*-----------------------------  ADMOB CONFIGURATION  ----------------------------------*/
    public static string ADMOB_BANNER_AD_UNIT_ID {
        // AdsManager.Init passes the banner, full-screen and rewarded ids to ManagerAdMob in that
        // order.
        get {
            return "YOUR_ADMOB_BANNER_AD_UNIT_ID";
        }
    }

    public static string ADMOB_FULLSCREEN_AD_UNIT_ID {
        get {
            return "YOUR_ADMOB_FULLSCREEN_AD_UNIT_ID";
        }
    }

    public static string ADMOB_REWARDEDVIDEO_AD_UNIT_ID {
        get {
            return "YOUR_ADMOB_REWARDEDVIDEO_AD_UNIT_ID";
        }
    }


    /*------------------------------- PROVIDING PUBLIC LINKS -------------------------------*/
    
    public static string JUMPER_PLATFORM_URL {
        get {
            return "https://play.google.com/store/apps/details?id=com.example.jumper";
        }
    }

    public static string SQUIRREL_PLATFORM_URL {
        get {
            return "https://play.google.com/store/apps/details?id=com.example.squirrel";
        }
    }

    public static string GOOD_OLD_PUZZLES_PLATFORM_URL {
        get {
            return "https://play.google.com/store/apps/details?id=com.example.goodoldpuzzles";
        }
    }

    public static string COOL_OLD_PUZZLES_PLATFORM_URL {
        get {
            return "https://play.google.com/store/apps/details?id=com.example.coolpuzzles";
        }
    }

    public static string JIGSAW_PUZZLE_CRAFT_URL {
        get {
            return "https://play.google.com/store/apps/details?id=com.example.puzzlecraft";
        }
    }


    //Card Animations
    public static Vector2 StartedAnimationCardPosition {
        get {
            return new Vector2(0, 400);
        }
    }

    //UI Text and Localization keys
    public const string COMING_SOON_TEXT = "Coming soon";
    public const string ROUND_DRAW_TEXT = "It is a draw !";
    
    /// <summary>
    /// For a player named Player 1 this yields "Player 1 wins !", with a space before the mark.
    /// </summary>
    public static string GetPlayerWinText(string playerName)
    {
        return string.Format("{0} wins !", playerName);
    }

    public static string GetChangingPlayerText(string playerName)
    {
        return string.Format("{0} moves", playerName);
    }
}
