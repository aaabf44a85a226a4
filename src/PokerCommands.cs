/*
 * Declares the application's routed UI commands as static read-only properties, so XAML and code
 * share one instance per command. A static constructor builds all of them, and only
 * StartPauseTimer gets a default key gesture. The commands carry no logic: they act only where a
 * CommandBinding handles them, and WPF routes each invocation from the target element upward until
 * a binding is found.
 */
using System.Windows.Input;

namespace PokerLibrary
{
      public class PokerCommands
    { 
#region RoutedComands
          /// <summary>
          /// Backing fields are assigned once, in the static constructor, and exposed only through
          /// getters, so the instance a CommandBinding matches on never changes.
          /// </summary>
          private static RoutedUICommand _startPauseTimer;
          public static RoutedUICommand StartPauseTimer
          { get { return _startPauseTimer; } }

          private static RoutedUICommand _editPayScheduleFixedCommand;
          public static RoutedUICommand EditPayScheduleFixedCommand
          { get { return _editPayScheduleFixedCommand; } }

          private static RoutedUICommand _shuffleTablesCommand;
          public static RoutedUICommand ShuffleTablesCommand
          { get { return _shuffleTablesCommand; } }

          private static RoutedUICommand _reshuffleTablesCommand;
           public static RoutedUICommand ReshuffleTablesCommand
          { get { return _reshuffleTablesCommand; } }

          private static RoutedUICommand _showTablesViewCommand;
          public static RoutedUICommand ShowTablesViewCommand
          { get { return _showTablesViewCommand; } }


           private static RoutedUICommand _registerCommand;
           public static RoutedUICommand RegisterCommand
           { get { return _registerCommand; } }

           private static RoutedUICommand _bustPlayerCommand;
           public static RoutedUICommand BustPlayerCommand
           { get { return _bustPlayerCommand; } }

           private static RoutedUICommand _seatPlayerCommand;
           public static RoutedUICommand SeatPlayerCommand
           { get { return _seatPlayerCommand; } }

           private static RoutedUICommand _unseatPlayerCommand;
           public static RoutedUICommand UnseatPlayerCommand
           { get { return _unseatPlayerCommand; } }

           private static RoutedUICommand _unregisterPlayerCommand;
           public static RoutedUICommand UnregisterPlayerCommand
           { get { return _unregisterPlayerCommand; } }

           private static RoutedUICommand _startClockCommand;
           public static RoutedUICommand StartClockCommand
           { get { return _startClockCommand; } }

           private static RoutedUICommand _stopClockCommand;
           public static RoutedUICommand StopClockCommand
           { get { return _stopClockCommand; } }

           private static RoutedUICommand _deletePlayerCommand;
           public static RoutedUICommand DeletePlayerCommand
           { get { return _deletePlayerCommand; } }

           private static RoutedUICommand _configureWelcomeScreenCommand;
           public static RoutedUICommand ConfigureWelcomeScreenCommand
           { get { return _configureWelcomeScreenCommand; } }


           /// <summary>
           /// Runs once, before the first use of any static member, so every getter returns a built
           /// command and never null.
           /// </summary>
           static PokerCommands()
        {
            // Space becomes the input gesture of StartPauseTimer, so pressing it where a binding
            // for this command is in scope invokes it.
            InputGestureCollection startpausetimerInputs = new InputGestureCollection();
            startpausetimerInputs.Add(new KeyGesture(Key.Space));

            // Arguments are text, name, owner type and gestures; here the text and name are the
            // same string.
            _startPauseTimer = new RoutedUICommand
                    (
                        "StartPauseTimer",
                        "StartPauseTimer",
                        typeof(PokerCommands),
                        startpausetimerInputs
                    );

            // The remaining commands have no gestures and are invoked only from controls or code
            // that reference them.
            _editPayScheduleFixedCommand = new RoutedUICommand("EditPayScheduleFixedCommand", "EditPayScheduleFixedCommand", typeof(PokerCommands));
            // Unlike the others, the text and name begin with an underscore; where WPF uses Text
            // as a menu header, an underscore marks the next letter as an access key.
            _shuffleTablesCommand = new RoutedUICommand("_shuffleTablesCommand", "_shuffleTablesCommand", typeof(PokerCommands));
            _reshuffleTablesCommand = new RoutedUICommand("_reshuffleTablesCommand", "_reshuffleTablesCommand", typeof(PokerCommands));

            _showTablesViewCommand = new RoutedUICommand("ShowTablesViewCommand", "ShowTablesViewCommand", typeof(PokerCommands));
            _registerCommand = new RoutedUICommand("RegisterCommand", "RegisterCommand", typeof(PokerCommands));
            _bustPlayerCommand  = new RoutedUICommand("BustPlayerCommand", "BustPlayerCommand", typeof(PokerCommands));

            _seatPlayerCommand = new RoutedUICommand("SeatPlayerCommand", "SeatPlayerCommand", typeof(PokerCommands));
            _unseatPlayerCommand = new RoutedUICommand("UnseatPlayerCommand", "UnseatPlayerCommand", typeof(PokerCommands));
            _unregisterPlayerCommand = new RoutedUICommand("UnregisterPlayerCommand", "UnregisterPlayerCommand", typeof(PokerCommands));
            _startClockCommand = new RoutedUICommand("StartClockCommand", "StartClockCommand", typeof(PokerCommands));
            _stopClockCommand = new RoutedUICommand("StopClockCommand", "StopClockCommand", typeof(PokerCommands));
            _deletePlayerCommand = new RoutedUICommand("DeletePlayerCommand", "DeletePlayerCommand", typeof(PokerCommands));

            _configureWelcomeScreenCommand = new RoutedUICommand("ConfigureWelcomeScreenCommand", "ConfigureWelcomeScreenCommand", typeof(PokerCommands));
        }




#endregion
        
    }

}
