using UnityEngine;

public class TutorialManager : MonoBehaviour
{
    public GameObject tutorialObjects;

    public GameObject gameManagerObj;
    public GameObject timeManagerObj;

    public GameManager gameManager;
    public TimeManager timeManager;

    // Start is called before the first frame update
    void Start()
    {
        tutorialObjects = GameObject.FindGameObjectWithTag("TutorialObject");
        gameManager = gameManagerObj.GetComponent<GameManager>();
        timeManager = timeManagerObj.GetComponent<TimeManager>();
    }

    // Update is called once per frame
    void Update()
    {
        if(timeManager.hours >= 2 || gameManager.night >= 2)
        {
            tutorialObjects.SetActive(false);
        }
    }
}
