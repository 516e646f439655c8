/*
 * Keeps an in-game clock that gains one minute every timePerMinute seconds, shows it as hours and
 * minutes, and ends the night at six o'clock. The coroutine schedules itself again after each
 * tick, rolling 60 minutes into the next hour. Update formats the text, copies the night from
 * GameManager each frame, and calls Win once hours reaches 6.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;
using UnityEngine.UI;

public class TimeManager : MonoBehaviour
{
    public int hours, minutes;
    public int night;

    public float timePerMinute;

    public GameObject gameManagerObj;
    public Text timeText; 

    public GameManager gameManager;

    void Start()
    {
        hours = 00;
        minutes = 00;
        StartCoroutine(minutes_Co());

        gameManager = gameManagerObj.GetComponent<GameManager>();
    }
    
    void Update()
    {
        if(minutes >= 10)
        {
            timeText.text = "0" + hours + " : " + minutes;  
        }
        if(minutes >= 0 && minutes < 10)
        {
            // For hours 3 and minutes 7 this shows "03 : 07"; hours only reach single digits
            // before Win, so one leading zero is enough.
            timeText.text = "0" + hours + " : 0" + minutes;
        }
        if(hours == 6)
        {
            Win();
        }
        night = gameManager.night;

    }

    IEnumerator minutes_Co()
    {
        yield return new WaitForSeconds(timePerMinute);
        minutes++;
        if(minutes >= 60)
        {
            minutes = 00;
            hours++;
        }
        StartCoroutine(minutes_Co());
    }

    private void Win()
    {
        hours = 00;
        // Writes the night in the single-integer format MainMenu reads.
        FileStream file = File.Create(Application.persistentDataPath + "/save.data");

        SaveData data = new SaveData();
        data.savedNight = night;
        BinaryWriter bw = new BinaryWriter(file);
        bw.Write(data.savedNight);
        bw.Flush();
        file.Close();
        SceneManager.LoadScene("WinScene"); 
    }
}
