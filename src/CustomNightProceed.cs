/*
 * Applies the custom-night AI level to the animatronic manager, then swaps this panel for the
 * night level object, which starts hidden.
 */
using UnityEngine;

public class CustomNightProceed : MonoBehaviour
{
    public GameObject AnimatronicManager;
    public GameObject CustomNightItem;
    public GameObject NightLevel;
    
    private AnimatronicManager animatronicManager;
    private CustomNightObject customNightObject;

    void Start()
    {
        NightLevel.SetActive(false);

        animatronicManager = AnimatronicManager.GetComponent<AnimatronicManager>();
        customNightObject = CustomNightItem.GetComponent<CustomNightObject>();
    }

    void AnimatronicsVizualize()
    {
        for (int x = 0; x < animatronicManager.Animatronics.Length; x++)
        {
        }
    }

    public void Proceed()
    {
        // Only element 0 gets the level, and the manager reads AILevel only in its Start, so the
        // copy counts only if it lands before that Start.
        animatronicManager.Animatronics[0].AILevel = customNightObject.AILevel;
        gameObject.SetActive(false);
        NightLevel.SetActive(true);
    }
}
