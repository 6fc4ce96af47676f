/*
 * Each frame, copies the LevelStats of the menu's current car into the name, prize and cost text
 * labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class RaceStatsUI : MonoBehaviour
{
    public Text raceName;
    public Text firstPrize;
    public Text secondPrize;
    public Text thirdPrize;
    public Text cost;

    public MenuScript menuScript;

    void Awake()
    {
        // Replaces any Inspector value with the component on the object named Menu_Manager.
        menuScript = GameObject.Find("Menu_Manager").GetComponent<MenuScript>();
    }

	void Update()
	{
        LevelStats levelStats = menuScript.currentCar.GetComponent<LevelStats>();

		raceName.text = "Name : " + levelStats.itemName;
		// N0 adds group separators and drops decimals, e.g. 1500000 shows as 1,500,000.
		firstPrize.text = "First Prize : $" + levelStats.firstPrize.ToString("N0");
		secondPrize.text = "Second Prize : $" + levelStats.secondPrize.ToString("N0");
		thirdPrize.text = "Third Prize : $" + levelStats.thirdPrize.ToString("N0");
		cost.text = "Cost : $ " + levelStats.cost.ToString("N0");
	}
}
