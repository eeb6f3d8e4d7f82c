/*
 * Runs a two-team capture game on a square board that wraps at every edge. One Party object holds
 * all state: an outer UI drives it through string commands to post and repeated calls to update,
 * and it answers by writing display values into ports. A game runs ready_game, then start_game,
 * then alternating turns closed by the "done" command. Each turn grants counts of adds, moves and
 * takes, and play goes on until the clocks run out. Each turn end saves a frame of copied chips
 * into journal, which the replay commands step through. The computer player calls the same action
 * methods as a human and picks cells by wrapped neighbour counts.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Linq;

namespace CtorGame {
    /// <summary>
    /// Keeps every piece of game state in public fields; turn is both the index into teams and the
    /// team value stored on chips, so chip ownership is compared to turn directly.
    /// </summary>
    public class Party {
        /// <summary>
        /// Cells per side; only setup_field reads it, so a "field size choice" takes effect at the
        /// next start_game.
        /// </summary>
        public int field_size = 9;
        /// <summary>
        /// Index of the team to play, 0 or 1; new_chip also writes it as the chip's team.
        /// </summary>
        public int turn;
        /// <summary>
        /// Indexed [i, j], where make_box turns i into the horizontal screen position and j into
        /// the vertical one.
        /// </summary>
        public Cell[,] cells;
        public Team[] teams;

        /// <summary>
        /// One frame per recorded turn, with the empty starting board at index 0; start_game clears
        /// it and the replay commands read it.
        /// </summary>
        public List<Frame> journal = new List<Frame>();
        /// <summary>
        /// Used by to_life_level as the step that life percentages are rounded down to.
        /// </summary>
        public int life_level = 10; //number of scales for visible chip life 10 12 15 20 25 etc 

        /// <summary>
        /// Per-turn allowances; start_turn copies them into the playing team, and add_chip,
        /// move_chip and take_chip count them down.
        /// </summary>
        public int add_power = 2, move_power = 2, take_power = 2;
        /// <summary>
        /// Both in seconds: start_game splits game_duration evenly between the two team clocks, and
        /// a chip with full life lasts life_duration under aging.
        /// </summary>
        public float game_duration = 360f, life_duration = 120f;

        public bool started;
        public bool finished;
        /// <summary>
        /// Index of the journal frame shown during replay.
        /// </summary>
        public int turn_number;

        //this...ishead goes into experiment settings
        public string time_flow = "global";
        public string initial_power = "random";
        public string game_mode = "with computer";
        /// <summary>
        /// Probability from 0 to 1 that guest chips are drawn; update_guest_visibility turns it
        /// into guest_visible.
        /// </summary>
        public float guest_visibility = 1f;
        public bool guest_visible = true;

        /// <summary>
        /// Set by setup; setup_field lays every cell out on it.
        /// </summary>
        private Canvas canvas;
        public TextBlock debug_info;

        /// <summary>
        /// Takes minutes per team and gives the total for both. Example: 3 minutes gives
        /// game_duration 360, so each clock gets 180 s, and life_duration is round(360 * 0.5 *
        /// 0.666) = round(119.88) = 120.
        /// </summary>
        public void set_duration(float party_duration_in_minutes) {
            game_duration = 120f * party_duration_in_minutes; //Setting the time
            life_duration = (float)Math.Round(game_duration * 0.5f * 0.666f); //this is new chic life duration
        }

        //setting up 3 experiments
        public static bool is_chip_aging = false;
        public static bool is_pixel_fight = false;

        //ports parameter communication between program and external world
        public void set_level(int level) {
            // Levels 1 to 3 switch the experiments on cumulatively. Any other level leaves both
            // static flags as they were, and since the flags are static they apply to every Party.
            switch(level) {
            case 1:
                is_chip_aging = false;
                is_pixel_fight = false;
                break;
            case 2:
                is_chip_aging = true;
                is_pixel_fight = false;
                break;
            case 3:
                is_chip_aging = true;
                is_pixel_fight = true;
                break;
            }
        }

        /// <summary>
        /// Seconds taken off the playing clock by each update call; format_time reads timers as
        /// seconds, so five calls take one second off the display.
        /// </summary>
        public float step = 0.2f;

        /// <summary>
        /// Display values keyed as "name.property", such as "start.visible" or "owner.timer"; the
        /// UI reads them back through port.
        /// </summary>
        public Dictionary<string, object> ports = new Dictionary<string, object>();
        /// <summary>
        /// Must run before any game command, because open creates the two teams here; the cells
        /// only exist after start_game.
        /// </summary>
        public void setup(Canvas canvas) {
            this.canvas = canvas;
            open();
        }
        /// <summary>
        /// Redraws the board only while a game is running, since advance returns false otherwise.
        /// </summary>
        public void update() {
            if (advance(step)) {
                display(true);
            }
        }
        /// <summary>
        /// Returns default(T), for example null or false, when the key is missing or the stored
        /// value is not a T, because the failed lookup or cast is caught.
        /// </summary>
        public T port<T>(string name) {
            try {
                return (T) ports[name];
            }
            catch {
                return default(T);
            }
        }
        /// <summary>
        /// message[0] names the command and the rest are its arguments. Unknown commands are
        /// ignored, and numeric arguments go through Int32.Parse or Single.Parse, which throw on
        /// text that is not a number.
        /// </summary>
        public void post(params string[] message) {
            switch (message[0]) {
            case "step": update(); break;
            // Arguments are the press and release points in canvas coordinates: start x, start y,
            // end x, end y.
            case "go": chip_control(Int32.Parse(message[1]), Int32.Parse(message[2]), Int32.Parse(message[3]), Int32.Parse(message[4])); break;
            // Converts minutes to seconds, e.g. 6 gives 360, and start_game hands each team half,
            // 180.
            case "game duration choice": game_duration = Int32.Parse(message[1]) * 60; break;
            case "life duration choice": life_duration = Int32.Parse(message[1]) * 60; break;
            case "time flow choice": time_flow = message[1].ToLower(); break;
            case "initial power choice": initial_power = message[1].ToLower(); break;
            case "field size choice": field_size = Int32.Parse(message[1]); break;
            case "game mode choice": game_mode = message[1].ToLower(); break;
            case "guest visibility choice": guest_visibility = Single.Parse(message[1]); break;
            // Ends the current turn. Against the computer, if that hands the turn to the guest
            // (index 1), the computer plays its whole turn at once and ends it too, so control
            // comes back to the owner.
            case "done":
                next_turn();
                if (game_mode == "with computer" && turn == 1) {
                    update_guest_visibility();
                    machine_turn();
                    next_turn();
                }
                break;
            case "start": start_game(); break;
            case "stop": end_game(); break;
            case "ready": ready_game(); break;
            case "replay": replay_start(); break;
            case "back": replay_back(); break;
            case "next": replay_next(); break;
            }
        }
        /// <summary>
        /// Example: a value of 0.3 makes guest chips visible with a 30% chance on each call;
        /// exactly 1 or 0 skips the draw.
        /// </summary>
        public void update_guest_visibility() {//Before every player's step
            if (guest_visibility == 1) {
                guest_visible = true;
                return;
            }
            if (guest_visibility == 0) { 
                guest_visible = false;
                return;
            }//So we'll erase (or not) the guest chips when it's host's turn
            guest_visible = guest_visibility > random.NextDouble();
        }
        /// <summary>
        /// Pressing and releasing on the same cell adds a chip to an empty cell, or takes an
        /// opponent chip that has five or more of the mover's chips around it. Releasing one
        /// orthogonal step away moves the mover's own chip into an empty cell.
        /// </summary>
        public void chip_control(int start_x, int start_y, int end_x, int end_y) {
            if (!in_game()) {
                return;
            }
            var start_cell = pick_cell(start_x, start_y);
            // The release point may land on a mirror box drawn past the board edge, which resolves
            // to the cell on the opposite side. The press point must hit a real cell.
            var end_cell = pick_cell(end_x, end_y, true);
            if (start_cell != null && end_cell != null) {
                // Distance is measured on the wrapped board: on a 9-wide field, cells at i = 0 and
                // i = 8 are 1 apart, so a chip can step across the edge.
                var distance = cell_distance(start_cell, end_cell);
                if (distance == 0) {
                    if (empty(start_cell)) {
                        add_chip(start_cell);
                    } else if (!active(start_cell.chip) && sum_neighbors(start_cell) >= 5) {
                        take_chip(start_cell);
                    }
                } else if (distance == 1) {
                    // Only a chip of the playing team can move, and only into an empty cell.
                    if (!empty(start_cell) && empty(end_cell) && active(start_cell.chip)) {
                        move_chip(start_cell, end_cell);
                    }
                }
            }
        }
        /// <summary>
        /// Resets the displayed scores and clocks to the teams' current values and shows the start
        /// control; the teams must already exist, so setup must have run.
        /// </summary>
        public void ready_game() {
            ports["start.visible"] = true;
            display_score(0);
            display_score(1);
            display_timer(0);
            display_timer(1);
        }
        /// <summary>
        /// Hides every control, then rebuilds the board. setup_field must come before record_turn
        /// and clear_field, because both walk the new cells array.
        /// </summary>
        public void start_game() {
            ports["start.visible"] = false;
            ports["done.visible"] = false;
            ports["stop.visible"] = false;
            ports["replay.visible"] = false;
            ports["back.visible"] = false;
            ports["next.visible"] = false;

            journal.Clear();
            setup_field();
            teams[0].timer = game_duration / 2;
            teams[1].timer = game_duration / 2;
            display_timer(0);
            display_timer(1);
            teams[0].score = 0;
            teams[1].score = 0;
            display_score(0);
            display_score(1);
            display_result(false);
            // The owner, index 0, always opens a game.
            turn = 0;
            display_done(true);
            started = true;
            finished = false;
            clear_field();
            // Saves the empty board as journal[0], which is the first replay frame.
            record_turn();
            start_turn();
        }
        /// <summary>
        /// Zeroes the playing team's allowances, saves the final frame and sets finished. From then
        /// on in_game is false, so update and clicks do nothing until start_game.
        /// </summary>
        public void end_game() {
            end_turn();
            // The final turn is recorded too, so the result lands on the board it was scored on.
            record_turn();
            finished = true;
            ports["done.visible"] = false;
            ports["stop.visible"] = false;
            ports["start.visible"] = true;
            ports["replay.visible"] = true;
            // Writes the results into the frame just recorded as well as into ports.
            display_result(true);
        }
        /// <summary>
        /// Takes tick seconds off the playing team's clock only, clamped at 0, then ends the game
        /// or ages the chips. Returns true whenever a game is running, including the tick that ends
        /// it, so update redraws.
        /// </summary>
        public bool advance(float tick) {
            if (!in_game()) {
                return false;
            }
            teams[turn].timer -= tick;
            if (teams[turn].timer <= 0) {
                teams[turn].timer = 0;
            }
            display_timer(turn);
            // Against the computer the game ends when the owner's clock is empty. Otherwise both
            // clocks must be empty, and next_turn keeps the turn with a team whose opponent has no
            // time left.
            if (teams[0].timer == 0 && (game_mode == "with computer" || teams[1].timer == 0)) {
                end_game();
            } else {
                if (is_chip_aging) {
                    advance_life(tick);
                }
                display_statistics(0);
                display_statistics(1);
            }
            return true;
        }
        /// <summary>
        /// Visits every cell, in a shuffled row and column order made by random_row, ageing chips
        /// and removing any whose life reaches zero.
        /// </summary>
        public void advance_life(float life_tick) {
            foreach (int i in random_row(field_size)) {
                foreach (int j in random_row(field_size)) {
                    Cell c = cells[j, i];
                    if (c.chip != null) {
                        // With "global" flow every chip ages on every tick; any other value ages
                        // only the playing team's chips.
                        if (time_flow == "global" || c.chip.team == turn) {
                            c.chip.duration -= life_tick;
                            if (c.chip.duration < 0) {
                                c.chip.duration = 0;
                            }
                            // Life is the remaining fraction of life_duration: with life_duration
                            // 120 and 30 seconds left, life is 0.25.
                            c.chip.life = c.chip.duration / life_duration;
                            if (c.chip.life <= 0) {
                                kill_chip(c);
                                // kill_chip only clears the chip and the score, so the cell's view
                                // is reset here.
                                c.reset(null);
                            }
                        }
                    }
                    // Called for every cell, empty or not, after any removal above.
                    c.grow(c.chip);
                }
            }
        }
        /// <summary>
        /// Saves both teams' score and timer and a copy of every chip, so later changes to the live
        /// chips leave the journal unchanged.
        /// </summary>
        public void record_turn() {
            var frame = new Frame();

            frame.chips = new Chip[field_size, field_size];

            for (int i = 0; i < teams.Length; i++) {
                frame.indicator[i].score = teams[i].score;
                frame.indicator[i].timer = teams[i].timer;
            }

            for (int i = 0; i < field_size; i++) {
                for (int j = 0; j < field_size; j++) {
                    //this thing makes a copy of each chip (with fields values).
                    //so the change made is there won't touch the chips in the journal
                    var c = cells[i, j].chip;
                    frame.chips[i, j] = c == null ? null : c.copy();
                }
            }

            journal.Add(frame); //Saving it to journal
        }
        /// <summary>
        /// Calls untouch on every chip on the board; next_turn does this after saving the frame.
        /// </summary>
        public void untouch_chips() {
            for (int i = 0; i < field_size; i++) {
                for (int j = 0; j < field_size; j++) {
                    if (cells[i, j].chip != null) {
                        cells[i, j].chip.untouch();
                    }
                }
            }
        }
        /// <summary>
        /// Replay always starts from journal[0], the board as the game began.
        /// </summary>
        public void replay_start() {
            //Give privileges:
            ports["replay.visible"] = false;
            ports["back.visible"] = true;
            ports["next.visible"] = true;

            turn_number = 0;
            display_journal();
        }
        public void replay_back() {
            // Stops at the first frame.
            if (turn_number > 0) {//Is there any further steps to see?
                turn_number--;//Go back one step
                display_journal();
            }
        }
        public void replay_next() {
            // Stops at the last frame.
            if (turn_number < journal.Count - 1) {//If there any steps after the current probably waiting for us
                turn_number++;//Jump to the next step!
                display_journal();
            }
        }
        /// <summary>
        /// Shows the frame at turn_number by writing its indicators to ports and putting the
        /// frame's own chip objects onto the board cells, then drawing with play set to false.
        /// </summary>
        public void display_journal() {
            try {
                var frame = journal[turn_number];//May be it's not surpised to see it, it's our past!
                ports["owner.timer"] = format_time(frame.indicator[0].timer);
                ports["guest.timer"] = format_time(frame.indicator[1].timer);
                ports["owner.score"] = "" + frame.indicator[0].score;
                ports["guest.score"] = "" + frame.indicator[1].score;
                ports["owner.result"] = frame.indicator[0].result;
                ports["guest.result"] = frame.indicator[1].result;

                var chips = frame.chips;
                for (int i = 0; i < field_size; i++) {
                    for (int j = 0; j < field_size; j++) {
                        // The cells now hold the journal's chip objects themselves, with no copy
                        // made here; start_game rebuilds the board before play resumes.
                        cells[i, j].chip = chips[i, j];
                    }
                }
                display(false);
            } catch {
            }
            //Try-catch for the journal[..] when it's -1
        }

        /// <summary>
        /// Order matters: automatic captures run first, so each frame shows the board after
        /// captures, and the powers are zeroed only after the frame is saved.
        /// </summary>
        public void next_turn() {
            if (!in_game()) {
                return;
            }

            // Automatic captures happen before the turn is recorded, so each frame shows the board
            // after captures; only the final frame, recorded by end_game, is taken without them.
            auto_take();
            record_turn();
            untouch_chips();
            end_turn();
            display_done(false);

            var other = other_team();
            // The turn passes only if the other team still has time; otherwise the same team plays
            // again with fresh allowances.
            if (teams[other].timer > 0) {
                turn = other;
            }

            start_turn();
            display_done(true);
        }

        /// <summary>
        /// Adds first, so its neighbour counts can set up captures; then moves; then auto_take
        /// captures whatever now has five or more attacking neighbours.
        /// </summary>
        public void machine_turn() {
            auto_add();
            auto_move();
            auto_take();
        }
        /// <summary>
        /// Gives the playing team its full allowances and publishes them.
        /// </summary>
        public void start_turn() {
            teams[turn].add = add_power;
            teams[turn].move = move_power;
            teams[turn].take = take_power;
            display_turn(turn);
        }
        /// <summary>
        /// Zeroes the playing team's allowances so no further action counts for it.
        /// </summary>
        public void end_turn() {
            teams[turn].add = 0;
            teams[turn].move = 0;
            teams[turn].take = 0;
            display_turn(turn);
        }
        /// <summary>
        /// Returns without effect once the team's adds are used up.
        /// </summary>
        public void add_chip(Cell cell) {
            if (teams[turn].add == 0) {
                return;
            }
            teams[turn].add--;
            display_add(turn);
            new_chip(cell);
        }
        /// <summary>
        /// Gives the playing team one point and a new chip in the cell. Every chip on the board is
        /// worth one point to its team.
        /// </summary>
        public void new_chip(Cell cell) {
            teams[turn].score += 1; //The more chip we have, the more points we get.
            display_score(turn);

            var chip = new Chip();
            chip.team = turn;//who created it. 
            if (!is_chip_aging) {
                //experiment 1: not aging...so life is 100% alway
                chip.life = 1;
            } else {
                //life is random between 25% and 100%...for experiments 2 and 3
                chip.life = random.Next(25, 101) / 100f;
            }
            // Example: with life_duration 120 and life 0.5 the chip lasts 60 seconds; without
            // aging life is 1, so duration is the full 120.
            chip.duration = life_duration * chip.life;
            chip.added = true;
            cell.chip = chip;
            cell.reset(chip);
        }
        /// <summary>
        /// Callers must pass a start cell holding a chip. The chip object itself moves, keeping its
        /// team, life and duration, and is marked as moved.
        /// </summary>
        public void move_chip(Cell start_cell, Cell end_cell) {
            if (teams[turn].move == 0) {
                return;
            }
            teams[turn].move--;
            display_move(turn);
            end_cell.chip = start_cell.chip;
            start_cell.chip = null;
            end_cell.chip.moved = true;
            start_cell.reset(null);//Очищает картинку для ячеек, все ячейки, с которыми данная ячейка имела смежность
            end_cell.reset(end_cell.chip);
        }
        /// <summary>
        /// A take is a conversion: the opponent loses the chip's point, and the mover gets a new
        /// chip with a fresh life in the same cell.
        /// </summary>
        public void take_chip(Cell cell) {
            if (teams[turn].take == 0) {
                return;
            }
            teams[turn].take--;
            display_take(turn);
            kill_chip(cell);
            new_chip(cell);
        }
        /// <summary>
        /// Same conversion as take_chip, but it uses up no take allowance and shows no count, so
        /// the automatic captures are unlimited.
        /// </summary>
        public void take_chip_auto(Cell cell) {//Если фишку можно унаследовать, тогда её забираем, не дожидаясь это желания
            kill_chip(cell);
            new_chip(cell);
        }
        /// <summary>
        /// Requires a chip in the cell. It only removes the chip and its point, and leaves the
        /// cell's view to the caller.
        /// </summary>
        public void kill_chip(Cell cell) {
            teams[cell.chip.team].score -= 1;//All points for the chip are removed from a team with whom it is
            display_score(cell.chip.team);
            cell.chip = null;
        }
        public void auto_move_OLD() {
            while (teams[turn].move > 0) {//For as much opportunities to make a step that the machine has
                var edge = find_edge_to_move();
                if (edge == null) {//No suitable chips to make a move
                    return;
                }
                move_chip(edge.start, edge.end);
            }
        }
        /// <summary>
        /// Runs three passes in order, each repeating while moves remain and a candidate exists.
        /// First it moves next to a weakly supported enemy chip. Then it moves an own chip that
        /// touches exactly 4 enemy chips into an empty orthogonal neighbour, and last one that
        /// touches exactly 3.
        /// </summary>
        public void auto_move() {
            Cell[] edge;
            while (teams[turn].move > 0) {//For as much opportunities to make a step that the machine has
                edge = find_attack_edge();//For attack - would be richer to defend after that
                if (edge != null) {
                    move_chip(edge[0], edge[1]);
                    continue;
                }
                break;
            }
            while (teams[turn].move > 0) {
                var chip = find_random_attack_cell_where_X_defence_and_1_or_more_close_empty(4);
                if (chip != null) {
                    // The candidate has at least one empty orthogonal neighbour, so get_random
                    // finds a target cell.
                    move_chip(chip, get_random(get_close_neighbors(chip, Team.None)));
                    continue;
                }
                break;
            }
            while (teams[turn].move > 0) {
                var chip = find_random_attack_cell_where_X_defence_and_1_or_more_close_empty(3);
                if (chip != null) {
                    move_chip(chip, get_random(get_close_neighbors(chip, Team.None)));
                    continue;
                }
                break;
            }
        }
        /// <summary>
        /// Works toward captures, since a defending chip with five attacking neighbours is taken by
        /// auto_take. Order: complete a chip already surrounded by 4 attackers, then add two around
        /// one with 3 attackers and room for both, then add one around one with 3, and finally
        /// spend the rest on random empty cells.
        /// </summary>
        public void auto_add() {//ищется ячейка закрытая 4 своими и 1 пустой(а можно и без этого) и из неё по очереди произошить 2 чипа
            Cell rsc;
            while (teams[turn].add > 0) {
                rsc = find_random_defence_cell_where_X_attack_and_Y_or_more_empty(4, 1);
                if (rsc != null) {
                    add_chip(get_random(get_neighbors(rsc, Team.None)));
                    continue;
                }
                break;
            }
            // Needs at least two adds, so both calls below succeed. The candidate has at least two
            // empty neighbours, so the second call still finds one.
            while (teams[turn].add > 1) {
                rsc = find_random_defence_cell_where_X_attack_and_Y_or_more_empty(3, 2);
                if (rsc != null) {
                    add_chip(get_random(get_neighbors(rsc, Team.None)));
                    add_chip(get_random(get_neighbors(rsc, Team.None)));
                    continue;
                }
                break;
            }
            while (teams[turn].add > 0) {
                rsc = find_random_defence_cell_where_X_attack_and_Y_or_more_empty(3, 1);
                if (rsc != null) {
                    add_chip(get_random(get_neighbors(rsc, Team.None)));
                    continue;
                }
                break;
            }
            // Ends when the adds run out or the board is full.
            while (teams[turn].add > 0) {
                rsc = find_random_empty_cell();
                if (rsc != null) {
                    add_chip(rsc);
                    continue;
                }
                break;
            }
        }
        /// <summary>
        /// Repeats until no defending chip has five or more attacking neighbours. Each capture adds
        /// an attacking chip that can complete the next capture, and since every capture turns an
        /// enemy chip into one of the player's own, the loop must end.
        /// </summary>
        public void auto_take() {
            while (true) {
                var cell = find_chip_to_take();
                if (cell == null) {
                    return;
                }
                take_chip_auto(cell);
            }
        }
        /// <summary>
        /// Looks for defending chips with fewer than two allies around them. For each, it checks
        /// the 12 cells two steps away for an attacking chip whose one orthogonal step toward the
        /// target lands on an empty cell next to the target. It returns one such [start, end] pair
        /// at random, or null.
        /// </summary>
        public Cell[] find_attack_edge() {
            var cells = new List<Cell[]>();// so the software would know if more than one cell found
            for (int i = 0; i < field_size; i++) {
                for (int j = 0; j < field_size; j++) {
                    var cell = this.cells[i, j];
                    if (chip(cell) && defence(cell.chip)
                        && sum_neighbors(cell, defence_team()) < 2) {
                        // Example for target (i, j): an attacker at (i, j-2) may step to (i, j-1),
                        // and one at (i-1, j-2) may step to (i-1, j-1), which touches the target
                        // diagonally.
                        can_attack(i, torus(j - 2), i, torus(j - 1), cells);
                        can_attack(torus(i - 1), torus(j - 2), torus(i - 1), torus(j - 1), cells);
                        can_attack(torus(i + 1), torus(j - 2), torus(i + 1), torus(j - 1), cells);
                        can_attack(i, torus(j + 2), i, torus(j + 1), cells);
                        can_attack(torus(i - 1), torus(j + 2), torus(i - 1), torus(j + 1), cells);
                        can_attack(torus(i + 1), torus(j + 2), torus(i + 1), torus(j + 1), cells);
                        can_attack(torus(i - 2), j, torus(i - 1), j, cells);
                        can_attack(torus(i - 2), torus(j - 1), torus(i - 1), torus(j - 1), cells);
                        can_attack(torus(i - 2), torus(j + 1), torus(i - 1), torus(j + 1), cells);
                        can_attack(torus(i + 2), j, torus(i + 1), j, cells);
                        can_attack(torus(i + 2), torus(j - 1), torus(i + 1), torus(j - 1), cells);
                        can_attack(torus(i + 2), torus(j + 1), torus(i + 1), torus(j + 1), cells);
                    }
                }
            }
            if (cells.Count == 0) {
                return null;
            }
            if (cells.Count == 1) {
                return cells[0];
            }
            return cells[random.Next(0, cells.Count)];
        }
        /// <summary>
        /// Collects every empty orthogonal step for attacking chips that have more enemy than own
        /// neighbours, and weights each step by the enemy chips around its destination.
        /// </summary>
        public Edge find_edge_to_move() {
            var edges = new List<Edge>();
            for (int i = 0; i < field_size; i++) {
                for (int j = 0; j < field_size; j++) {
                    var cell = cells[i, j];
                    if (chip(cell) && attack(cell.chip)
                        && sum_neighbors(cell, defence_team()) > sum_neighbors(cell, attack_team())) {
                        can_move_to(cell, torus(i + 1), j, edges);
                        can_move_to(cell, torus(i - 1), j, edges);
                        can_move_to(cell, i, torus(j + 1), edges);
                        can_move_to(cell, i, torus(j - 1), edges);
                    }
                }
            }
            if (edges.Count == 0) {
                return null;
            }
            if (edges.Count == 1) {
                return edges[0];
            }
            // Prefers the step landing among the fewest enemy chips, breaking ties at random.
            var min_weight = edges.Select(edge => edge.weight).Min();
            var min_weight_edges = edges.Where(edge => edge.weight == min_weight).ToList();
            if (min_weight_edges.Count == 1) {
                return min_weight_edges[0];
            }
            return min_weight_edges[random.Next(0, min_weight_edges.Count)];
        }
        /// <summary>
        /// The weight counts enemy chips in the 3x3 block around the destination; the self flag
        /// also checks the destination, which is empty here.
        /// </summary>
        public void can_move_to(Cell start, int i, int j, List<Edge> ends) {
            var end = cells[i, j];
            if (empty(end)) {
                ends.Add(new Edge(start, end, sum_neighbors(i, j, defence_team(), true)));
            }
        }
        /// <summary>
        /// Adds the pair only when the start holds an attacking chip and the end is empty.
        /// </summary>
        public void can_attack(int i0, int j0, int i1, int j1, List<Cell[]> selection) {
            var start = cells[i0, j0];
            var end = cells[i1, j1];
            if (chip(start) && attack(start.chip) && empty(end)) {
                selection.Add(new Cell[] { start, end });//so that I'll be able to add several cells
            }
        }
        public Cell find_random_empty_cell() {
            var selection = new List<Cell>();
            for (int i = 0; i < field_size; i++) {
                for (int j = 0; j < field_size; j++) {
                    var cell = cells[i, j];
                    if (empty(cell)) {
                        selection.Add(cell);
                    }
                }
            }
            return get_random(selection);
        }
        /// <summary>
        /// Picks at random a defending chip with exactly x attacking neighbours and at least y
        /// empty ones; all eight surrounding cells are counted.
        /// </summary>
        public Cell find_random_defence_cell_where_X_attack_and_Y_or_more_empty(int x, int y) {
            var selection = new List<Cell>();
            for (int i = 0; i < field_size; i++) {
                for (int j = 0; j < field_size; j++) {
                    var cell = cells[i, j];
                    if (chip(cell) && defence(cell.chip) 
                        && sum_neighbors(cell, attack_team()) == x
                        && sum_neighbors(cell, Team.None) >= y) {//number of empty cells >= y
                        selection.Add(cell);
                    }
                }
            }
            return get_random(selection);
        }
        /// <summary>
        /// Picks at random an attacking chip with exactly x defending neighbours among all eight,
        /// and at least one empty cell among its four orthogonal ones.
        /// </summary>
        public Cell find_random_attack_cell_where_X_defence_and_1_or_more_close_empty(int x) {
            var selection = new List<Cell>();
            for (int i = 0; i < field_size; i++) {
                for (int j = 0; j < field_size; j++) {
                    var cell = cells[i, j];
                    if (chip(cell) && attack(cell.chip) 
                        && sum_neighbors(cell, defence_team()) == x 
                        && sum_close_neighbors(cell, Team.None) >= 1) {//number of empty cells around >= 1
                        selection.Add(cell);
                    }
                }
            }
            return get_random(selection);
        }
        /// <summary>
        /// Picks at random a defending chip with five or more chips of the playing team around it,
        /// which is the same test chip_control uses for a manual take.
        /// </summary>
        public Cell find_chip_to_take() {
            var selection = new List<Cell>();
            for (int i = 0; i < field_size; i++) {
                for (int j = 0; j < field_size; j++) {
                    var cell = cells[i, j];
                    if (chip(cell) && defence(cell.chip)
                        && sum_neighbors(cell) >= 5) {
                        selection.Add(cell);
                    }
                }
            }
            return get_random(selection);
        }
        /// <summary>
        /// Returns null for an empty list, so callers use null to mean no candidate.
        /// </summary>
        public Cell get_random(List<Cell> selection) {
            if (selection.Count == 0) {
                return null;
            }
            if (selection.Count == 1) {
                return selection[0];
            }
            return selection[random.Next(0, selection.Count)];
        }


        public static List<int> random_row(int end) {//Creates random row of digits between 0 and end-1 but excluding end
            return random_row(0, end);
        }
        /// <summary>
        /// Returns every number from start to end-1 once, in a shuffled order; it is empty when end
        /// is not above start. Example for end 4: left [0, 2] and right [1, 3], left reversed to
        /// [2, 0], joined right first, gives [1, 3, 2, 0].
        /// </summary>
        public static List<int> random_row(int start, int end) {//Creates random row of digits between start and end-1 but excluding end
            var left = new List<int>();
            var right = new List<int>();
            for (var i = start; i < end; i++) {
                if (half()) {
                    left.Add(i);
                } else {
                    right.Add(i);
                }
            }
            if (half()) {
                left.Reverse();
            }
            if (half()) {
                right.Reverse();
            }
            if (half()) {
                left.AddRange(right);
                return left;
            }
            right.AddRange(left);
            return right;
        }
        static bool half() {//To make cells go in a more mixed sequence
            return static_random.Next(2) == 0;
        }

        /// <summary>
        /// The static generator serves random_row, which is static; the instance one serves the
        /// game choices.
        /// </summary>
        public static Random static_random = new Random();
        public  Random       random        = new Random();


        public bool in_game() {
            return started && !finished;
        }
        /// <summary>
        /// Scores from the first team's point of view; equal scores give "deuce".
        /// </summary>
        public string get_result(int score1, int score2) {
            if (score1 > score2) {
                return "win";
            }
            if (score1 < score2) {
                return "lost";
            }
            return "deuce";
        }
        public bool empty(Cell cell) {
            return cell.chip == null;
        }
        public bool chip(Cell cell) {
            return cell.chip != null;
        }
        /// <summary>
        /// Attack means belonging to the playing team and defence means the other team, so both
        /// flip at each turn change.
        /// </summary>
        public bool attack(Chip chip) {
            return active(chip);
        }
        public bool defence(Chip chip) {
            return !active(chip);
        }
        public bool active(Chip chip) {//If  chip created by a team that is doing a move now
            return chip.team == turn;
        }
        public int attack_team() {
            return turn;
        }
        public int defence_team() {
            return other_team();
        }
        public int other_team() {
            return turn == 0 ? 1 : 0;
        }
        /// <summary>
        /// Manhattan distance with each axis wrapped, so 0 means the same cell and 1 means an
        /// orthogonal neighbour across an edge or not.
        /// </summary>
        public int cell_distance(Cell a, Cell b) {
            return distance(a.i, b.i) + distance(a.j, b.j);
        }
        /// <summary>
        /// Example on a 9-wide field: a = 1 and b = 7 give d = 6, and the wrapped route min(6, 3) =
        /// 3 is shorter.
        /// </summary>
        public int distance(int a, int b) {//Расстояние в торе
            var d = Math.Abs(a - b);
            return Math.Min(d, field_size - d);
        }
        public bool same_cell(Cell a, Cell b) {
            return cell_distance(a, b) == 0;
        }
        /// <summary>
        /// Wraps one field width only, so inputs must lie from -field_size to 2*field_size-1.
        /// Example with 9: -1 becomes 8 and 10 becomes 1. All callers offset by at most 2.
        /// </summary>
        public int torus(int i) {//Change the coordinate to bring it in the field bounds in case it is on otside of it
            if (i < 0) {
                return field_size + i;
            }
            if (i >= field_size) {
                return i - field_size;
            }
            return i;
        }
        public int sum_neighbors(Cell cell) {//Выявляет количество соседей данной команды для выбранной ячейки
            return sum_neighbors(cell, turn);
        }
        public int sum_neighbors(Cell cell, int team) {
            return sum_neighbors(cell.i, cell.j, team);
        }
        public int sum_neighbors(int i0, int j0, int team) {
            return sum_neighbors(i0, j0, team, false);
        }
        /// <summary>
        /// Counts, in the wrapped 3x3 block around (i0, j0), the cells matching team; the centre is
        /// included only when self is true.
        /// </summary>
        public int sum_neighbors(int i0, int j0, int team, bool self) {
            var sum = 0;
            for (var i = i0 - 1; i <= i0 + 1; i++) {
                for (var j = j0 - 1; j <= j0 + 1; j++) {
                    var i1 = torus(i);
                    var j1 = torus(j);
                    if (self || i1 != i0 || j1 != j0) {
                        var t = cells[i1, j1].chip;
                        // Team.None counts empty cells rather than chips of a team.
                        if ((team == Team.None && t == null) || (t != null && t.team == team)) {
                            sum += 1;
                        }
                    }
                }
            }
            return sum;
        }
        public List<Cell> get_neighbors(Cell cell) {
            return get_neighbors(cell, turn);
        }
        public List<Cell> get_neighbors(Cell cell, int team) {
            return get_neighbors(cell.i, cell.j, team);
        }
        public List<Cell> get_neighbors(int i0, int j0, int team) {
            var selection = new List<Cell>();
            for (var i = i0 - 1; i <= i0 + 1; i++) {
                for (var j = j0 - 1; j <= j0 + 1; j++) {
                    var i1 = torus(i);
                    var j1 = torus(j);
                    if (i1 != i0 || j1 != j0) {
                        var t = cells[i1, j1].chip;
                        if ((team == Team.None && t == null) || (t != null && t.team == team)) {
                            selection.Add(cells[i1, j1]);
                        }
                    }
                }
            }
            return selection;
        }
        public int sum_close_neighbors(Cell cell, int team) {
            return get_close_neighbors(cell, team).Count();
        }
        public List<Cell> get_close_neighbors(Cell cell, int team) {
            return get_close_neighbors(cell.i, cell.j, team);
        }
        /// <summary>
        /// Like get_neighbors but limited to the four orthogonal cells: excluding the centre and
        /// keeping cells in its row or column leaves exactly those four.
        /// </summary>
        public List<Cell> get_close_neighbors(int i0, int j0, int team) {
            var selection = new List<Cell>();
            for (var i = i0 - 1; i <= i0 + 1; i++) {
                for (var j = j0 - 1; j <= j0 + 1; j++) {
                    var i1 = torus(i);
                    var j1 = torus(j);
                    if (i1 != i0 || j1 != j0) {
                        if (i1 == i0 || j1 == j0) {
                            var t = cells[i1, j1].chip;
                            if ((team == Team.None && t == null) || (t != null && t.team == team)) {
                                selection.Add(cells[i1, j1]);
                            }
                        }
                    }
                }
            }
            return selection;
        }
        /// <summary>
        /// Mean remaining duration of one team's chips, or 0 when it has none.
        /// </summary>
        public float average_duration(int team) {
            var sum = 0f;
            var count = 0f;
            for (int i = 0; i < field_size; i++) {
                for (int j = 0; j < field_size; j++) {
                    var cell = cells[i, j];
                    if (cell.chip != null && cell.chip.team == team) {
                        sum += cell.chip.duration;
                        count += 1f;
                    }
                }
            }
            if (count != 0) {
                return sum / count;
            }
            return 0f;
        }

        public void open() {
            setup_domain(); 
        }
        /// <summary>
        /// Creates both teams once; start_game later resets their timers and scores but keeps the
        /// objects.
        /// </summary>
        public void setup_domain() {

            teams = new Team[2];
            teams[0] = new Team();
            teams[1] = new Team();
            teams[0].code = Team.Owner;
            teams[1].code = Team.Guest;
        }
        /// <summary>
        /// Rebuilds the board on the canvas, sized from its current ActualWidth and ActualHeight.
        /// Edge cells get mirror boxes drawn one row or column beyond the opposite edge, and the
        /// four orthogonal neighbour links wrap around.
        /// </summary>
        public void setup_field() {
            canvas.Children.Clear();

            // Two extra cells of width leave room for a mirror ring on each side. Example: a 550
            // by 550 canvas with field 9 gives cell_size 550 / 11 = 50, cell_radius 25 and
            // field_center 4.
            var cell_size = (int)Math.Min(canvas.ActualWidth, canvas.ActualHeight) / (field_size + 2);
            var cell_radius = (int)(cell_size * .5);
            var field_center = (int)(field_size * .5);
            var screen_center = (int)(canvas.ActualWidth * .5);
            var screen_middle = (int)(canvas.ActualHeight * .5);
            cells = new Cell[field_size, field_size];
            for (int i = 0; i < field_size; i++) {
                for (int j = 0; j < field_size; j++) {
                    var cell = new Cell();
                    cells[i, j] = cell;
                    cell.i = i;
                    cell.j = j;

                    make_box(cell, i, j, cell_size, cell_radius, field_center, screen_center, screen_middle);

                    cell.make_view(canvas);

                    var first = 0;
                    var last = field_size - 1;

                    // A cell in the first column is mirrored just past the last column, so the
                    // board seems to continue there.
                    if(i == first) {
                        make_mirror(cell, last + 1, j, cell_size, cell_radius, field_center, screen_center, screen_middle);
                    }
                    if(i == last) {
                        make_mirror(cell, first - 1, j, cell_size, cell_radius, field_center, screen_center, screen_middle);
                    }

                    if (j == first) {
                        make_mirror(cell, i, last + 1, cell_size, cell_radius, field_center, screen_center, screen_middle);
                    }
                    if (j == last) {
                        make_mirror(cell, i, first - 1, cell_size, cell_radius, field_center, screen_center, screen_middle);
                    }

                    // Corner cells also get a diagonal mirror, three in all.
                    if (i == first && j == first) {
                        make_mirror(cell, last + 1, last + 1, cell_size, cell_radius, field_center, screen_center, screen_middle);
                    }
                    if (i == first && j == last) {
                        make_mirror(cell, last + 1, first - 1, cell_size, cell_radius, field_center, screen_center, screen_middle);
                    }
                    if (i == last && j == first) {
                        make_mirror(cell, first - 1, last + 1, cell_size, cell_radius, field_center, screen_center, screen_middle);
                    }
                    if (i == last && j == last) {
                        make_mirror(cell, first - 1, first - 1, cell_size, cell_radius, field_center, screen_center, screen_middle);
                    }
                }
                //создаётся квадрат игровой доски
            }
            //Доска делается тороидальной, т.е. достаточно дойти до конца и сразу выйти с другой стороны без мифических отступлений и перепрыгиваний
            for (int i = 0; i < field_size; i++) {
                for (int j = 0; j < field_size; j++) {
                    cells[i, j].north = cells[i, torus(j - 1)];
                    cells[i, j].south = cells[i, torus(j + 1)];
                    cells[i, j].west = cells[torus(i - 1), j];
                    cells[i, j].east = cells[torus(i + 1), j];
                }
            }
            //Каждой ячейке присваивается 4 ячейки, соответствующие своим ближайшим соседям
            //При этом каждый из краёв поля "склеивается" с противоположенным, и, собственно, и становится тором
        }
        Dictionary<int[], Box> mirrors = new Dictionary<int[], Box>();
        /// <summary>
        /// Each cell is its own box. Continuing the 550 canvas example, i = 0 gives left = (0 - 4)
        /// * 50 - 25 + 275 = 50 and right = 99, and a mirror at i = 9 spans 500 to 549.
        /// </summary>
        public Box make_box(Box box, int i, int j, int cell_size, int cell_radius, int field_center, int screen_center, int screen_middle) {
            if (box == null) {
                box = new Box();
            }
            box.left = (i - field_center) * cell_size - cell_radius + screen_center;
            box.right = box.left + cell_size - 1;
            box.top = (j - field_center) * cell_size - cell_radius + screen_middle;
            box.bottom = box.top + cell_size - 1;
            return box;
        }
        /// <summary>
        /// Attaches a box at grid position (i, j), which lies outside the board, to the cell, so
        /// pick_cell with mirrors included maps clicks on it back to that cell.
        /// </summary>
        public void make_mirror(Cell cell, int i, int j, int cell_size, int cell_radius, int field_center, int screen_center, int screen_middle) {
            if (cell.mirrors == null) {
                cell.mirrors = new List<Box>();
            }
            var ij = new int[] { i, j };//Чтобы сохранять оба отражения (например, для угловой клетки - по вертикали и по диагонали)
            if (!mirrors.ContainsKey(ij)) {//Если так-то отражение не существует, то оно тут же создаётся
                var mirror = make_box(null, i, j, cell_size, cell_radius, field_center, screen_center, screen_middle);
                mirror.make_view(canvas, false);
                mirrors[ij] = mirror;
            }
            cell.mirrors.Add(mirrors[ij]);//Добавляется отражение в список уже готовых отражений для данной клетки
        }
        public void clear_field() {
            for (int i = 0; i < field_size; i++) {
                for (int j = 0; j < field_size; j++) {
                    cells[i, j].clear();
                }
            }
        }
        /// <summary>
        /// Returns the first cell, scanning i then j, whose own box, or with include_mirrors one of
        /// its mirror boxes, contains the point; returns null when none does.
        /// </summary>
        public Cell pick_cell(int x, int y, bool include_mirrors) {//Создаётся выбор ближайшей ячейки для рассчётов
            for (var i = 0; i < field_size; i++) {
                for (var j = 0; j < field_size; j++) {
                    var cell = cells[i, j];
                    if (inside_box(cell, x, y)) {//(x, y) попадает в данный квадрат клетки?
                        return cell;
                    }

                    if (include_mirrors) {
                        if (cell.mirrors != null) {
                            foreach (var mirror in cell.mirrors) {
                                if (inside_box(mirror, x, y)) {
                                    return cell;
                                }
                            }
                        }
                    }
                }
            }
            return null;
        }
        public Cell pick_cell(int x, int y) {
            return pick_cell(x, y, false);
        }
        public bool inside_box(Box box, int x, int y) {
            return x >= box.left && x <= box.right && y >= box.top && y <= box.bottom;
            //Идёт проверка, что (x, y) внутри данного квадрата клетки? 
        }
        public int to_percent(float value) {
            return (int)(value * 100);
        }
        /// <summary>
        /// Rounds life down to a multiple of life_level percent: life 0.75 gives 75, then 75 / 10 *
        /// 10 = 70 in integer arithmetic.
        /// </summary>
        public int to_life_level(float life) {
            return to_percent(life) / life_level * life_level;
        }
        /// <summary>
        /// Asks each cell to show its chip only when it is the owner's or when guest chips are
        /// visible; play is true from update and false from replay.
        /// </summary>
        public void display(bool play) {
            for (int i = 0; i < field_size; i++) {
                for (int j = 0; j < field_size; j++) {
                    var cell = cells[i, j];
                    cell.draw(cell.chip != null 
                              && (cell.chip.team == Team.Owner 
                                  || (cell.chip.team == Team.Guest && guest_visible)), 
                              play);
                }
            }
        }
        /// <summary>
        /// When showing, the last journal frame must exist, which end_game ensures by recording
        /// first; replay then shows the same results.
        /// </summary>
        public void display_result(bool show) {
            if (show) {
                var result0 = get_result(teams[0].score, teams[1].score).ToUpper();
                journal[journal.Count - 1].indicator[0].result = result0;
                ports["owner.result"] = result0;
                var result1 = get_result(teams[1].score, teams[0].score).ToUpper();
                journal[journal.Count - 1].indicator[1].result = result1;
                ports["guest.result"] = result1;
            } else {
                ports["owner.result"] = "";
                ports["guest.result"] = "";
            }
        }
        public void display_timer(int team) {
            // Each port key is built from the team's role plus the field name.
            ports[teams[team].role + ".timer"] = format_time(teams[team].timer);
        }
        public void display_score(int team) {
            ports[teams[team].role + ".score"] = "" + teams[team].score;
        }
        public void display_statistics(int team) {
        }
        public void display_turn(int team) {
            display_add(team);
            display_move(team);
            display_take(team);
        }
        public void display_done(bool visible) {
            ports["done.visible"] = visible;
            ports["stop.visible"] = visible;
        }
        public void display_add(int team) {
            ports[teams[team].role + ".add"] = "" + teams[team].add;
        }
        public void display_move(int team) {
            ports[teams[team].role + ".move"] = "" + teams[team].move;
        }
        public void display_take(int team) {
        }
        /// <summary>
        /// Drops the fraction first: 125.7 seconds becomes 125, shown as "02:05".
        /// </summary>
        public string format_time(float value) {
            var minutes = (int)value / 60;
            var second = (int)value % 60;
            return String.Format("{0:00}:{1:00}", minutes, second);
        }
    }
}
