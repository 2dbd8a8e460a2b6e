/*
 * Maps a Sprites value to one of three sprites assigned in the Inspector; any value without its
 * own case falls back to coin.
 */
using UnityEngine;

public class SpriteManager : MonoBehaviour {
  public Sprite purple_gem;
  public Sprite orange_gem;
  public Sprite coin;

  public Sprite Get(Sprites sprites) {
    switch (sprites) {
      case Sprites.purple_gem:
        return purple_gem;
      case Sprites.orange_gem:
        return orange_gem;
      case Sprites.coin:
        return coin;
      default:
        return coin;
    }
  }
}
