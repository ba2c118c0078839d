/*
 * Keeps the first initializer alive across scenes as a singleton and sets up analytics and
 * remote-settings handling. It sets the camera size to 9.6 scaled by Utility.GetCameraScale and
 * reapplies it after each scene load. Later copies destroy themselves.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameInitializer : MonoBehaviour
{
	public static GameInitializer Instance;

	public Font defaultFont;

	float CameraSize = 9.6f;

	void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
            DontDestroyOnLoad(gameObject);
            AnalyticsManager.Initialize();
            CameraSize = 9.6f * Utility.GetCameraScale();
            Camera.main.orthographicSize = CameraSize;
			SceneManager.sceneLoaded += OnSceneLoaded;

            RemoteSettings.Updated += RemoteSettingsUpdated;
            SWorker.SocialWorker.GetDensity();
		}
		else
		{
			Destroy(gameObject);
		}

        // Runs for every copy, duplicates included. A stored SettingSound of 0 pauses audio, and a
        // missing setting defaults to 1, so sound plays.
        AudioListener.pause = (PlayerPrefs.GetInt("SettingSound", 1) == 0);
	}

	void OnSceneLoaded(Scene scene, LoadSceneMode SceneMode)
	{
        Camera.main.orthographicSize = CameraSize;
	}

	private void OnDestroy()
	{
		SceneManager.sceneLoaded -= OnSceneLoaded;
	}


    #region リモート設定

    private void RemoteSettingsUpdated()
    {
        Utility.LOCATION = "China";
    }
    #endregion

}
