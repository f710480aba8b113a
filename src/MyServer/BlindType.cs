/*
 * Three blind kinds, numbered zero to two in declared order.
 */
namespace MyServer
{
    public enum BlindType
    {
        Regular, Cash, Turbo
    }
}
