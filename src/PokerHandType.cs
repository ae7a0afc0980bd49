/// <summary>
/// Play types as Table compares them with getHandValueType(); Doi to TuQuy keep the HandValueType
/// order.
/// </summary>
public class PokerHandType
{
    public const int HangRac = HandValueType.HIGH_CARD;
    public const int Doi = HandValueType.ONE_PAIR;
    public const int TuQuy = HandValueType.FOUR_OF_A_KIND;
    public const int Sanh = HandValueType.STRAIGHT;
}
