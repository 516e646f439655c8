/*
 * Runs the main menu: it fills a resolution dropdown, applies quality and resolution choices, and
 * opens either the game or the custom-night scene. A new game shows the history panel for five
 * seconds, writes night 1 to save.data under the persistent data path, then loads the game scene.
 * Continuing loads the same scene whether or not a save exists. The save file holds one 32-bit
 * integer written by BinaryWriter, the same layout TimeManager writes and LoadGame reads back, and
 * ResetData deletes it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Linq;
using System.IO;

[System.Serializable]
class SaveData
{
    public int savedNight;
}

public class MainMenu : MonoBehaviour
{
    public string SceneName;

    public Dropdown resolutionDropdown;
    public GameObject History;
    public GameObject loadingScreen;
    public GameObject CustomNightPanel;
    public GameObject AnimatronicManager;
    public GameObject CNObject;

    Resolution[] resolutions;
    Resolution[] res;
    public string[] stringRes;

    GameManager gameManager;

    // Start is called before the first frame update
   void Start()
    {
        resolutions = Screen.resolutions;
        // Duplicates are dropped so each dropdown option appears once; option positions line up
        // with res because the strings are built from res in order.
        res = resolutions.Distinct().ToArray();
        stringRes = new string[res.Length];

        for(int x = 0; x < res.Length; x++)
        {
            stringRes[x] = res[x].ToString();
        }
        resolutionDropdown.ClearOptions();
        resolutionDropdown.AddOptions(stringRes.ToList());
        // Applies the last entry fullscreen, the highest in Unity's ordering. An empty list would
        // throw here.
        Screen.SetResolution(res[res.Length-1].width, res[res.Length-1].height, true);
        
    }

    public void SetQuality(int QualityIndex)
    {
        QualitySettings.SetQualityLevel(QualityIndex);
    }

    public void SetResolution(int resolutionIndex)
    {
            // Reads the dropdown's current value, which indexes res because the options were added
            // in the same order.
            Screen.SetResolution(res[resolutionDropdown.value].width, res[resolutionDropdown.value].height, true);   
    }

    public void Play(bool isNewGame)
    {
        if(isNewGame == true)
        {
            
            StartCoroutine(HistoryShow());
        }
        else
        {
            LoadGame();
        }
        
    }

    public void CustomNightProceed()
    {
        
        SceneManager.LoadScene("CustomNight");
    }

    IEnumerator HistoryShow()
    {
        History.SetActive(true);

        yield return new WaitForSeconds(5.0f);
        // The save is written before the scene load, so a later LoadGame finds night 1.
        SaveGame(1);
        StartCoroutine(LoadingScreen());
        LoadGame();
    }

    IEnumerator LoadingScreen()
    {
        loadingScreen.SetActive(true);

        yield return new WaitForSeconds(5.0f);
    }

    public void SaveGame(int night)
    {
        // File.Create replaces any existing save with a file holding only this night.
        FileStream file = File.Create(Application.persistentDataPath + "/save.data");
        SaveData data = new SaveData();
        data.savedNight = night;
        BinaryWriter bw = new BinaryWriter(file);
        bw.Write(data.savedNight);
        bw.Flush();
        file.Close();
    }

    public void LoadGame()
    {
        if(File.Exists(Application.persistentDataPath + "/save.data"))
        {
            using FileStream file = File.Open(Application.persistentDataPath + "/save.data", FileMode.Open);
            BinaryReader br = new BinaryReader(file);
            SaveData data = new SaveData();
            // Reads the same four-byte integer that SaveGame and TimeManager.Win write.
            data.savedNight = br.ReadInt32();
            file.Close();

            StartCoroutine(LoadingScreen());
            SceneManager.LoadScene(SceneName);

            Debug.Log("Game data loaded!");
        }
        else
        {
            SceneManager.LoadScene(SceneName);
        }


    }

    public void ResetData()
    {
        if(File.Exists(Application.persistentDataPath + "/save.data"))
        {
            File.Delete(Application.persistentDataPath + "/save.data");
            Debug.Log("Data reset complete!");
        }
        else
        {
            Debug.LogError("No save data to delete.");
        }
    }
}
