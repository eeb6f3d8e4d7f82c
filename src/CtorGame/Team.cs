namespace CtorGame
{
    /// <summary>
    /// The constants double as the team codes stored on Chip and compared throughout Box.
    /// </summary>
    public class Team : Indicator
    {
        public const int None = -1; // нет игрока
        public const int Owner = 0; // бот
        public const int Guest = 1; // юзверь

        public int code; // | Team.Owner | Team.Guest | Team.None |
        public int add; // | OK | NO |
        public int move; // | OK | NO |
        public int take; // | OK | NO |

        public string role
        {
            get
            {
                // Any code except Owner, None included, reports as "guest".
                if (code != Team.Owner)
                    return "guest";
                else
                    return "owner";
            }
        }
    }
}
