/*
 * Plain holder for references to stats-bar GameObjects, some of which UIManager.SetupStatsBar
 * fills by child name.
 */
using UnityEngine;

public class StatsBar
{
    public GameObject panel_left;
    public GameObject panel_right;
    public GameObject panel_center;

    public GameObject player_image;

    public GameObject text_currency;
    public GameObject text_currencyRate;

    public GameObject countdown_timer;

    public GameObject text_balls;

    public GameObject text_prestigeValue;
    public GameObject text_gems;
}
