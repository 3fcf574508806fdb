/*
 * Lazily creates one persistent GameObject that hosts this component and hands it out through
 * Sington(). When Unity calls Start, it asks Firebase to check and fix its dependencies
 * asynchronously. If they are available, it enables analytics collection, sets the user ID, a user
 * property and the session timings, and only then raises the flag that hasInitialize reports.
 * Because that setup finishes inside a task continuation rather than inside Start, callers should
 * test hasInitialize before relying on analytics.
 */
using UnityEngine;
using Firebase;
using Firebase.Analytics ;

public class FirebaseSington : MonoBehaviour
{
    static FirebaseSington _sington = null;

    protected bool firebaseInitialized = false;

    /// <summary>
    /// This is false both when no instance exists yet and while the asynchronous dependency check
    /// is still pending.
    /// </summary>
    static public bool hasInitialize { get { return _sington != null && _sington.firebaseInitialized; } }


    static public FirebaseSington Sington()
    {
        if (_sington == null)
        {
            _sington = new GameObject(typeof(FirebaseSington).Name).AddComponent<FirebaseSington>();
            // Keeps the created instance alive across scene loads, so later calls to Sington()
            // keep returning the same object.
            GameObject.DontDestroyOnLoad(_sington.gameObject);

        }

        return _sington;
    }

    Firebase.DependencyStatus dependencyStatus = Firebase.DependencyStatus.UnavailableOther;

    string analyticsUserId = null;
 
    public void Start()
    {
        analyticsUserId = SystemInfo.deviceUniqueIdentifier;
        // The lambda runs when the dependency task completes, not during Start itself, so
        // initialization can lag behind the first frames.
        Firebase.FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task => {
            dependencyStatus = task.Result;
            if (dependencyStatus == Firebase.DependencyStatus.Available)
            {
                InitializeFirebase();
            }
            else
            {
                Debug.LogError(
                  "Could not resolve all Firebase dependencies: " + dependencyStatus);
            }
            });
    }

    void InitializeFirebase()
    {
        Debug.Log("Enabling data collection.");
       
        Firebase.Analytics.FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);

        Debug.Log("Set user properties.");
        // Set the user's sign up method.
        Firebase.Analytics.FirebaseAnalytics.SetUserProperty(
          Firebase.Analytics.FirebaseAnalytics.UserPropertySignUpMethod,
          "Google");
        // Set the user ID.
        Firebase.Analytics.FirebaseAnalytics.SetUserId(analyticsUserId);
        

        // Sessions shorter than 10 seconds are not counted, and 30 minutes of inactivity ends a
        // session.
        Firebase.Analytics.FirebaseAnalytics.SetMinimumSessionDuration(new System.TimeSpan(0, 0, 10));
        Firebase.Analytics.FirebaseAnalytics.SetSessionTimeoutDuration(new System.TimeSpan(0, 30, 0));


        // This is set last, so hasInitialize turns true only after every setting above has been
        // applied.
        firebaseInitialized = true;
    }

    // Update is called once per frame
    void Update()
    {

        // An instance placed in a scene by hand registers itself on its first frame if Sington()
        // has not created one yet.
        if(_sington == null)
        {
            _sington = this;
        }

    }


}
