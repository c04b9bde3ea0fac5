/*
 * Holds the shared mode, difficulty and running flag for all screens, and maps the difficulty to
 * the card count and table columns.
 */
using UnityEngine;

public static class GameState {

    public enum GAME_MODE {
        ONE_PLAYER, TWO_PLAYERS, MULTIPLAYER
    }

    public enum GAME_DIFFICULTY {
        EASY, NORMAL, HARD
    }

    public static GAME_DIFFICULTY GameDifficulty = GAME_DIFFICULTY.EASY;
    public static GAME_MODE GameMode = GAME_MODE.ONE_PLAYER;

    /// <summary>
    /// Cleared on pause and at game end; the ad loop in GameVIewController waits while it is false.
    /// </summary>
    private static bool gameStarted = false;

    public static bool GameStarted {
        get {
            return gameStarted;
        }set {
            gameStarted = value;
        }
    }

    /// <summary>
    /// CardsOnFieldCount must be even because cards come in pairs.
    /// </summary>
    public class GameInfo {
        public int CardsOnFieldCount;
        public int TableColumnsCount;
        public GameInfo(int cardsCount, int tableColumnsCount) {
            CardsOnFieldCount = cardsCount;
            TableColumnsCount = tableColumnsCount;
        }
    }

    public static GameInfo GetGameInfo() {
        // EASY gives 6 cards in 3 columns (2 rows), NORMAL 12 in 4 (3 rows), HARD 20 in 5 (4
        // rows); any other value falls back to NORMAL's layout.
        switch (GameDifficulty) {
            case GAME_DIFFICULTY.EASY:
                return new GameInfo(6,3);
            case GAME_DIFFICULTY.NORMAL:
                return new GameInfo(12,4);
            case GAME_DIFFICULTY.HARD:
                return new GameInfo(20, 5);
            default:
                return new GameInfo(12, 4);
        }
    }
}
