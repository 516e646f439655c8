using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class DoorManager : MonoBehaviour
{
    public Text powerText;
    public int power;
    public float duration;

    public Animator animator;
    public bool isOpened;
    void Start()
    {
        animator = GetComponent<Animator>();
        isOpened = false;
    }

    void Update()
    {
        if (isOpened) {
            StopCoroutine(Power());
        }
        else if (!isOpened) {
            StartCoroutine(Power());
        }
        powerText.text = power + "%";
    }

    IEnumerator Power()
    {
        yield return new WaitForSeconds(duration);
        power -= 1;
    }

    }
