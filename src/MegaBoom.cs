/*
 * Once init2 runs, scales itself by range and takes the goat from each other character within
 * radius * range of the owner, adding one per catch to the owner's cross or bomb count.
 */
using UnityEngine;

public class MegaBoom : MonoBehaviour
{
    public float radius = 100;
    public bool cross;

    public void init2(MainChar owner, float range)
    {
        transform.localScale = new Vector3(range, range, 1);
        foreach (MainChar character in MainChar.all)
        {
            // Distance uses x and y only; with radius 100 and range 1, a character 60 away is
            // caught, with or without a goat.
            if (character != owner && ((Vector2)(character.transform.position - owner.transform.position)).magnitude <= radius * range)
            {
                character.loseTheGoat();
                if (cross)
                {
                    owner.myTeam.playerStats.caughtWithCrossThisExpl++;
                }
                else
                {
                    owner.myTeam.playerStats.caughtWithBombThisExpl++;
                }
            }
        }
    }
}
