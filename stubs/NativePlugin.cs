// Stand-in for the Java class jp.brarovik.plugin.NativePlugin: the app's Android plug-in (analytics page views, store review, ads, child processes); prints what the device would do.
namespace jp.brarovik.plugin
{
    public static class NativePlugin
    {
        public static void trackPageView(string path)
        {
            System.Console.WriteLine("page view " + path);
        }

        public static void goReview()
        {
            System.Console.WriteLine("store review page opened");
        }

        public static void enableAds(bool enable)
        {
            System.Console.WriteLine(enable ? "ads shown" : "ads hidden");
        }

        public static void processKillCommit()
        {
            System.Console.WriteLine("child processes ended");
        }
    }
}
