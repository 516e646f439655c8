/*
 * Drains a power counter while the door is closed. Update keeps at most one Power coroutine
 * pending, each taking one point after duration seconds, and stops it when the door opens,
 * dropping that partial wait. With duration 2, ten seconds closed costs 5 points.
 */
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
    IEnumerator powerRoutine;
    void Start()
    {
        animator = GetComponent<Animator>();
        isOpened = false;
    }

    void Update()
    {
        if (isOpened && powerRoutine != null) {
            StopCoroutine(powerRoutine);
            powerRoutine = null;
        }
        else if (!isOpened && powerRoutine == null) {
            powerRoutine = Power();
            StartCoroutine(powerRoutine);
        }
        powerText.text = power + "%";
    }

    IEnumerator Power()
    {
        yield return new WaitForSeconds(duration);
        power -= 1;
        powerRoutine = null;
    }

    }
