/*
 * Groups several ICommand instances so they act as one command. It can run only when every child
 * can, and running it runs each child in list order with the same parameter.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace App.Platform.Commands {
    public class CompositeCommand : ICommand {
        public List<ICommand> Commands = new List<ICommand>();

        public event EventHandler CanExecuteChanged = (a,b) => {};

        public CompositeCommand() {
            CanExecuteChanged(this, new EventArgs());
        }

        public CompositeCommand(params ICommand[] commands) {
            Commands.AddRange(commands);
            CanExecuteChanged(this, new EventArgs());
        }

        /// <summary>
        /// TrueForAll on an empty list yields true, so a composite with no children is always
        /// executable.
        /// </summary>
        public bool CanExecute(object parameter) => Commands.TrueForAll(command => command.CanExecute(parameter));

        /// <summary>
        /// CanExecute is not checked here, and if a child throws, the children after it are not
        /// run.
        /// </summary>
        public void Execute(object parameter) {
            foreach (var command in Commands)
                command.Execute(parameter);
        }
    }
}
