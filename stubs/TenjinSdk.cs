// Stand-in for the Tenjin attribution SDK (BaseTenjin / AndroidTenjin): plain replacement written from the game's calls.
using System;
using System.Collections.Generic;

public abstract class BaseTenjin : UnityEngine.MonoBehaviour
{
    public string apiKey;

    public abstract void Init(string apiKey);
    public abstract void Init(string apiKey, string sharedSecret);
    public abstract void Connect();
    public abstract void SendEvent(string eventName);
    public abstract void SendEvent(string eventName, string eventValue);
}

public class AndroidTenjin : BaseTenjin
{
    /// <summary>Every call sent to the service, in order (the secret is never kept).</summary>
    public List<string> sent = new List<string>();

    public override void Init(string apiKey)
    {
        this.apiKey = apiKey;
        Send("init " + apiKey);
    }

    public override void Init(string apiKey, string sharedSecret)
    {
        this.apiKey = apiKey;
        Send("init " + apiKey + " with secret");
    }

    public override void Connect()
    {
        Send("connect");
    }

    public override void SendEvent(string eventName)
    {
        Send("event " + eventName);
    }

    public override void SendEvent(string eventName, string eventValue)
    {
        Send("event " + eventName + " " + eventValue);
    }

    private void Send(string call)
    {
        sent.Add(call);
        Console.WriteLine("[tenjin] " + call);
    }
}
