/*
 * Serializable bundle of one theme's visual settings: ball sprites and colors, splatter and
 * background colors, the obstacle color and a clouds flag. The constructors assign the given lists
 * by reference, so a list changed elsewhere later changes the theme too.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[System.Serializable]
public class Theme {
  public UpgradableObject upgradableObject;
  public List<Sprite> ballSprites;
  public List<Color> ballColors;
  public List<Color> splatterColors;
  public List<Color> backgroundColors;
  public Color obstacles;
  public bool cloudsUsed = true;

  public Theme(
    UpgradableObject newUpgradableObject,
    List<Sprite> newBallSprites, List<Color> newBallColors,
    List<Color> newSplatterColors, List<Color> newBackgroundColors,
    Color newObstacles,
    bool newCloudsUsed
  ) {
    upgradableObject = newUpgradableObject;
    ballSprites = newBallSprites;
    ballColors = newBallColors;
    splatterColors = newSplatterColors;
    backgroundColors = newBackgroundColors;
    obstacles = newObstacles;
    cloudsUsed = newCloudsUsed;
  }
  /// <summary>
  /// Leaves cloudsUsed at its initializer value, true.
  /// </summary>
  public Theme(
    UpgradableObject newUpgradableObject,
    List<Sprite> newBallSprites, List<Color> newBallColors,
    List<Color> newSplatterColors, List<Color> newBackgroundColors,
    Color newObstacles
  ) {
    upgradableObject = newUpgradableObject;
    ballSprites = newBallSprites;
    ballColors = newBallColors;
    splatterColors = newSplatterColors;
    backgroundColors = newBackgroundColors;
    obstacles = newObstacles;
  }
}
