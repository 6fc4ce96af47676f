using System;
using UnityEngine;

/// <summary>
/// The mode menu. Each item holds a LevelStats whose itemName is the mode that GameManager reads
/// from XPSettings.currentGameMode.
/// </summary>
public class MenuScript : MonoBehaviour
{
    public GameObject[] items;
    public GameObject currentCar;

    public void Next()
    {
        Select(1);
    }

    public void Previous()
    {
        Select(items.Length - 1);
    }

    void Select(int step)
    {
        currentCar = items[(Array.IndexOf(items, currentCar) + step) % items.Length];
    }

    /// <summary>
    /// Goes to the game through the loader, as GameManager.QuitMenu does for the menu.
    /// </summary>
    public void Play()
    {
        XPSettings.currentGameMode = currentCar.GetComponent<LevelStats>().itemName;
        XPSettings.CurrentLevelToLoad = XPSettings.sceneGame;
        Application.LoadLevel(XPSettings.sceneLoader);
    }
}
