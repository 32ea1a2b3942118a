/*
 * A static bridge to an Android Java plugin that shows prompts and interstitials. The plugin
 * instance is fetched lazily and cached; on other platforms every call does nothing. Each show
 * method is throttled to once per second of game time through its own timestamp. Persistent
 * PlayerPrefs counters decide on which calls a prompt actually appears. exit and start bundle
 * several prompts together.
 */
using UnityEngine;

public class Valvano
{
    public static AndroidJavaClass androidPluginClass;
    public static AndroidJavaObject androidPlugin;
    /// <summary>
    /// Creates the Java class and its singleton only on first use. The cached object is reused
    /// afterwards, and null is returned off Android.
    /// </summary>
    public static AndroidJavaObject getAndroidPlugin()
    {
        if (Application.platform == RuntimePlatform.Android){
		    if (androidPluginClass == null) {
                androidPluginClass = new AndroidJavaClass("com.facebook.Unity3D");
		    }
		    if (androidPlugin == null) {
			    androidPlugin = androidPluginClass.CallStatic<AndroidJavaObject>("instance");
		    }
            return androidPlugin;
	    }
        return null;
    }
    /// <summary>
    /// Starting at -100 makes the first call at any game time pass the one-second throttle.
    /// </summary>
    public static float lastTimeShowFacebookShareCalled = -100;
    public static float lastTimeShowRateCalled = -100;
    public static float lastTimeShowExitInterstitialCalled = -100;
    public static float lastTimeShowStartInterstitialCalled = -100;
    public static float lastTimeCheckedPackageName = -100;

   	/// <summary>
   	/// Shows the share prompt first, then the exit interstitial.
   	/// </summary>
   	public static void exit()
    {
        showFacebookShare(2, 
					"Want to ride MORE MOTORCYCLES?",
					"Invite your friends to the game to unlock a MORE MOTORCYCLES!",
					"Get FREE MOTORCYCLES",
					"No");
		showExitInterstitial();
	}

	/// <summary>
	/// Calls the start interstitial (every third call), the share prompt (after two calls) and the
	/// rating prompt (from the sixth call, every fifth), in that order.
	/// </summary>
	public static void start()
	{
        showStartInterstitial(3);
        showFacebookShare(2,
						"Want to ride MORE MOTORCYCLES?",
                        "Invite your friends to the game to unlock a MORE MOTORCYCLES!",
                        "Get FREE MOTORCYCLES",
                        "No");
        showRate(5, 5);
	}

	public static void showFacebookShare(int startAfterHowManyCalls,string title,string message,string shareMessage,string dontShareMessage)
	{
        if(Application.platform == RuntimePlatform.Android){
    		// A call within one second of the last one that passed is dropped, and the counter is
    		// not touched.
    		if (Time.time - lastTimeShowFacebookShareCalled >= 1f) {
			    lastTimeShowFacebookShareCalled = Time.time;
			    // The counter defaults to 1 and persists across sessions under its key.
			    int prevCalled = PlayerPrefs.GetInt("numTimesShowFacebookCalled", 1);
			    // With startAfterHowManyCalls = 2, the prompt appears from the third counted call
			    // onward, on every call.
			    if (prevCalled > startAfterHowManyCalls) {
				    AndroidJavaObject jo = getAndroidPlugin();
				    if (jo != null) {
							jo.Call("showFacebookShare",title,message,shareMessage,dontShareMessage);    
				    }
			    }
			    // The counter advances whether or not the prompt was shown.
			    PlayerPrefs.SetInt("numTimesShowFacebookCalled", prevCalled + 1);
		    }
        }
	}

	public static void showRate(int startAfterHowManyCalls, int showEveryXTimes)
	{
        if(Application.platform == RuntimePlatform.Android){
    		if (Time.time - lastTimeShowRateCalled >= 1f) {
			    lastTimeShowRateCalled = Time.time;
			    int prevCalled = PlayerPrefs.GetInt("numTimesShowRateCalled", 1);
			    // With 5 and 5, the counted calls 6, 11, 16 and so on show the rating prompt,
			    // since prevCalled - 1 must be a multiple of 5 above the start.
			    if (prevCalled > startAfterHowManyCalls && (prevCalled - 1) % showEveryXTimes == 0) {
				    AndroidJavaObject jo = getAndroidPlugin();
				    if (jo != null) {
					    jo.Call("showRate");
				    }
			    }
			    PlayerPrefs.SetInt("numTimesShowRateCalled", prevCalled + 1);
		    }
        }
	}

	public static void showExitInterstitial()
	{
        if(Application.platform == RuntimePlatform.Android){
    		// Unlike the others, this method keeps no counter and shows on every call that passes
    		// the throttle.
    		if (Time.time - lastTimeShowExitInterstitialCalled >= 1f) {
			    lastTimeShowExitInterstitialCalled = Time.time;
                AndroidJavaObject jo = getAndroidPlugin();
			    if (jo != null) {
				    jo.Call("showExitInterstitial");
			    }
		    }
        }
	}

	public static void showStartInterstitial(int showEveryXTimes)
	{
        if(Application.platform == RuntimePlatform.Android){
    		if (Time.time - lastTimeShowStartInterstitialCalled >= 1f) {
			    lastTimeShowStartInterstitialCalled = Time.time;
			    int prevCalled = PlayerPrefs.GetInt("numTimesShowStartCalled", 1);
			    // With showEveryXTimes = 3, counted calls 1, 4, 7 and so on show the interstitial;
			    // the first ever call does.
			    if ((prevCalled - 1) % showEveryXTimes == 0) {
				    AndroidJavaObject jo = getAndroidPlugin();
				    if (jo != null) {
					    jo.Call("showStartInterstitial");
				    }
			    }
			    PlayerPrefs.SetInt("numTimesShowStartCalled", prevCalled + 1);
		    }
        }
	}

	/// <summary>
	/// Asks the plugin's chk method to perform the package check, at most once per second; the
	/// check itself runs on the Java side.
	/// </summary>
	public static void quitIfInvalidPackageName()
	{
        if(Application.platform == RuntimePlatform.Android){
    		if (Time.time - lastTimeCheckedPackageName >= 1f) {
			    lastTimeCheckedPackageName = Time.time;
			    AndroidJavaObject jo = getAndroidPlugin();
			    if (jo != null) {
				    jo.Call("chk");
			    }
            }
        }
	}
}
