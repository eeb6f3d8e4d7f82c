/*
 * Pairs a chip grid with two fresh Indicators; chips starts null.
 */
namespace CtorGame
{
    public class Frame
    {
        public Chip[,] chips;
        public Indicator[] indicator = { new Indicator(), new Indicator() };
    }
}
