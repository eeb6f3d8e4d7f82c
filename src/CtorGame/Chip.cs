/*
 * Chip state: team, life and duration values plus added/moved flags, which copy duplicates and
 * untouch clears.
 */
namespace CtorGame
{
    public class Chip
    {
        public int team;
        public float life;
        public float duration;
        public bool added;
        public bool moved;
        /// <summary>
        /// Added takes precedence over moved: both set gives 1, neither gives 0.
        /// </summary>
        public int touch
        {
            get
            {
                if (added)
                    return 1;
                if (moved)
                    return 2;
                return 0;
            }
        }

        public Chip copy()
        {
            return new Chip { team = this.team, life = this.life, duration = this.duration, added = this.added, moved=this.moved };
        }

        public void untouch()
        {
            this.added=this.moved=false;
        }
    }
}
