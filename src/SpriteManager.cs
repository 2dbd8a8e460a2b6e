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
        // The orange gem case returns the coin sprite; the orange_gem field is not read here.
        return coin;
      case Sprites.coin:
        return coin;
      default:
        return coin;
    }
  }
}
