using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Runtime.Serialization.Formatters.Binary;

public class AfterWin : MonoBehaviour
{
    public int night;
    public GameObject loadingScreen;
    public Text loadingScreenText;

    void Start()
    {
        StartCoroutine(LoadNextNight());
    }

    private IEnumerator LoadNextNight() 
    { 
        if (File.Exists(Application.persistentDataPath + "/save.data")) {
            BinaryFormatter bf1 = new BinaryFormatter();
            FileStream file1 = File.Open(Application.persistentDataPath + "/save.data", FileMode.Open);
            SaveData data1 = (SaveData)bf1.Deserialize(file1);
            file1.Close();

            night = data1.savedNight;

            Debug.Log("Game data loaded!");
        }
        yield return new WaitForSeconds(15);

        loadingScreen.SetActive(true);

        int nextNight = night + 1;
        loadingScreenText.text = $"12:00\nNight {nextNight}";

        yield return new WaitForSeconds(3);

        if (File.Exists(Application.persistentDataPath + "/save.data"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            FileStream file = File.Open(Application.persistentDataPath + "/save.data", FileMode.Open);
            SaveData data = (SaveData)bf.Deserialize(file);
            file.Close();

            night = data.savedNight;

            Debug.Log("Game data loaded!");
        }
        else
        {
            night = 1;
            SceneManager.LoadScene("1");
        }

        if (night == 1)
        {
            Save(2);
        }

        else if (night == 2)
        {
            Save(3);
        }
        else if (night == 3)
        {
            Save(4);
        }
        else if (night == 4)
        {
            Save(5);
        }
        else if (night == 5)
        {
            Save(6);
        }
    }

    private void Save(int night_)
    {
        Debug.Log("Loading");
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file = File.Create(Application.persistentDataPath + "/save.data");
        SaveData data = new SaveData();

        data.savedNight = night_;

        bf.Serialize(file, data);
        file.Close();
        SceneManager.LoadScene("1");
    }
}
