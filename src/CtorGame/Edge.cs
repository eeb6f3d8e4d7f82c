/*
 * Weighted link between two Cells; the empty constructor leaves both ends null and weight zero.
 */
namespace CtorGame
{
    public class Edge
    {
        public Cell start;
        public Cell end;
        public int weight;

        public Edge()
        {
        }

        public Edge(Cell start, Cell end, int weight)
        {
            this.start = start;
            this.end = end;
            this.weight = weight;
        }
    }
}
