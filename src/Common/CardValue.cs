/*
 * Thirteen card ranks, Two as zero up to Ace as twelve.
 */
namespace Common
{
    public enum CardValue
    {
        Two, Three, Four, Five, Six, Seven, Eight, Nine, Ten, Jack, Queen, King, Ace
    }
}
