/*
 * Serializable record holding a level string and an array of point strings.
 */
using UnityEngine;

[System.Serializable]
public class LevelsToBeSpawned
{
    public string LevelNoToBeSpawned;
    public string[] levelsPointsToBeSpawned;
}
