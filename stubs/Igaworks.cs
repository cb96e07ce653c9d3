// Stand-in for the IGAWorks analytics plug-in (IgaworksUnityAOS): no analytics service; each call
// prints what it does.
using System;

namespace IgaworksUnityAOS
{
    public static class IgaworksUnityPluginAOS
    {
        public static void InitPlugin() => Console.WriteLine("IGAWorks: init");

        public static class Common
        {
            public static void startApplication() => Console.WriteLine("IGAWorks: start application");
            public static void setUserId(string userId) => Console.WriteLine("IGAWorks: user " + userId);
        }

        public static class LiveOps
        {
            public static void requestPopupResource() => Console.WriteLine("IGAWorks: popup resources requested");
        }
    }
}
