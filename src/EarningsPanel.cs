using UnityEngine;
using UnityEngine.UI;


/**
 * Class to hold references onto Buttons, Text components etc for the earnings panel buttons.
 */
public class EarningsPanelButton {
	public Button button;
	public Text title;
	public Text duration;
	public Text cost;
	public Text timer;
}

/// <summary>
/// Plain reference holder for the earnings panel and its two upgrade buttons; nothing here creates
/// or wires them.
/// </summary>
public class EarningsPanel {
	public GameObject panel;
	public Button buttonWatch;
	public Text textTitle;
	public Text textSub;
	public Text textButtonWatch;

	public EarningsPanelButton ballValue;
	public EarningsPanelButton speedSpawners;
}
