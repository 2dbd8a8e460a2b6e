/*
 * Plain holder for the popup's panel object and the button and text references found inside it.
 */
using UnityEngine;
using UnityEngine.UI;

public class AwayEarningsPanel
{
    public GameObject panel;
    public Button buttonCollect;
    public Button buttonCollectx2;

    public Text textCollect;
    public Text textCollectx2;
    public Text textTitle;
    public Text textSub;
    public Text textCurrency;
}
