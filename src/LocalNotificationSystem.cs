using UnityEngine;
using UnityEngine.SceneManagement;

public class LocalNotificationSystem : MonoBehaviour{
    public static LocalNotificationSystem _instance;
	/// <summary>
	/// In seconds. Resuming after more than 600 s in the background reloads SceneGame.
	/// </summary>
	public static int m_thresholdBackgroundReboot = 600;
	private int _timeStamp;
	
	//  The Awake function is called when the script or the GameObject of the script is instanciated before any Start function is called.
	void Awake(){
		// Only the first instance registers; its timestamp is the one pause handling reads.
		if (_instance == null) {
			_instance = this;

			_timeStamp = Obdevel.Utils.Timestamp ();

			//	Particular behavior
            NotificationSystem.Subscribe(this);
		}
	}
	
    /// <summary>
    /// Registers the push.
    /// </summary>
    public static void RegisterPush(){
	}
	
    /// <summary>
    /// Raises the application pause event.
    /// </summary>
    /// <param name="pauseStatus">If set to <c>true</c> pause status.</param>
	void OnApplicationPause(bool pauseStatus){
		if (_instance != null) {
			if (!pauseStatus) {


                int now = Obdevel.Utils.Timestamp();
				int diff=now-_instance._timeStamp;
				bool reload=diff>m_thresholdBackgroundReboot;
				if(reload){
					PoolManager.ClearAll();
					SceneManager.LoadScene("SceneGame");

				}
				// The stamp is reset on both pause and resume, so diff measures only time spent
				// paused.
				_instance._timeStamp = now;

				ClearLocalNotification ();
                
			}else {
				_instance._timeStamp = Obdevel.Utils.Timestamp ();
				AddLocalNotification ();
			}
		}
	}
	/// <summary>
	/// Clears the local notification.
	/// </summary>
	void ClearLocalNotification(){
		// Always id 1, so clearing before scheduling keeps at most one gift reminder pending.
		LocalNotification.CancelNotification (1);
	}

	/// <summary>
	/// Adds the local notification.
	/// </summary>
	void AddLocalNotification(){
		ClearLocalNotification ();
        
		// Scheduled only while the gift is still counting down; a ready gift gets no reminder.
		if (GiftSystem.RemainingTime > 0) {
            LocalNotification.SendNotification(1, System.TimeSpan.FromSeconds(GiftSystem.RemainingTime), string.Empty, LanguageManager.GetStringForKey("notification.gift"));
		}
	}
	public void Update(){
		if(Input.GetKeyUp(KeyCode.Escape)){
			// On Android, Back sends the app to the background instead of quitting.
			if(Application.platform==RuntimePlatform.Android){
				AndroidJavaObject activity=new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
				activity.Call<bool>("moveTaskToBack",new object[]{true});
			}else{
				Application.Quit();
			}
		}

	}
}
