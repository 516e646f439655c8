/*
 * Reads the current night from the save file, one Int32 written with BinaryWriter, falling back to
 * 1 when none exists. It then shows the night on the HUD label and the loading screen.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public int night;
    public Text nightText;
    public Text loadingScreenNightText;

    void Start()
    {
        SimulateNight();
        // Must follow SimulateNight, which sets night from the save before this text is built.
        loadingScreenNightText.text = "12:00\nNight " + night;
    }

    public void SimulateNight()
    {
        if (File.Exists(Application.persistentDataPath + "/save.data"))
        {
            using FileStream file = File.Open(Application.persistentDataPath + "/save.data", FileMode.Open);
            BinaryReader br = new BinaryReader(file);
            SaveData data = new SaveData();
            data.savedNight = br.ReadInt32();
            file.Close();

            night = data.savedNight;

            Debug.Log(night);
            Debug.Log("Game data loaded!");
        }
        else
        {
            night = 1;
        }

        nightText.text = "Night " + night;
    }
}
