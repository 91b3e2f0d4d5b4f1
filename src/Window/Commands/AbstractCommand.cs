/*
 * Base for commands: it keeps owner, name, enabled and checked state in plain virtual properties
 * and gives Run an empty body, so a subclass overrides only what it needs, as OnExit does with
 * Run.
 */
using System;


namespace Wit.Window.Commands
{
    /// <summary>
    /// Base class for ICommand. Implements the ICommand interface.
    /// </summary>
    public abstract class AbstractCommand : ICommand
    {
        #region ICommand interface


        #region Generic properties

        private object owner = null;
        public virtual object Owner
        {
            get{ return owner; }
            set{ owner = value; }
        }

        #endregion


        #region Name property

        private string _name = String.Empty;
        public virtual string Name
        {
            get{ return _name; }
            set{ _name = value; }
        }
        #endregion

        #region Status properties

        /// <summary>
        /// Commands start enabled and unchecked.
        /// </summary>
        private bool isEnabled = true;
        public virtual bool IsEnabled
        {
            get{ return isEnabled; }
            set{ isEnabled = value; }
        }

        private bool isChecked = false;
        public virtual bool IsChecked
        {
            set{ isChecked = value; }
            get{ return isChecked; }
        }
        #endregion
        #endregion

        #region Executors

        /// <summary>
        /// Does nothing unless a subclass overrides it.
        /// </summary>
        public virtual void Run()
        {
        }

        #endregion
    }
}
