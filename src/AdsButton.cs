/*
 * Plain data record for one power-up button's display strings, cost and type.
 */
using UnityEngine;

public class AdsButton 
{
    public string title;
    public string title_short;
    public string modifier;
    public string duration;
    public int cost;
    public PowerupType powerUpType;
}
