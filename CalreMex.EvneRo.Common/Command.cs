using System;
using System.Reflection;

namespace CalreMex.EvneRo.Common
{
    /// <summary>
    /// Represents a general use command that can be executed and that is capable of turning on and off, depending on state.
    /// </summary>
    public class Command : System.Windows.Input.ICommand
    {
        /// <summary>
        /// Invoked when the <see cref="Execute(object)"/> method is called.
        /// </summary>
        private readonly Action<object> action;

        /// <summary>
        /// Invoked when the <see cref="CanExecute(object)"/> method is called.
        /// </summary>
        private readonly Func<object, bool> canExecute;

        /// <summary>
        /// Instantiates a command that can only be executed.
        /// </summary>
        /// <param name="action">The action that should be executed when the command is invoked.</param>
        public Command(Action<object> action)
        {
            // Every other constructor chains into this one, so action is never null after
            // construction and Execute needs no null check.
            this.action = action ?? throw new ArgumentNullException(nameof(action));
        }

        /// <summary>
        /// Instantiates a command that can only be executed.
        /// </summary>
        /// <param name="action">The action that should be executed when the command is invoked.</param>
        public Command(Action action)
            : this(o => action())
        {
            // The wrapping lambda handed to the chained constructor is never null, so a null
            // action passes that check and must be caught here instead.
            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }
        }

        /// <summary>
        /// Instantiates a command that can be toggled enabled/disabled.
        /// </summary>
        /// <param name="action">The action that should be executed when the command is invoked.</param>
        /// <param name="canExecute">A function that is invoked to decide whether or not the command can be executed.</param>
        public Command(Action<object> action, Func<object, bool> canExecute)
            : this(action)
        {
            // Only the two-argument constructors set canExecute; the others leave it null, which
            // CanExecute treats as always enabled.
            this.canExecute = canExecute ?? throw new ArgumentNullException(nameof(canExecute));
        }

        /// <summary>
        /// Instantiates a command that can be toggled enabled/disabled.
        /// </summary>
        /// <param name="action">The action that should be executed when the command is invoked.</param>
        /// <param name="canExecute">A function that is invoked to decide whether or not the command can be executed.</param>
        public Command(Action action, Func<bool> canExecute)
            : this(o => action(), o => canExecute())
        {
            // Both wrapping lambdas are non-null, so the chained constructor's checks cannot see
            // null arguments; they are checked here.
            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }
            if (canExecute == null)
            {
                throw new ArgumentNullException(nameof(canExecute));
            }
        }

        /// <summary>
        /// Indicates that the command's state has changed.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Invoked to determine if the command is able to execute.
        /// </summary>
        /// <param name="parameter">Data used by the command.</param>
        /// <returns>True if the command can be executed.</returns>
        public bool CanExecute(object parameter)
        {
            // A null predicate means the command is always enabled.
            return canExecute == null || canExecute(parameter);
        }

        /// <summary>
        /// Invokes the action.
        /// </summary>
        /// <param name="parameter">Data used by the command.</param>
        public void Execute(object parameter)
        {
            action(parameter);
        }

        /// <summary>
        /// Raises the <see cref="CanExecuteChanged"/> event.
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            // Must be called whenever the inputs to canExecute change, since ICommand consumers
            // re-query CanExecute only when this event fires.
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Represents a command bound to a specific data type.
    /// </summary>
    /// <typeparam name="T">Specifies the type of the parameter that should be passed to the command's Execute and CanExecute methods.</typeparam>
    public sealed class Command<T> : Command
    {
        /// <summary>
        /// Instantiates a Command of type T that cannot be enabled/disabled.
        /// </summary>
        /// <param name="action">The action to be executed when the command is invoked.</param>
        public Command(Action<T> action)
            : base(o =>
            {
                // A parameter of the wrong type is ignored, so Execute does nothing instead of
                // throwing InvalidCastException on the cast.
                if (IsValidParameter(o))
                {
                    action((T)o);
                }
            })
        {
            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }
        }

        /// <summary>
        /// Instantiates a Command of type T that can be enabled/disabled.
        /// </summary>
        /// <param name="action">The action to be executed when the command is invoked.</param>
        /// <param name="canExecute">A function that is invoked to decide if the command is enabled or not.</param>
        public Command(Action<T> action, Func<T, bool> canExecute)
            : base(o =>
            {
                // An ill-typed parameter makes Execute a no-op and CanExecute return false before
                // the predicate is called, so the cast inside it cannot fail.
                if (IsValidParameter(o))
                {
                    action((T)o);
                }
            },
            o => IsValidParameter(o) && canExecute((T)o))
        {
            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }
            if (canExecute == null)
            {
                throw new ArgumentNullException(nameof(canExecute));
            }
        }

        /// <summary>
        /// Verifies if the given parameter is valid.
        /// </summary>
        /// <param name="parameter">An object to verify validity.</param>
        /// <returns>True if the object is valid for typeof(T).</returns>
        private static bool IsValidParameter(object parameter)
        {
            // A non-null object must be a T. A boxed value also passes for its nullable form, e.g.
            // a boxed int is valid for T = int?.
            if (parameter != null)
            {
                return parameter is T;
            }

            // null is valid only where T can hold it: Nullable<T> or a reference type. For T = int
            // null is rejected, so (T)o never unboxes null.
            var t = typeof(T);
            if (Nullable.GetUnderlyingType(t) != null)
            {
                return true;
            }

            return !t.GetTypeInfo().IsValueType;
        }
    }
}
