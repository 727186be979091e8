/*
 * Plain record pairing a level's name and index with its GameLevel.
 */
using UnityEngine;

public class GameLevelEntry
{
    public string name;
    public GameLevel level;
    public int index;
}
