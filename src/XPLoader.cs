using System.Collections;
using UnityEngine;
/// <summary>
/// Loads the start-up scene and includes progress bar.
/// This script should be placed in the first scene of the Asset>Loader folder in anysene that will act as your loader.
/// </summary>
public class XPLoader : MonoBehaviour
{
	private AsyncOperation m_loader;
	private Texture2D m_whiteTexture;

	// Pre-starup logic - good place to pass variables and / or setup singletons
	private void Awake()
	{
		//code for proggress bar textures
		m_whiteTexture = new Texture2D(1, 1);
		m_whiteTexture.wrapMode = TextureWrapMode.Repeat;
		m_whiteTexture.SetPixel(0, 0, Color.white);
		// Apply uploads the white pixel to the GPU.
		m_whiteTexture.Apply();
	}

	private void Start()
	{
		StartCoroutine(LoadMainMenu());
	}

	/// <summary>
	/// Async load the main menu scene.
	/// </summary>
	/// <returns>The main menu.</returns>
	private IEnumerator LoadMainMenu()
	{
		m_loader = Application.LoadLevelAsync(XPSettings.CurrentLevelToLoad);
		yield return m_loader;

		// Remove this object as we load the new level
		Destroy(gameObject);
	}

	/// <summary>
	/// Draw the proggress bar
	/// </summary>
	private void OnGUI()
	{
		// m_loader stays null until the coroutine starts the load.
		if (m_loader != null)
		{
			GUI.color = Color.white;
			// The bar is the bottom 1/80 of the screen, and its rect height runs past the bottom
			// edge. Width follows progress (0 to 1); on an 800-pixel screen the bar is 10 pixels
			// tall.
			GUI.DrawTexture(new Rect(0, Screen.height - Screen.height / 80, Screen.width * m_loader.progress, Screen.height), m_whiteTexture);
		}
	}
}
