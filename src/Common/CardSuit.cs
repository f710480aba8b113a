/*
 * Four card suits, numbered zero to three in declared order.
 */
namespace Common
{
    public enum CardSuit
    {
        Trebol, Diamante, Corazon, Pica
    }
}
