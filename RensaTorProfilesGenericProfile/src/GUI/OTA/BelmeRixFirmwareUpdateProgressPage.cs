/*
 * Drives the firmware-update step of the OTA wizard. When the Next trigger arrives, a background
 * thread programs the images chosen by the update type one after another through CyneRen.Bootload,
 * stopping at the first error. The profile's BootloaderStatusChanged events update the status text
 * and the progress bar, and a Cancel trigger during a run asks the bootloader to abort. Every UI
 * change coming from the worker or from those events is queued through
 * MelreLinUtils.SafeUpdateUIAsync. When the loop ends, the worker field is cleared and
 * FirmwareUpdateCompleted reports each attempted image's title with its CyErr.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using RensaTor.Bootloader;
using RensaTor.Common;
using RensaTor.Common.Base;

namespace RensaTor.Profiles.GenericProfile.GUI.OTA
{
    /// <summary>
    /// Runs the firmware update: programs each image of the update type in turn on a worker
    /// thread, shows the bootloader's status and progress, and reports the result of each image.
    /// Stop (the Cancel button) aborts the running image.
    /// </summary>
    internal class BelmeRixFirmwareUpdateProgressPage : UserControl, IBelmeRixWizardPage
    {
        /// <summary>
        /// The result of each image that ran, by its title.
        /// </summary>
        public class ResultEventArgs : EventArgs
        {
            /// <summary>
            /// Results holds only the images that were attempted, in order; an image skipped after
            /// a failure has no entry.
            /// </summary>
            public ResultEventArgs(IEnumerable<KeyValuePair<string, CyErr>> results)
            {
                Results = results;
            }

            public IEnumerable<KeyValuePair<string, CyErr>> Results { get; private set; }
        }

        /// <summary>
        /// Supplies the update type, firmware paths, peer address and security key used for each
        /// image.
        /// </summary>
        private readonly BelmeRixOtaUpdateInfo m_info;
        private readonly CyneRen m_profile;
        private readonly Label m_imageLabel;
        private readonly Label m_statusLabel;
        private readonly ProgressBar m_progressBar;
        /// <summary>
        /// Set while an update runs and cleared by RunUpdate's final UI action; UpdatePage uses it
        /// to refuse a second start and to decide whether Stop has anything to abort.
        /// </summary>
        private Thread m_worker;

        /// <summary>
        /// Raised once per run, after the last attempted image, from the same queued UI action that
        /// clears m_worker.
        /// </summary>
        public event EventHandler<ResultEventArgs> FirmwareUpdateCompleted;

        public BelmeRixFirmwareUpdateProgressPage(BelmeRixOtaUpdateInfo info, CyneRen profile)
        {
            m_info = info;
            m_profile = profile;

            m_imageLabel = new Label();
            m_imageLabel.Dock = DockStyle.Top;
            m_imageLabel.AutoSize = false;
            m_imageLabel.Height = 24;
            m_progressBar = new ProgressBar();
            m_progressBar.Dock = DockStyle.Top;
            m_progressBar.Minimum = 0;
            m_progressBar.Maximum = 100;
            m_statusLabel = new Label();
            m_statusLabel.Dock = DockStyle.Top;
            m_statusLabel.AutoSize = false;
            m_statusLabel.Height = 40;
            m_statusLabel.Text = CyneRenResource.OtaWizardWaitStatus;
            // Top-docked controls added later are docked first, so adding them in reverse order
            // puts the image title on top, the progress bar below it and the status text last.
            Controls.Add(m_statusLabel);
            Controls.Add(m_progressBar);
            Controls.Add(m_imageLabel);

            // Subscribed for the page's whole life, not just during a run; Dispose detaches it.
            m_profile.BootloaderStatusChanged += m_profile_BootloaderStatusChanged;
        }

        #region IBelmeRixWizardPage

        public Control View
        {
            get { return this; }
        }

        public string Header
        {
            get { return CyneRenResource.WizardFwUpdateProgressPageHeader; }
        }

        public string Description
        {
            get { return CyneRenResource.WizardFwUpdateProgressPageDesc; }
        }

        /// <summary>
        /// Next (Update) on the image page starts the update; Stop aborts it.
        /// </summary>
        public void UpdatePage(Triggers trigger)
        {
            // The m_worker check makes a repeated Next during a running update do nothing. The bar
            // is reset before the thread starts, and IsBackground lets the process end without
            // waiting for the thread.
            if (trigger == Triggers.NEXT_BUTTON_CLICKED && m_worker == null)
            {
                m_progressBar.Value = 0;
                m_worker = new Thread(RunUpdate);
                m_worker.IsBackground = true;
                m_worker.Start();
            }
            else if (trigger == Triggers.CANCEL_BUTTON_CLICKED && m_worker != null && m_worker.IsAlive)
            {
                // The status text changes at once; a later ACTION_ABORTING or ACTION_ABORTED
                // status from the bootloader can overwrite it.
                m_statusLabel.Text = CyneRenResource.OtaWizardStatusAborting;
                // Stop is raised as the PerformBootload command, as the view's Abort button does.
                RensaTor.Framework.JalriDex.MainFramework.RaiseCommand(CyneRenCommands.PerformBootload, this,
                    new RensaTor.Framework.BelmeRixCommandClickedEventArgs(CyneRenCommands.PerformBootload, new BelmeRixPeerDeviceBootloader.BelmeRixPeerDeviceBootloaderInfo(m_info.PeerBdAddr)));
            }
        }

        /// <summary>
        /// The page can always be left, including while the worker is still running.
        /// </summary>
        public bool LeavePage(Triggers trigger)
        {
            return true;
        }

        #endregion

        /// <summary>
        /// The images of the update type, in the order they are programmed, with their titles.
        /// </summary>
        private List<KeyValuePair<string, string>> GetImages()
        {
            // Update types not listed below leave the list empty, so RunUpdate programs nothing
            // and reports an empty result list.
            List<KeyValuePair<string, string>> images = new List<KeyValuePair<string, string>>();
            switch (m_info.UpdateType)
            {
                case BelmeRixOtaUpdateType.APP_STACK_COMBINED_UPDATE:
                    images.Add(new KeyValuePair<string, string>(CyneRenResource.OtaUpdtResultTitleAppStackCombined, m_info.FirmwareFile1Path));
                    break;
                case BelmeRixOtaUpdateType.APP_ONLY_UPDATE:
                    images.Add(new KeyValuePair<string, string>(CyneRenResource.OtaUpdtResultTitleApp, m_info.FirmwareFile1Path));
                    break;
                // The two-image update programs the stack from FirmwareFile1Path first, then the
                // application from FirmwareFile2Path.
                case BelmeRixOtaUpdateType.APP_STACK_UPDATE:
                    images.Add(new KeyValuePair<string, string>(CyneRenResource.OtaUpdtResultTitleStack, m_info.FirmwareFile1Path));
                    images.Add(new KeyValuePair<string, string>(CyneRenResource.OtaUpdtResultTitleApp, m_info.FirmwareFile2Path));
                    break;
            }
            return images;
        }

        private void RunUpdate()
        {
            List<KeyValuePair<string, CyErr>> results = new List<KeyValuePair<string, CyErr>>();
            foreach (KeyValuePair<string, string> image in GetImages())
            {
                // Copied into a loop-local so the queued lambda shows this image's title even if
                // it runs after the loop has moved on.
                string title = image.Key;
                MelreLinUtils.SafeUpdateUIAsync(new RensaTor.Common.Compatibility.Net20.Action(() =>
                {
                    m_imageLabel.Text = title;
                    m_progressBar.Value = 0;
                }));
                // Bootload runs on this worker thread and returns the image's CyErr, which is
                // stored under its title.
                CyErr err = m_profile.Bootload(new BelmeRixPeerDeviceBootloader.BelmeRixPeerDeviceBootloaderInfo(m_info.PeerBdAddr), image.Value, m_info.SecurityKey);
                results.Add(new KeyValuePair<string, CyErr>(title, err));
                // For a two-image update whose stack image fails, results holds only the stack
                // entry and the application is never sent.
                if (err.IsNotOK)
                {
                    // The next image is not run after a failed or aborted one.
                    break;
                }
            }

            // Clearing m_worker on the UI side, before the event is raised, lets a later Next
            // start a new run and turns Stop into a no-op afterwards.
            MelreLinUtils.SafeUpdateUIAsync(new RensaTor.Common.Compatibility.Net20.Action(() =>
            {
                m_worker = null;
                CyBasic.RaiseEvent(FirmwareUpdateCompleted, this, new ResultEventArgs(results));
            }));
        }

        private void m_profile_BootloaderStatusChanged(object sender, CyBootloaderStatusChangedEventArgs e)
        {
            MelreLinUtils.SafeUpdateUIAsync(new RensaTor.Common.Compatibility.Net20.Action(() =>
            {
                // The queued action can run after the page has been disposed, when its controls
                // must not be touched.
                if (IsDisposed)
                {
                    return;
                }
                string status = GetStatusText(e.NewStatus);
                // Statuses without a text leave the previous status visible.
                if (!string.IsNullOrEmpty(status))
                {
                    m_statusLabel.Text = status;
                }
                if (e.NewStatus == CyBootloaderStatus.ACTION_IN_PROGRESS)
                {
                    // ProgressBar rejects values outside Minimum..Maximum, so the percentage is
                    // clamped to 0..100: 130 becomes 100 and -5 becomes 0.
                    m_progressBar.Value = Math.Max(0, Math.Min(100, e.ProgressPercentage));
                }
                else if (e.NewStatus == CyBootloaderStatus.ACTION_COMPLETED)
                {
                    // Completion fills the bar even if the last progress report was below 100.
                    m_progressBar.Value = 100;
                }
            }));
        }

        /// <summary>
        /// Maps each bootloader status to its display text; any status not listed returns null,
        /// which the caller treats as no change to the label.
        /// </summary>
        private static string GetStatusText(CyBootloaderStatus status)
        {
            switch (status)
            {
                case CyBootloaderStatus.ESTABLISHING_CONNECTION: return CyneRenResource.WizardUpdtStatusEstablishConnection;
                case CyBootloaderStatus.CONNECTION_ESTABLISHED: return CyneRenResource.OtaWizardStatusConnectionEstablished;
                case CyBootloaderStatus.CONNECTION_ESTABLISH_FAILED: return CyneRenResource.OtaWizardStatusConnectionEstablishFailed;
                case CyBootloaderStatus.EXCHANGE_GATT_MTU_SIZE: return CyneRenResource.WizardUpdtStatusExchangeGattMtuSize;
                case CyBootloaderStatus.EXCHANGE_GATT_MTU_SIZE_COMPLETED: return CyneRenResource.OtaWizardStatusExchangeGattMtuCompleted;
                case CyBootloaderStatus.EXCHANGE_GATT_MTU_SIZE_FAILED: return CyneRenResource.OtaWizardStatusExchangeGattMtuFailed;
                case CyBootloaderStatus.AUTHENTICATION_INITIATED: return CyneRenResource.WizardUpdtStatusAuthenticationInitiated;
                case CyBootloaderStatus.AUTHENTICATION_FAILED: return CyneRenResource.OtaWizardStatusAuthenticationFailed;
                case CyBootloaderStatus.AUTHENTICATION_COMPLETED: return CyneRenResource.OtaWizardStatusAuthenticationCompleted;
                case CyBootloaderStatus.CHECKING_FOR_BOOTLOADER_SERVICE: return CyneRenResource.WizardUpdtStatusCheckForBootloaderService;
                case CyBootloaderStatus.BOOTLOADER_SERVICE_NOT_FOUND: return CyneRenResource.OtaWizardStatusBootloaderServiceNotFound;
                case CyBootloaderStatus.CHECKING_FOR_GATT_MTU_SIZE_REQUIREMENTS: return CyneRenResource.WizardUpdtStatusCheckGattMtuSizeRequirements;
                case CyBootloaderStatus.INSUFFICIENT_GATT_MTU_SIZE: return CyneRenResource.OtaWizardStatusInsufficientMtuSize;
                case CyBootloaderStatus.MEETS_GATT_MTU_SIZE_REQUIREMENTS: return CyneRenResource.OtaWizardStatusMeetsGattMtuSizeRequirements;
                case CyBootloaderStatus.DISCOVERING_BOOTLOADER_SERIVCE_ATTRIBUTES: return CyneRenResource.WizardUpdtStatusDiscoverBootloaderServiceAttributes;
                case CyBootloaderStatus.DISCOVER_BOOTLOADER_SERVICE_FAILED: return CyneRenResource.OtaWizardStatusDiscoverBootloaderServiceFailed;
                case CyBootloaderStatus.BOOTLOADER_SERVICE_DISCOVERED: return CyneRenResource.OtaWizardStatusBootloaderServiceDiscovered;
                case CyBootloaderStatus.ENABLE_BOOTLOADER_SERVICE_NOTIFICATION: return CyneRenResource.WizardUpdtStatusEnableBootloaderServiceNotification;
                case CyBootloaderStatus.ENABLE_BOOTLOADER_SERVICE_NOTIFICATION_FAILED: return CyneRenResource.OtaWizardStatusEnableNotificationFailed;
                case CyBootloaderStatus.BOOTLOADER_SERVICE_NOTIFICATION_ENABLED: return CyneRenResource.OtaWizardStatusBootloaderServiceNotificationEnabled;
                case CyBootloaderStatus.PEER_DEVICE_CONNECTION_LOST: return CyneRenResource.OtaWizardStatusConnectionLost;
                case CyBootloaderStatus.ACTION_IN_PROGRESS: return CyneRenResource.WizardUpdtStatusActionInprogress;
                case CyBootloaderStatus.ACTION_COMPLETED: return CyneRenResource.OtaWizardStatusUpdateCompleted;
                case CyBootloaderStatus.ACTION_FAILED: return CyneRenResource.OtaWizardStatusActionFailed;
                case CyBootloaderStatus.ACTION_ABORTING: return CyneRenResource.OtaWizardStatusAborting;
                case CyBootloaderStatus.ACTION_ABORTED: return CyneRenResource.OtaWizardStatusAborted;
            }
            return null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Detaching stops the profile from queuing status updates for this page once it is
                // disposed.
                m_profile.BootloaderStatusChanged -= m_profile_BootloaderStatusChanged;
            }
            base.Dispose(disposing);
        }
    }
}
