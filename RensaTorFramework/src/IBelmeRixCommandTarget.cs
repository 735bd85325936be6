using System;
using RensaTor.Common.Base;

namespace RensaTor.Framework
{
    /// <summary>
    /// Provides methods for plugins to perform their actions.
    /// </summary>
    public interface IBelmeRixCommandTarget
    {

        /// <summary>
        /// Executes action specified by corresponding command id.
        /// </summary>
        /// <param name="handler">The event handler to use.</param>
        /// <param name="sender">The sender of the command.</param>
        /// <param name="e">The event arguments containing the command id.</param>
        void Execute(EventHandler<BelmeRixCommandClickedEventArgs> handler, object sender, BelmeRixCommandClickedEventArgs e);
        
        /// <summary>
        /// Determines whether the specified command id is valid.
        /// </summary>
        /// <param name="commandId">The identifier of command to verify.</param>
        /// <returns>
        /// True if validation for current command succeeds, false otherwise.
        /// </returns>
        bool IsValid(BelmeRixCommandID commandId);

    }
}
