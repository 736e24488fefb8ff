/*
 * Lists buff kinds and status effects, each list ending with None.
 */
namespace Tactics
{
  enum Buff
  {
    Speed,
    Defense,
    Attack,
    Healing,
    None
  }

  enum StatusEffect
  {
    Slow,
    Stunned,
    Weakened,
    Blinded,
    Stuck,
    Poison,
    None
  }
}
