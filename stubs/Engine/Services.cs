// Stand-ins for the outside code the scripts call: the sign-in and leaderboard service
// (Social, PlayGamesPlatform: signs in, prints each report and screen, answers true), the
// on-screen joystick input (CnControls), the image effects and utility scripts of the engine's
// standard assets, the storage permission plug-in (grants unless a test's own call denies),
// and the phone's Java bridge (records calls; startActivity prints the intent).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine.Analytics
{
    /// <summary>Stand-in so the scripts' using directive resolves; the scripts call nothing here.</summary>
    public static class Analytics { }
}

namespace UnityEngine.Networking
{
    /// <summary>Stand-in so the scripts' using directive resolves; the scripts call nothing here.</summary>
    public static class NetworkingPlaceholder { }
}

namespace UnityEngine
{
    public static class Social
    {
        sealed class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }
            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                EngineHost.Print("Signed in (sign-in stand-in)");
                callback?.Invoke(true);
            }
        }

        public static ILocalUser localUser { get; } = new LocalUser();
        public static void ShowLeaderboardUI() => EngineHost.Print("Leaderboards screen");
        public static void ShowAchievementsUI() => EngineHost.Print("Achievements screen");
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            EngineHost.Print("ReportScore " + board + " " + score);
            callback?.Invoke(true);
        }
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            EngineHost.Print("ReportProgress " + achievementID + " " + progress);
            callback?.Invoke(true);
        }
    }

    public class AndroidJavaObject
    {
        readonly string className;
        internal readonly List<KeyValuePair<string, object[]>> Calls = new List<KeyValuePair<string, object[]>>();

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public void Call(string methodName, params object[] args)
        {
            Calls.Add(new KeyValuePair<string, object[]>(methodName, args));
            if (methodName == "startActivity" && args.Length > 0 && args[0] is AndroidJavaObject intent)
                EngineHost.Print("startActivity " + intent.Describe());
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            return this is T self ? self : default(T);
        }

        /// <summary>Intent constants follow the phone's naming: ACTION_SEND is android.intent.action.SEND.</summary>
        public T GetStatic<T>(string fieldName)
        {
            int cut = fieldName.IndexOf('_');
            object value = typeof(T) == typeof(string)
                ? (cut < 0 ? fieldName : "android.intent." + fieldName.Substring(0, cut).ToLowerInvariant() + "." + fieldName.Substring(cut + 1))
                : new AndroidJavaObject(className + "." + fieldName);
            return (T)value;
        }

        string Describe()
        {
            string Last(string method) => Calls.LastOrDefault(c => c.Key == method).Value?.FirstOrDefault()?.ToString();
            var extras = Calls.Where(c => c.Key == "putExtra").Select(c => c.Value[0] + "=" + c.Value[1]);
            return "action=" + Last("setAction") + " type=" + Last("setType") + " extras: " + string.Join(" | ", extras);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
        public static PlayGamesPlatform Activate() => Instance;
        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
        {
            EngineHost.Print("IncrementAchievement " + achievementID + " " + steps);
            callback?.Invoke(true);
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    /// <summary>Stand-in so the scripts' using directive resolves; the scripts call nothing here.</summary>
    public static class BasicApiPlaceholder { }
}

namespace CnControls
{
    /// <summary>The on-screen joystick: axes the host sets.</summary>
    public static class CnInputManager
    {
        public static float GetAxis(string axisName) => Input.GetAxis(axisName);
    }
}

namespace UnityStandardAssets.ImageEffects
{
    public class BloomOptimized : MonoBehaviour { }
}

namespace UnityStandardAssets.Utility
{
    public class AutoMoveAndRotate : MonoBehaviour
    {
        public Vector3 moveUnitsPerSecond;
        public Vector3 rotateDegreesPerSecond;

        void Update()
        {
            transform.Translate(moveUnitsPerSecond * Time.deltaTime, Space.Self);
            transform.Rotate(rotateDegreesPerSecond * Time.deltaTime, Space.Self);
        }
    }
}

namespace Spine.Unity
{
    /// <summary>Stand-in so the scripts' using directive resolves; the scripts call nothing here.</summary>
    public static class SpinePlaceholder { }
}

public enum AndroidPermission { READ_EXTERNAL_STORAGE }

public static class UniAndroidPermission
{
    /// <summary>Only a test's own call sets this; the player's phone grants.</summary>
    public static bool Denied { get; set; }
    public static bool IsPermitted(AndroidPermission permission) => !Denied;
    public static void RequestPremission(AndroidPermission permission, Action onAllow, Action onDeny)
    {
        if (Denied) onDeny?.Invoke();
        else onAllow?.Invoke();
    }
}
