/*
 * Persists volume and login preferences in PlayerPrefs, reading and writing the login controller's
 * user info. Save writes the audio volume only while a track is loaded, then writes the login
 * fields. LoadUserInfo reads the flags back and fills in email, password and auto-login only when
 * remember-me is set. Booleans are stored as their ToString text and parsed back, and anything
 * that fails to parse reads as false.
 */
using System;
using UnityEngine;

public class UserSettings {
    const string TrackIdKey = "TrackId";
    const string VolumeKey = "Volume";
    const string AutoLoginKey = "AutoLogin";
    const string RememberMeKey = "RememberMe";
    const string UsernameKey = "Username";
    const string PasswordKey = "Password";
    const string HasLoggedInKey = "HasLoggedIn";

    protected static TrackPlayer TrackPlayer {
        get { return TrackPlayer.Instance; }
    }

    protected static TrackModel Track {
        get { return TrackPlayer.Track; }
    }

    protected static IAudioPlayer AudioPlayer {
        get { return Dependencies.GetAudioPlayer(); }
    }

    public static float GetVolume () {
        // Returns 0.5 when no volume has ever been saved.
        return PlayerPrefs.GetFloat(VolumeKey, 0.5f);
    }

    static UserInfo UserInfo {
        get { return LoginController.Instance.UserInfo; }
    }

    public static void Save () {
        if (Track != null) {
            PlayerPrefs.SetFloat(VolumeKey, AudioPlayer.Volume);
        }
        SaveLoginInfo();
    }

    static void SaveLoginInfo () {
        // An invalid email leaves the stored username as it was. A valid one is overwritten with
        // an empty string when remember-me is off.
        if (UserInfo.IsEmailValid()) {
            PlayerPrefs.SetString(UsernameKey, UserInfo.RememberMe ? UserInfo.Email : string.Empty);
        }
        // The same rule applies to the password: invalid leaves it untouched, and remember-me off
        // blanks it.
        if (UserInfo.IsPasswordValid()) {
            PlayerPrefs.SetString(PasswordKey, UserInfo.RememberMe ? UserInfo.Password : string.Empty);
        }
        // Auto-login is stored as false unless remember-me is on.
        PlayerPrefs.SetString(AutoLoginKey, UserInfo.RememberMe ? UserInfo.AutoLogin.ToString() : false.ToString());
        PlayerPrefs.SetString(RememberMeKey, UserInfo.RememberMe.ToString());
        PlayerPrefs.SetString(HasLoggedInKey, UserInfo.HasLoggedIn.ToString());
    }

    public static void LoadUserInfo () {
        UserInfo.HasLoggedIn = getBooleanSetting(HasLoggedInKey);
        UserInfo.RememberMe = getBooleanSetting(RememberMeKey);

        if (UserInfo.RememberMe) {
            UserInfo.Email = getStringSetting(UsernameKey);
            UserInfo.Password = getStringSetting(PasswordKey);
            UserInfo.AutoLogin = getBooleanSetting(AutoLoginKey);
        }
    }

    static string getStringSetting (string key) {
        // A missing key returns the null default.
        return PlayerPrefs.GetString(key, null);
    }

    static bool getBooleanSetting (string key) {
        var booleanString = PlayerPrefs.GetString(key, false.ToString());
        bool setting;
        // If TryParse fails, setting stays false, so a missing or unreadable entry reads as false.
        Boolean.TryParse(booleanString, out setting);

        return setting;
    }

}
