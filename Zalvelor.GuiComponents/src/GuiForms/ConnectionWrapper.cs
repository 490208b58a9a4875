using System;

namespace Zalvelor.GuiComponents.GuiForms {
    /// <summary>
    /// Wraps a source connection so a list or combo box shows its name through ToString.
    /// </summary>
    public class ConnectionWrapper {
        #region Private fields

        private readonly SourceConnection source;

        #endregion

        #region Public properties

        public SourceConnection Source {
            get {
                return source;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the ConnectionWrapper class.
        /// </summary>
        /// <param name="source">The wrapped source connection.</param>
        public ConnectionWrapper(SourceConnection source) {
            // Not checked for null; a null source makes ToString throw.
            this.source = source;
        }

        #endregion

        #region ToString

        /// <summary>
        /// Returns a <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </returns>
        /// <filterpriority>2</filterpriority>
        public override string ToString() {
            // Display text is the connection name; two sources with the same name look alike in a
            // list.
            return source.Name;
        }

        #endregion
    }
}
