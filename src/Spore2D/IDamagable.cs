/*
 * Contract for anything that can take damage and report whether it is dead.
 */
namespace Spore2D
{
    internal interface IDamagable
    {
        bool IsDead();
        void TakeDamage(float damage);
    }
}
