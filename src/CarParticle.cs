/*
 * Emits skid particles scaled by the skid amount.
 */
using UnityEngine;

public class CarParticle : MonoBehaviour
{
    [SerializeField]
    private ParticleSystem skidParticle;

    private float skidParticleMultiplier = 5f;

    public void EmitParticle_Skid(float skidAmount)
    {
        // The cast truncates: 1.5 gives 7.5, so 7 particles, and any amount below 0.2 emits none.
        int particleCount = (int)(skidAmount * skidParticleMultiplier);
        skidParticle.Emit(particleCount);
    }
}
