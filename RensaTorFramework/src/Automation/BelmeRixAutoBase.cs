using System;
using System.Threading;
using System.Windows.Forms;
using RensaTor.Automation;
using RensaTor.Common.Base;

namespace RensaTor.Framework.Automation
{
    /// <summary>
    /// Base of the automation proxies. A proxy is handed to the test script across AppDomains, so
    /// it is a MarshalByRefObject that lives as long as the app; it holds its host object weakly
    /// and turns every failure of a call into a <see cref="BelmeRixAutoErr"/> instead of throwing
    /// into the script.
    /// </summary>
    public abstract class BelmeRixAutoBase : MarshalByRefObject
    {
        protected BelmeRixAutoBase()
        {
        }

        /// <summary>
        /// The proxies stay alive for the whole session, whatever the remoting lease says.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        /// <summary>
        /// Gives the object behind a weak reference, or throws with the given message when it has
        /// been collected.
        /// </summary>
        protected T Strong<T>(WeakReference reference, string msg) where T : class
        {
            T target = (reference != null) ? reference.Target as T : null;
            if (target == null)
            {
                throw new ObjectDisposedException(typeof(T).Name, msg);
            }
            return target;
        }

        /// <summary>
        /// Runs the call on the calling thread; an exception becomes the returned error.
        /// </summary>
        protected BelmeRixAutoErr SafeCall(Func<BelmeRixAutoErr> call)
        {
            try
            {
                return call();
            }
            catch (Exception e)
            {
                return new BelmeRixAutoErr(e);
            }
        }

        /// <summary>
        /// Runs a call that returns a value on the calling thread; an exception gives the default
        /// value of T.
        /// </summary>
        protected T SafeCallCustom<T>(Func<T> call)
        {
            try
            {
                return call();
            }
            catch (Exception)
            {
                return default(T);
            }
        }

        /// <summary>
        /// Runs a device call (one that waits for the dongle) off the GUI thread, which must stay
        /// free for the UI updates the call's responses post to it; an exception becomes the
        /// returned error. The script calls in on its own thread, where the call runs; a call made
        /// on the GUI thread (from a handler the app calls there) runs on a worker thread while
        /// the GUI thread goes on handling its messages.
        /// </summary>
        protected BelmeRixAutoErr SafeCallAutomationThread(Func<BelmeRixAutoErr> call)
        {
            CyApp app = CyApp.GetCurrentApp();
            if (app == null || app.AppForm == null || app.InvokeRequired)
            {
                return SafeCall(call);
            }

            BelmeRixAutoErr result = null;
            Thread worker = new Thread(() => result = SafeCall(call));
            worker.IsBackground = true;
            worker.Start();
            while (!worker.Join(10))
            {
                Application.DoEvents();
            }
            return result;
        }
    }
}
