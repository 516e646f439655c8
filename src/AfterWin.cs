/*
 * Runs once when the scene starts: after a 15 second pause it shows a loading screen naming the
 * next night, then after 3 more seconds advances the night stored in the save file and reloads
 * scene "1". The save file under Application.persistentDataPath holds one Int32, the current
 * night, read with BinaryReader and written by Save. The night is read both before and after the
 * delays, and a missing file counts as night 1, so the first save written is 2.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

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
            using FileStream file1 = File.Open(Application.persistentDataPath + "/save.data", FileMode.Open);
            BinaryReader br1 = new BinaryReader(file1);
            SaveData data1 = new SaveData();
            data1.savedNight = br1.ReadInt32();
            file1.Close();

            night = data1.savedNight;

            Debug.Log("Game data loaded!");
        }
        yield return new WaitForSeconds(15);

        loadingScreen.SetActive(true);

        int nextNight = night + 1;
        // Shows the stored night plus one, so a saved 3 displays "Night 4".
        loadingScreenText.text = $"12:00\nNight {nextNight}";

        yield return new WaitForSeconds(3);

        if (File.Exists(Application.persistentDataPath + "/save.data"))
        {
            using FileStream file = File.Open(Application.persistentDataPath + "/save.data", FileMode.Open);
            BinaryReader br = new BinaryReader(file);
            SaveData data = new SaveData();
            data.savedNight = br.ReadInt32();
            file.Close();

            night = data.savedNight;

            Debug.Log("Game data loaded!");
        }
        else
        {
            night = 1;
            SceneManager.LoadScene("1");
        }

        // Nights 1 through 5 advance by one, so a stored 5 writes 6; any other value writes
        // nothing and loads no scene here.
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
        // File.Create truncates an existing save, so only the new night remains in it.
        FileStream file = File.Create(Application.persistentDataPath + "/save.data");
        SaveData data = new SaveData();

        data.savedNight = night_;

        BinaryWriter bw = new BinaryWriter(file);
        bw.Write(data.savedNight);
        bw.Flush();
        file.Close();
        SceneManager.LoadScene("1");
    }
}
