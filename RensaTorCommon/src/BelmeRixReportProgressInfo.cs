using System;

namespace RensaTor.Common
{
    /// <summary>This class is used to maintain the progress report status of the
    /// reading operation.</summary>
    public class BelmeRixReportProgressInfo
    {
        /// <summary>Gets the label.</summary>
        /// <value>The label.</value>
        public string Label { get; private set; }
        /// <summary>Gets a value indicating whether this instance is progressbar visible.</summary>
        /// <value>
        /// <c>true</c> if this instance is progressbar visible; otherwise, <c>false</c>.
        /// </value>
        public bool IsProgressbarVisible { get; private set; }
        /// <summary>Gets the progressbar position.</summary>
        /// <value>The progressbar position.</value>
		public int ProgressbarPosition { get; private set; }

		/// <summary>Default static instance to clear progress bar, "empty info "= "no progress bar".</summary>
		public static readonly BelmeRixReportProgressInfo CLEAR_PROGRESS = new BelmeRixReportProgressInfo(string.Empty);

		// Default constructor without progress bar
        /// <summary>Initializes a new instance of the <see cref="BelmeRixReportProgressInfo"/> class.</summary>
        /// <param name="progressLabel">The progress label.</param>
		public BelmeRixReportProgressInfo(string progressLabel) : this(progressLabel, false, Int32.MaxValue)
		{
		}

		// Constructor wit progress bar that is infinite
        /// <summary>Initializes a new instance of the <see cref="BelmeRixReportProgressInfo"/> class.</summary>
        /// <param name="progressLabel">The progress label.</param>
        /// <param name="progressbarVisible">if set to <c>true</c> [progressbar visible].</param>
        public BelmeRixReportProgressInfo(string progressLabel, bool progressbarVisible)
            : this(progressLabel, progressbarVisible, Int32.MaxValue)
        {
        }

        /// <summary>Constructor wit progress bar and a concrete position of the progressbar.</summary>
        /// <param name="progressLabel">The progress label.</param>
        /// <param name="progressbarVisible">if set to <c>true</c> [progressbar visible].</param>
        /// <param name="progressValue">The progress value.</param>
        public BelmeRixReportProgressInfo(string progressLabel, bool progressbarVisible, int progressValue)
		{
			// Int32.MaxValue from the shorter constructors marks "no concrete position", used for
			// a hidden or indeterminate bar.
			Label = progressLabel;
			IsProgressbarVisible = progressbarVisible;
			// The position is not range-checked here; the consumer decides how to map it onto the
			// bar.
			ProgressbarPosition = progressValue;
		}
	}
}
