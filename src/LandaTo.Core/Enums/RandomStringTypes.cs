/*
 * Names three kinds of random string, stored as bytes numbered 0, 1 and 2.
 */
namespace LandaTo.Core.Enums
{
    public enum RandomStringTypes : byte
    {
        Numeric = 0x0,
        Characters,
        AlphaNumeric,
    }
}
