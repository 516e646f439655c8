/*
 * Moves one animatronic, element 0 of Animatronics, along one of two waypoint routes. A
 * self-restarting coroutine waits, advances a shared position index, moves and reskins the world
 * object to that waypoint, and fires a camera glitch. A random roll picks the route, and that
 * route is kept until its end sends the figure back to the start and a new roll is taken.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Waypoints pair with materials by index, so points[i] is shown with materials[i]; the Second
/// arrays pair the same way.
/// </summary>
[System.Serializable]
public class Animatronic
{
    public Sprite icon;
    public string name;
    public int AILevel;
    public int waitTime;
    public int chance;
    public Material[] materials;
    public Material[] materialsSecond;
    public GameObject objectInWorld;
    public GameObject[] points;
    public GameObject HomePos;
    public GameObject[] pointsSecond;

    /// <summary>
    /// Assigns each field by reference, so the clone shares arrays and scene objects with the
    /// source.
    /// </summary>
    public Animatronic CloneObject() { return new Animatronic() { icon = this.icon, name = this.name, AILevel = this.AILevel, objectInWorld = this.objectInWorld, points = this.points, pointsSecond = this.pointsSecond, HomePos = this.HomePos, materialsSecond = this.materialsSecond, materials = this.materials, waitTime = this.waitTime, chance = this.chance }; }
}

public class AnimatronicManager : MonoBehaviour
{
    public Animatronic[] Animatronics;

    public int marshrout;
    /// <summary>
    /// Index into whichever route is active; 0 is the start pose.
    /// </summary>
    public int currentpos;
    public float glitchTime;
    public Transform Player;
    public GameObject noiseGlitchRawImage;
    public AudioSource audioSource;
    public Animator noiseGlitchRawImageAnimator;

    // Start is called before the first frame update
    void Start()
    {
        GenerateChance();
        noiseGlitchRawImageAnimator = noiseGlitchRawImage.GetComponent<Animator>();
        //Animatronic Foxy Settings
        Animatronics[0].waitTime = UnityEngine.Random.Range(30, 60) / Mathf.Max(Animatronics[0].AILevel, 1);
        StartCoroutine(GoNext());  
        
    }

    void GenerateChance()
    {
        // Int Random.Range excludes the upper bound, so chance is 0-99, and 40-99 (60 values)
        // selects route 1.
        Animatronics[0].chance = UnityEngine.Random.Range(0, 100);
    }

    IEnumerator GoNext()
    {
        var chance = Animatronics[0].chance;


        yield return new WaitForSeconds(Animatronics[0].waitTime);

        if (chance >= 40)
        {
            marshrout = 1;
        }
        if (chance < 40)
        {
            marshrout = 2;
        }
        // Route 1 reads materials and points up to index 5, so both need at least 6 entries.
        if (marshrout == 1 && chance >= 40)
        {
            if (currentpos != 5)
            {
                // This 2-4 second value also becomes the opening wait of the next GoNext pass.
                Animatronics[0].waitTime = UnityEngine.Random.Range(2, 5);
                yield return new WaitForSeconds(Animatronics[0].waitTime);
                currentpos++;
                Animatronics[0].objectInWorld.GetComponent<Renderer>().material = Animatronics[0].materials[currentpos];
                Animatronics[0].objectInWorld.transform.position = Animatronics[0].points[currentpos].transform.position;
                Animatronics[0].objectInWorld.transform.rotation = Animatronics[0].points[currentpos].transform.rotation;
                Animatronics[0].objectInWorld.transform.localScale = Animatronics[0].points[currentpos].transform.localScale;
                CameraGlitch();
            }
            else
            {
                GenerateChance();
                currentpos = 0;
                Animatronics[0].objectInWorld.GetComponent<Renderer>().material = Animatronics[0].materials[currentpos];
                Animatronics[0].objectInWorld.transform.position = Animatronics[0].points[currentpos].transform.position;
                Animatronics[0].objectInWorld.transform.rotation = Animatronics[0].points[currentpos].transform.rotation;
                Animatronics[0].objectInWorld.transform.localScale = Animatronics[0].points[currentpos].transform.localScale;
                CameraGlitch();
            }
        }
        else if ((marshrout == 2) && chance < 40)
        {
            // Route 2 reads up to index 3 of materialsSecond and pointsSecond.
            if (currentpos != 3)
            {
                Animatronics[0].waitTime = UnityEngine.Random.Range(2, 5);
                // The glitch fires glitchTime into the step and again on arrival; the two waits
                // sum to waitTime, e.g. 0.5 plus 2.5 for a 3 second step.
                yield return new WaitForSeconds(glitchTime);
                CameraGlitch();
                yield return new WaitForSeconds(Animatronics[0].waitTime - glitchTime);
                currentpos++;
                Animatronics[0].objectInWorld.GetComponent<Renderer>().material = Animatronics[0].materialsSecond[currentpos];
                Animatronics[0].objectInWorld.transform.position = Animatronics[0].pointsSecond[currentpos].transform.position;
                Animatronics[0].objectInWorld.transform.rotation = Animatronics[0].pointsSecond[currentpos].transform.rotation;
                Animatronics[0].objectInWorld.transform.localScale = Animatronics[0].pointsSecond[currentpos].transform.localScale;
                CameraGlitch();
            }
            else
            {
                GenerateChance();
                currentpos = 0;
                // Route 2 resets to HomePos and materials[0] rather than to its own arrays.
                Animatronics[0].objectInWorld.GetComponent<Renderer>().material = Animatronics[0].materials[0];
                Animatronics[0].objectInWorld.transform.position = Animatronics[0].HomePos.transform.position;
                Animatronics[0].objectInWorld.transform.rotation = Animatronics[0].HomePos.transform.rotation;
                Animatronics[0].objectInWorld.transform.localScale = Animatronics[0].HomePos.transform.localScale;
                CameraGlitch();
            }
        }

        // Restarts itself instead of looping, so each pass begins with a fresh wait.
        StartCoroutine(GoNext());
    }


    void CameraGlitch()
    {
        noiseGlitchRawImageAnimator.Play("noiseGlitch");
        audioSource.Play();
    }
}
