/*
 * Serializable description of a world: its star requirement, ground level objects and map names.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


[Serializable]
public class GameWorld
{
    public string id;
    public string name;
    public int requiredStars;
    public UnityEngine.GameObject[] groundLevels;
    public List<string> maps = new List<string>();
}
