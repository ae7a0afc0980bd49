/*
 * Hand categories numbered 0 to 4; the number leads each cached play string.
 */
using UnityEngine;

public class HandValueType{
    public const int HIGH_CARD = 0;
    public const int ONE_PAIR = HIGH_CARD + 1;
    public const int THREE_OF_A_KIND = ONE_PAIR + 1;
    public const int FOUR_OF_A_KIND = THREE_OF_A_KIND + 1;
    public const int STRAIGHT = FOUR_OF_A_KIND + 1;
}
