/*
 * Clickable door switch that also tracks a power meter. Closing the door drains power in steps,
 * and opening it recharges one point at a time up to 100. Running out forces the door open for a
 * 10 second lockout before recharging. Each change of state stops running coroutines, so only one
 * power chain stays active.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class DoorButton : MonoBehaviour
{
    public Material openedMaterial;
    public Material closedMaterial;

    public bool isOpened;
    public GameObject door;
    public Animator animator;

    public Text powerText;
    public float power;
    public float powerPerDuration;
    public float duration;
    public float durationSecond;

    void Start()
    {
        isOpened = true;
        animator = door.GetComponent<Animator>();
    }

    private void OnMouseDown()
    {
        // With power at 0 or below, clicks do nothing in either direction.
        if (isOpened && power > 0)
        {
            isOpened = false;
            GetComponent<Renderer>().material = closedMaterial;

            StopAllCoroutines();
            StartCoroutine(PowerReduce());

            animator.Play("closeDoor");
        }
        else if (!isOpened && power > 0) {
            isOpened = true;
            GetComponent<Renderer>().material = openedMaterial;
            animator.Play("openDoor");
            StopAllCoroutines();
            StartCoroutine(PowerIncrease());
        }
    }

    IEnumerator OpenDoor()
    {
        yield return new WaitForSeconds(1);
        StartCoroutine(PowerIncrease());
    }

    IEnumerator PowerReduce()
    {
        if (!isOpened && power >= 0)
        {
            yield return new WaitForSeconds(duration);
            if (isOpened)
            {
                yield break;
            }
            // Floors at zero: power 10 with powerPerDuration 5 reaches 0 on the second tick, which
            // starts PowerKoolDown.
            power = Mathf.Max(power - powerPerDuration, 0);
            powerText.text = Mathf.RoundToInt(power) + "%";
            StartCoroutine(PowerReduce());
        }
        else
        {
            power += powerPerDuration;
        }
        
        if (power == 0)
        {
            StartCoroutine(PowerKoolDown());
        }
    }
    IEnumerator PowerKoolDown() 
    { 
        power = 0;
        powerText.text = Mathf.RoundToInt(power) + "%";
        isOpened = true;
        GetComponent<Renderer>().material = openedMaterial;
        animator.Play("openDoor");
        // The recharge waits 10 seconds, and stopping coroutines first drops any drain chain still
        // pending.
        yield return new WaitForSeconds(10);
        StopAllCoroutines();
        StartCoroutine(PowerIncrease());
    }

    IEnumerator PowerIncrease()
    {
        if (isOpened && power < 100)
        {
            yield return new WaitForSeconds(durationSecond);
            // Adds one point per durationSecond, checking isOpened and the 100 cap again before
            // each wait.
            power++;
            powerText.text = Mathf.RoundToInt(power) + "%";
            StartCoroutine(PowerIncrease());
        }
    }
}
