/*
 * Pre-warms the listed particle emitters at Start by advancing each one a second at a time, once
 * per unit of warmupTime, so with the default of 10 every emitter starts ten seconds in.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class SimulateParticles : UnityEngine.MonoBehaviour
{
    public float warmupTime;
    public UnityEngine.ParticleEmitter[] emitters;
    int i;
    int x;

    public SimulateParticles () {
        this.warmupTime = 10;
    }

    public virtual void Start () {
        this.i = 0;
        // warmupTime is compared as a float, so a value of 2.5 gives three passes.
        while (this.i < warmupTime) {
            this.x = 0;
            while (this.x < UnityScript.Lang.Extensions.get_length(emitters)) {
                this.emitters[this.x].Simulate(1);
                this.x++;
            }
            this.i++;
        }
    }

    public virtual void Main () {
    }
}
