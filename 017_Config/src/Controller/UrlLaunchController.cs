/*
 * Opens fixed support, learning, forum and feedback web pages. Each public Launch method passes
 * one constant to LaunchUrl. LaunchUrl counts the launch in Module.FeedbackUrlCount and then hands
 * the address to ExternalLauncher.Run. The class is abstract and has only static members, so it is
 * called without creating an instance.
 */
using Config.Controller;
using SBO.Businesslogic;

namespace Config.Controller
{
  public abstract class UrlLaunchController
  {
    /// <summary>
    /// Each constant below is used by exactly one Launch method.
    /// </summary>
    private const string UrlBuyUsers = "http://service.vendor.example/support/lite-upgrade/";
    private const string UrlBuySupport = "http://service.vendor.example/support/premium-support/";
    private const string UrlELearning = "http://service.vendor.example/education/b1-usability-package/e-learning/";
    private const string UrlForum = "http://www.vendor.example/forum/";
    private const string UrlFaq = "http://service.vendor.example/education/b1_usability_package/faq/";
    private const string UrlOnlineSupport = "http://service.vendor.example/support/troubleshooting/";
    private const string UrlPrintableManual = "http://service.vendor.example/education/b1_usability_package/manual/";

    private const string UrlProductWebsite = "http://service.vendor.example/";
    private const string UrlUserVoice = "http://feedback.vendor.example";
    private const string UrlForumRequestLogin = "http://service.vendor.example/networking/request_login/";
    private const string UrlYouTubeChannel = "http://www.youtube.com/ExampleVendorChannel";

    public static void LaunchProductWebsite()
    {
      LaunchUrl(UrlProductWebsite);
    }

    public static void LaunchELearning()
    {
      LaunchUrl(UrlELearning);
    }

    public static void LaunchOnlineSupport()
    {
      LaunchUrl(UrlOnlineSupport);
    }

    public static void LaunchFaq()
    {
      LaunchUrl(UrlFaq);
    }

    public static void LaunchForum()
    {
      LaunchUrl(UrlForum);
    }

    public static void LaunchPrintableManual()
    {
      LaunchUrl(UrlPrintableManual);
    }

    private static void LaunchUrl(string url)
    {
      // The counter goes up before Run is called, so it also counts a launch during which Run
      // throws.
      Module.FeedbackUrlCount++;
      ExternalLauncher.Run(url);
    }

    public static void LaunchSuggestAFeature()
    {
      // This method uses the UrlUserVoice constant, whose name differs from the method's name.
      LaunchUrl(UrlUserVoice);
    }

    public static void LaunchBuyUsers()
    {
      LaunchUrl(UrlBuyUsers);
    }

    public static void LaunchBuySupport()
    {
      LaunchUrl(UrlBuySupport);
    }

    public static void LaunchForumRequestLogin()
    {
      LaunchUrl(UrlForumRequestLogin);
    }

    public static void LaunchYouTubeChannel()
    {
      LaunchUrl(UrlYouTubeChannel);
    }
  }
}
