using System;
using RensaTor.Automation;

namespace RensaTor.Examples.Automation
{
    class Program
    {
        static int Main(string[] args)
        {
            ExampleInit init = new ExampleInit();
            IBelmeRixAutoSmartApp app;
            BelmeRixAutoErr err = BelmeRixAutoLauncher.CreateAutomationApp(init, out app);
            Console.WriteLine("Launch: {0}", err.IsOK ? "OK" : err.Message);
            if (!err.IsOK || app == null)
            {
                return 1;
            }
            err = app.Close();
            Console.WriteLine("Close: {0}", err.IsOK ? "OK" : err.Message);
            return 0;
        }
    }

    class ExampleInit : MarshalByRefObject, IBelmeRixAutoSmartAppInit
    {
        public BelmeRixAutoSelectTargetHandler SelectTargetHandler
        {
            get { return SelectTarget; }
        }

        public BelmeRixAutoStsMsgHandler StatusMsgHandler
        {
            get { return StatusMessage; }
        }

        IBelmeRixAutoTarget SelectTarget(IBelmeRixAutoSelectTargetMgr targetMgr)
        {
            return null;
        }

        BelmeRixAutoStsMsgResponse StatusMessage(BelmeRixAutoStsMsgInfo info)
        {
            Console.WriteLine("Status message {0} {1}: {2}", info.MessageModule, info.MessageID, info.Description);
            return BelmeRixAutoStsMsgResponse.OK;
        }
    }
}
