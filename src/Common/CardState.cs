/*
 * Three states a card can be in, numbered from zero in order.
 */
namespace Common
{
    public enum CardState
    {
        InDeck, Covered, Uncovered
    }
}
