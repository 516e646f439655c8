/*
 * Holds an AI level per character and lets UI buttons raise or lower it, echoing the new value
 * into one shared text field.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]

public class CustomNightObject : MonoBehaviour
{
    public Sprite icon;
    public string name;
    public int AILevel;

    public CustomNightObject CloneObject() { return new CustomNightObject() { icon = this.icon, name = this.name, AILevel = this.AILevel }; }
}

public class CustomNightSettings : MonoBehaviour
{
    public Text aitext;

    /// <summary>
    /// The level has no bounds here, so ChangeAINegative can take it below zero.
    /// </summary>
    public void ChangeAI (GameObject cnobject)
    {
        CustomNightObject customNightObject = cnobject.GetComponent<CustomNightObject>();

        cnobject.GetComponent<CustomNightObject>().AILevel++;
        aitext.text = customNightObject.AILevel.ToString();
    }

    public void ChangeAINegative(GameObject cnobject)
    {
        CustomNightObject customNightObject = cnobject.GetComponent<CustomNightObject>();

        cnobject.GetComponent<CustomNightObject>().AILevel--;
        aitext.text = customNightObject.AILevel.ToString();
    }
}
