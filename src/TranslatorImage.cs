/*
 * Sets the object's sprite by name through its tk2dBaseSprite.
 */
using UnityEngine;

[RequireComponent(typeof(tk2dSprite))]
public class TranslatorImage : MonoBehaviour
{
    public void SetSprite(string name)
    {
        GetComponent<tk2dBaseSprite>().SetSprite(name);
    }
}
