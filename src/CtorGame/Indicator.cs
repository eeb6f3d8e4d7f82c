/*
 * Per-side score, timer and result text; result starts empty, not null.
 */
namespace CtorGame
{
    public class Indicator
    {
        public int score;
        public float timer;
        public string result = "";
    }
}
