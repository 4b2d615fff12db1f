/*
 * Moves a particle one step: adds the forces to the velocity, damps it by fX and fY, then moves
 * and turns re by that velocity. It reports the particle alive while it is above y -1000.
 */
using UnityEngine;
public class NormalParticle : BaseParticle
{
    public float forceX = 0;
    public float fX = 0.978f, fY = 0.98f;
    public float forceY = -0.5f;
    public override bool update()
    {
        vX += forceX;
        vY += forceY;
        // The damping comes after the force is added, so the speed settles at a limit. With forceY
        // -0.5 and fY 0.98, vY tends to -0.5*0.98/0.02 = -24.5 per tick.
        vX *= fX;
        vY *= fY;
        if (re)
        {
            re.Translate(vX, vY, 0, null);
            re.Rotate(0, 0, vR);
            return re.position.y > -1000;
        }
        else
        {
            return transform.position.y > -1000;
        }
    }
}
