/*
 * Holds one upgrade slot: position, value and interval objects, and spawner.
 */
using UnityEngine;

public class Upgrade
{
    public int                      index;
    public UpgradableObject         upgradableObject;
    public UpgradableObject         upgradableInterval;
    public BallSpawnerController    ballSpawnerController;
}
