/*
 * Runs a Party game behind a WPF window. On load it builds the Party over GameField, gives it
 * CopyLabel as debug_info, starts a DispatcherTimer at the party's step interval in seconds and
 * posts "ready". Every button click, timer tick and GameField mouse release posts a string command
 * array to the party and then calls bind, which pulls button visibility and label text back by
 * key. party stays null until Window_Loaded runs.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using CtorGame;




namespace ctordemowin
{
    public partial class MainWindow : Window
    {

        Party party;
        DispatcherTimer timer = new DispatcherTimer();

        public MainWindow()
        {
            InitializeComponent();



        }


        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            party = new Party();

            party.setup(GameField);
            party.debug_info = CopyLabel;

            timer.Tick += new EventHandler(timer_Tick);
            // step is read once here, so later changes to party.step do not change the tick rate.
            timer.Interval = TimeSpan.FromSeconds(party.step);
            timer.Start();


            // Ticks run on the same dispatcher thread as this handler, so "ready" is posted before
            // any "step" can be.
            party.post(new string[] { "ready" });

        }



        void timer_Tick(object sender, EventArgs e)
        {
            // Rebinding after every tick keeps the timers and scores on screen current even when
            // the user does nothing.
            party.post(new string[] { "step" });

            bind();
        }

        private void StartButton_Click(object sender, RoutedEventArgs e)
        {
            // Duration and level go to the party before "start" is posted, so they are in place
            // when that command is handled.
            party.set_duration(GetPartyDuration());
            party.set_level(GetPartyLevel());
            party.post(new string[] { "start" });
            bind();
        }

        private void DoneButton_Click(object sender, RoutedEventArgs e)
        {
            party.post(new string[] { "done" });
            bind();
        }

        private void StopButton_Click(object sender, RoutedEventArgs e)
        {
            party.post(new string[] { "stop" });
            bind();
        }

        private void ReplayButton_Click(object sender, RoutedEventArgs e)
        {
            party.post(new string[] { "replay" });
            bind();
        }

        private void BackButton_Click(object sender, RoutedEventArgs e)
        {
            party.post(new string[] { "back" });
            bind();
        }

        private void NextButton_Click(object sender, RoutedEventArgs e)
        {
            party.post(new string[] { "next" });
            bind();
        }

        /// <summary>
        /// Scans the duration options 1 to 10 and returns the number of the first checked one, e.g.
        /// only PartyDuration4 checked gives 4; with none checked it falls back to 1.
        /// </summary>
        float GetPartyDuration()
        {
            if (PartyDuration1.IsChecked.Value)
            {
                return 1;
            }
            else if (PartyDuration2.IsChecked.Value)
            {
                return 2;
            }
            else if (PartyDuration3.IsChecked.Value)
            {
                return 3;
            }
            else if (PartyDuration4.IsChecked.Value)
            {
                return 4;
            }
            else if (PartyDuration5.IsChecked.Value)
            {
                return 5;
            }
            else if (PartyDuration6.IsChecked.Value)
            {
                return 6;
            }
            else if (PartyDuration7.IsChecked.Value)
            {
                return 7;
            }
            else if (PartyDuration8.IsChecked.Value)
            {
                return 8;
            }
            else if (PartyDuration9.IsChecked.Value)
            {
                return 9;
            }
            else if (PartyDuration10.IsChecked.Value)
            {
                return 10;
            }
            else {
                return 1;
            }

        }

        /// <summary>
        /// Same first-match scan over three levels, falling back to 1 when none is checked.
        /// </summary>
        int GetPartyLevel()
        {
            if (Level1.IsChecked.Value)
                return 1;
            if (Level2.IsChecked.Value)
                return 2;
            if (Level3.IsChecked.Value)
                return 3;
           
            else {
                return 1;
            }
        
        }


        /// <summary>
        /// Pulls every visible value from the party by key after each command.
        /// </summary>
        private void bind()
        {
            // false collapses a button rather than hiding it, so it gives up its layout space.
            StartButton.Visibility = party.port<bool>("start.visible") ? Visibility.Visible : Visibility.Collapsed;
            DoneButton.Visibility = party.port<bool>("done.visible") ? Visibility.Visible : Visibility.Collapsed;
            StopButton.Visibility = party.port<bool>("stop.visible") ? Visibility.Visible : Visibility.Collapsed;
            ReplayButton.Visibility = party.port<bool>("replay.visible") ? Visibility.Visible : Visibility.Collapsed;
            BackButton.Visibility = party.port<bool>("back.visible") ? Visibility.Visible : Visibility.Collapsed;
            NextButton.Visibility = party.port<bool>("next.visible") ? Visibility.Visible : Visibility.Collapsed;

            // Every label, including scores and timers, is read as a string; the window does no
            // formatting of its own.
            OwnerResult.Text = party.port<string>("owner.result");
            GuestResult.Text = party.port<string>("guest.result");
            OwnerScore.Text = party.port<string>("owner.score");
            GuestScore.Text = party.port<string>("guest.score");
            OwnerTimer.Text = party.port<string>("owner.timer");
            OwnerAdd.Text = party.port<string>("owner.add");
            OwnerMove.Text = party.port<string>("owner.move");
            GuestTimer.Text = party.port<string>("guest.timer");
            GuestAdd.Text = party.port<string>("guest.add");
            GuestMove.Text = party.port<string>("guest.move");
        }


        /// <summary>
        /// Drag origin relative to GameField, written on button-down and read on button-up.
        /// </summary>
        Point StartMousePosition = new Point();

        private void GameField_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            StartMousePosition = e.GetPosition(GameField);

        }

        private void GameField_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Posts "go" plus start and end coordinates truncated toward zero to ints, e.g. a drag
            // from (12.7, 40.2) to (88.9, 5.5) sends go 12 40 88 5. If the press did not start on
            // GameField, the last stored origin, initially (0,0), is used.
            party.post(new string[] { "go", ((int) StartMousePosition.X).ToString(), ((int) StartMousePosition.Y).ToString(), ((int) e.GetPosition(GameField).X).ToString(), ((int) e.GetPosition(GameField).Y).ToString() });
            bind();
        }

    }
}
