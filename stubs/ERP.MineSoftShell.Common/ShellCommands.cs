// Stand-in for the host shell's shell commands (another program), for this project's code to run.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace ERP.MineSoftShell.Common
{
    public interface IShellCommand : ICommand
    {
        Guid Id { get; }
        string DisplayName { get; }
        string CategoryName { get; }
        bool CanBeAutoRepeated { get; }
        IEnumerable<KeyboardShortcut> DefaultShortcuts();
    }

    public abstract class ShellCommandBase : IShellCommand
    {
        public abstract Guid Id { get; }

        public abstract string DisplayName { get; }

        public abstract string CategoryName { get; }

        public abstract bool CanBeAutoRepeated { get; }

        public event EventHandler CanExecuteChanged;

        public abstract bool CanExecute(object args);

        public virtual void Execute(object args)
        {
            if (CanBeAutoRepeated && IoC.Shell != null)
                IoC.Shell.LastRepeatableCommand = this;
        }

        public virtual IEnumerable<KeyboardShortcut> DefaultShortcuts()
        {
            return Enumerable.Empty<KeyboardShortcut>();
        }

        public void RefreshCanExecute()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// One key, or a sequence of two, that runs a shell command.
    /// </summary>
    public class KeyboardShortcut
    {
        public Guid ShellCommandId { get; set; }

        public Key FirstKey { get; set; }

        public Key SecondKey { get; set; }
    }

    /// <summary>
    /// The host's command that adds a node of a given item code.
    /// </summary>
    public static class AddNodeShellCommand
    {
        private static readonly Guid BaseId = new Guid("00000000-5a1d-4c6e-9d0b-3f4e2a7c8b10");

        /// <summary>
        /// The command id for one item code: the code in the first four bytes of a fixed id.
        /// </summary>
        public static Guid CommandId(int nodeCode)
        {
            var bytes = BaseId.ToByteArray();
            BitConverter.GetBytes(nodeCode).CopyTo(bytes, 0);
            return new Guid(bytes);
        }
    }
}
