/// <summary>
/// Caches one SDK component per key so that repeated lookups reuse the same instance. The key is
/// the API key alone, or the API key and shared secret joined with a dot; for example, "k" and "s"
/// are stored under "k.s". On a miss, a hidden GameObject that survives scene loads is created. The
/// Android implementation is attached to it and initialised with the secret when one is given and
/// without it when it is null.
/// </summary>
public static class Tenjin
{
    private static System.Collections.Generic.Dictionary<string, BaseTenjin> _instances = new System.Collections.Generic.Dictionary<string, BaseTenjin>();
    public static BaseTenjin getInstance(string apiKey)
    {
        if (!_instances.ContainsKey(apiKey))
        {
            _instances.Add(apiKey, createTenjin(apiKey, null));
        }
        return _instances[apiKey];
    }
    public static BaseTenjin getInstance(string apiKey, string sharedSecret)
    {
        string key = apiKey + "." + sharedSecret;
        if (!_instances.ContainsKey(key))
        {
            _instances.Add(key, createTenjin(apiKey, sharedSecret));
        }
        return _instances[key];
    }
    private static BaseTenjin createTenjin(string apiKey, string sharedSecret)
    {
        UnityEngine.GameObject gameObject = new UnityEngine.GameObject("Tenjin");
        gameObject.hideFlags = UnityEngine.HideFlags.HideAndDontSave;
        UnityEngine.Object.DontDestroyOnLoad(gameObject);
        BaseTenjin baseTenjin = gameObject.AddComponent<AndroidTenjin>();
        if (sharedSecret != null)
        {
            baseTenjin.Init(apiKey, sharedSecret);
        }
        else
        {
            baseTenjin.Init(apiKey);
        }
        return baseTenjin;
    }
    public delegate void DeferredDeeplinkDelegate(System.Collections.Generic.Dictionary<string, string> deferredLinkData);
}
