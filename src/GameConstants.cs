/*
 * Holds static game state shared across scenes: the current level, capped at 10 on assignment,
 * plus pause, level-complete and level-failed flags that other scripts set and clear.
 */
using UnityEngine;

public static class GameConstants
{
    private static int level = 1;
    public static int Level
    {
        get { return level; }
        set
        {
            level = value;
            // Only the upper bound is enforced, so setting 12 stores 10 while 0 or negatives are
            // kept as given.
            if (level >= 10) 
            {
                level = 10;
            }
        }
    }

    private static bool paused = false;
    public static bool Paused
    {
        get { return paused; }
        set
        {
            paused = value;
        }
    }
    private static bool levelComplete = false;
    public static bool LevelComplete
    {
        get { return levelComplete; }
        set
        {
            levelComplete = value;
        }
    }

    private static bool levelFailed = false;
    public static bool LevelFailed
    {
        get { return levelFailed; }
        set
        {
            levelFailed = value;
        }
    }
}
