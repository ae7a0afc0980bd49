using SouthernPoker;

/// <summary>
/// Card ranks by name, as BaseCard numbers them.
/// </summary>
public class CardRank
{
    public const int TWO = BaseCard.DEUCE;
    public const int JACK = BaseCard.JACK;
}
