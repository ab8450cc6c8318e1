/*
 * Keeps a single lazily created record of play state, game result and scene. Instance builds it on
 * the first call and Init only forces that creation. Reset restores empty, empty and the menu
 * scene.
 */
using UnityEngine;

public class GameState
{
    private static GameState g_Instance;

    private GameState()
    {
        Reset();
    }

    public static void Init()
    {
        Instance();
    }

    public static GameState Instance()
    {

        if (g_Instance == null)
        {
            g_Instance = new GameState();
        }
        return g_Instance;
    }

    public void Reset()
    {
        M_PlayState = PlayState.EMPTY;
        M_GameResultState = GameResultState.EMPTY;
        M_SceneState = SceneState.MENUSCENE;
    }

    public PlayState M_PlayState { get; set; }
    public GameResultState M_GameResultState { get; set; }
    public SceneState M_SceneState { get; set; }

}
