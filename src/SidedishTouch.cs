/*
 * Declares touch phases (begin, move, end) and four side-dish kinds, both numbered implicitly from
 * zero.
 */
using UnityEngine;

public enum Touchtype
{
    TOUCH_BEGIN,
    TOUCH_MOVE,
    TOUCH_END
}
public enum sidedish
{
    beef,
    daikon,
    coriander,
    soup
}
