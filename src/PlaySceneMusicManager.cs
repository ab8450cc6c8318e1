/*
 * The play scene's music, handled as in the menu scene: it starts only when the music setting is on.
 */
using UnityEngine;

public class PlaySceneMusicManager : MenuSceneMusicManager {
}
