/*
 * Serializable set of bot health, movement speeds and damage. The constructor copies all four
 * floats from another instance, so later edits to either instance leave the other unchanged.
 */
using System;

namespace Spore2D {
    [Serializable]
    public class BotParameters {
        public BotParameters(BotParameters val) {
            health = val.health;
            speedPosition = val.speedPosition;
            speedRotation = val.speedRotation;
            damage = val.damage;
        }

        public float health;
        public float speedPosition;
        public float speedRotation;
        public float damage;
    }
}
