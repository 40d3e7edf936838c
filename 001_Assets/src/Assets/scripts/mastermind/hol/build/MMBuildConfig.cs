/*
 * Reads key=value build settings from a text resource and returns them by typed key.
 * MMBuildConfigKey wraps a key string, and the static fields on MMBuildConfig name the expected
 * entries. The first ValueForKey call loads the whole resource into a static dictionary, and later
 * calls reuse it. A missing key logs an error and yields null.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;
using System.Collections.Generic;

namespace Assets.scripts.mastermind.hol.build
{
  public class MMBuildConfigKey
  {
    private string _key;

    public MMBuildConfigKey(string key)
    {
      this._key = key;
    }

    public string Key
    {
      get
      {
        return this._key;
      }
    }
  }

  public class MMBuildConfig : MonoBehaviour
  {
    public static MMBuildConfigKey ConfigName = new MMBuildConfigKey("config_name");
    public static MMBuildConfigKey AdjustToken = new MMBuildConfigKey("adjust_token");
    public static MMBuildConfigKey AdjustEnv = new MMBuildConfigKey("adjust_env");
    public static MMBuildConfigKey HockeyappAppId = new MMBuildConfigKey("hockeyapp_app_id");
    public static MMBuildConfigKey HockeyappSecret = new MMBuildConfigKey("hockeyapp_secret");
    public static MMBuildConfigKey KeystorePass = new MMBuildConfigKey("keystore_pass");
    public static MMBuildConfigKey KeyaliasPass = new MMBuildConfigKey("keyalias_pass");
    public static MMBuildConfigKey PubnubPubkey = new MMBuildConfigKey("pubnub_pubkey");
    public static MMBuildConfigKey PubnubSubkey = new MMBuildConfigKey("pubnub_subkey");
    public static MMBuildConfigKey PubnubSecretKey = new MMBuildConfigKey("pubnub_secretkey");
    public static MMBuildConfigKey GoogleIapPubKey = new MMBuildConfigKey("googleiap_pubkey");

    /// <summary>
    /// Null until the first ValueForKey call, and never reloaded after that.
    /// </summary>
    private static Dictionary<string, string> _currentConfig = null;

    public static string ValueForKey(MMBuildConfigKey key)
    {
      if (null == _currentConfig)
      {
        _currentConfig = LoadCurrentBuildConfig();
        // This nested lookup does not recurse again, because _currentConfig is already assigned
        // when it runs.
        global::mastermind.core.util.Logger.Log("MMBuildConfig: Using config named: {0}", (object) ValueForKey(ConfigName));
      }

      if (!_currentConfig.ContainsKey(key.Key))
      {
        global::mastermind.core.util.Logger.Error("MMBuildConfig: key not found: {0} in config named: {1}", (object) key.Key, (object) ConfigName);
        return null;
      }

      return _currentConfig[key.Key];
    }

    private static Dictionary<string, string> LoadCurrentBuildConfig()
    {
      string fileContents = null;

      fileContents = Resources.Load<TextAsset>("config/build_config").text;

      Dictionary<string, string> vars = new Dictionary<string, string>();
      using (MemoryStream memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(fileContents)))
      {
        using (StreamReader sr = new StreamReader(memoryStream))
        {
          while (sr.Peek() >= 0)
          {
            string line = sr.ReadLine();

            if (null != line)
            {
              // Splitting on every '=' keeps only the text before the first '=' as the key and the
              // text between the first and second '=' as the value, so 'a=b=c' stores a -> b.
              // Lines without '=' are skipped.
              string[] bits = line.Split('=');
              if (bits.Length > 1)
              {
                // Dictionary.Add throws ArgumentException on a repeated key, so a key listed twice
                // aborts the load.
                vars.Add(bits[0], bits[1]);
              }
            }
	  }
        }
      }
      return vars;
    }

    /// <summary>
    /// Maps the runtime platform to the short folder name. Windows and macOS editors share the
    /// Android name, and any other platform throws NotSupportedException.
    /// </summary>
    public static string PlatformNameForRuntimePlatform(RuntimePlatform platform)
    {
      string name;
 
      switch (platform)
      {
        case RuntimePlatform.Android: {
          name = "and";
	  break;
	}

        case RuntimePlatform.IPhonePlayer: {
          name = "ios";
	  break;
	}

        case RuntimePlatform.WindowsEditor:
	case RuntimePlatform.OSXEditor:    {
          name = "and";
	  break;
	}

        default: {
          throw new System.NotSupportedException();
        }
      }

      return name;
    }

    /// <summary>
    /// Resolves to an absolute path two folders above Application.dataPath, ending in
    /// config/&lt;platform name&gt;/build_&lt;lowercased BuildConfig name&gt;.properties.
    /// </summary>
    private static string PathForBuildConfig(BuildConfig buildConfig, RuntimePlatform platform)
    {
      string platformName = PlatformNameForRuntimePlatform(platform);

      return Path.GetFullPath(string.Format("{0}/../../config/{1}/build_{2}.properties",
                                  Application.dataPath,
                                  platformName,
                                  buildConfig.ToString().ToLower()));
    }
  }
}
