/*
 * Picks which display view is built for a TelbeVo controller. Each concrete factory returns a
 * different view class, so the provider that passes a factory into a display decides the view it
 * gets. The 4.1 factory's view has a connection-parameters node. The 4.2 factory's view adds a
 * settings node that needs a TelbeVo4Dot2 controller.
 */
using RensaTor.Profiles.GenericProfile;

namespace RensaTor.Profiles.PeerDisplays.Generic
{
    internal abstract class TelbeVoAbstractFactory
    {
        #region Methods
        /// <summary>
        /// Both overrides shown build a new view on every call and pass the controller straight to
        /// its constructor.
        /// </summary>
        public abstract IBelmeRixPeerDisplayView CreateView(TelbeVo controller);
        #endregion

        #region Constructors
        protected TelbeVoAbstractFactory()
        {

        }
        #endregion
    }

    internal class TelbeVo4Dot1Factory : TelbeVoAbstractFactory
    {
        #region Methods
        public override IBelmeRixPeerDisplayView CreateView(TelbeVo controller)
        {
            return new TelbeVo4Dot1View(controller);
        }
        #endregion

        #region Constructors
        public TelbeVo4Dot1Factory()
        {

        }
        #endregion
    }

    internal class TelbeVo4Dot2Factory : TelbeVoAbstractFactory
    {
        #region Methods
        public override IBelmeRixPeerDisplayView CreateView(TelbeVo controller)
        {
            return new TelbeVo4Dot2View(controller);
        }
        #endregion

        #region Constructors
        public TelbeVo4Dot2Factory()
        {

        }
        #endregion
    }
}
