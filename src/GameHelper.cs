/*
 * Registers itself as GameMaster.helper; spawnBonus puts a pooled bonus at the helper's position.
 */
using UnityEngine;

public class GameHelper : MonoBehaviour
{
    public bool hasRandomed;

    void Awake()
    {
        GameMaster.helper = this;
    }

    public void spawnBonus(bool option)
    {
        Pooled.instantiate("bonus").transform.position = transform.position;
    }
}
