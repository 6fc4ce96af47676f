using UnityEngine;

/// <summary>
/// What the menu shows for one of its items.
/// </summary>
public class LevelStats : MonoBehaviour
{
    public string itemName;
    public int firstPrize;
    public int secondPrize;
    public int thirdPrize;
    public int cost;
}
