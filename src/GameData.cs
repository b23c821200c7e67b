/*
 * Static score kept across scenes; Camera.Start resets it and Goblin.Hurt raises it.
 */
using UnityEngine;

public class GameData
{
    public static int Score;
}
