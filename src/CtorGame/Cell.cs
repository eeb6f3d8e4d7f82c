/*
 * Adds a chip and a list of mirror boxes to a board box; each redraw paints this box, then hands
 * its pixel grid to every mirror and repaints it with the same team and life but no touch icon.
 */
using System.Collections.Generic;

namespace CtorGame
{
    public class Cell : Box
    {
        public int i,j; // координаты ячейки
        public Chip chip; // фигура ячейки
        public List<Box> mirrors; // список зеркальных отображений

        // уничтожить фигуру
        public void clear()
        {
            chip = null;
            draw(false, true);
        }

        // нарисовать фигуру
        public void draw(bool show, bool play)
        {
            if (chip == null)
            {
                draw(Team.None, 0, 0);
                return;
            }
            // In play, a hidden chip is drawn as an empty cell; outside play, its touch value
            // picks the add or move icon.
            if (play)
            {
                if (show)
                    draw(chip.team, chip.life, 0);
                else
                    draw(Team.None, 0, 0);
            }
            else
                draw(chip.team, chip.life, chip.touch); 
        }

        public void draw(int team, float life, int touch)
        {
            draw_view(team, life, touch);
            if (mirrors != null)
            {
                foreach (var cell in mirrors)
                {
                    // Mirrors share this array by reference rather than holding a copy.
                    cell.pixels = pixels;
                    cell.draw_view(team, life, 0);
                }
            }
        }
    }
}
