/*
 * Receives reward results sent from the Android side and turns them into game actions. Awake
 * stores this component as the static instance, renames its GameObject to the type's name and
 * keeps it across scene loads. OnRewardCall then acts on the exact tag it receives.
 */
using UnityEngine;

/// <summary>
/// on android 
/// </summary>
public class AndroidCustomAPI : MonoBehaviour
{
    public static AndroidCustomAPI instance = null;
    void Awake()
    {
        // Each Awake overwrites this, so the reference points to the component that woke most
        // recently.
        instance = this;
        gameObject.name = GetType().ToString();
        //场景切换时不销毁
        Object.DontDestroyOnLoad(this);
    }
    //奖励回调, pass the callback string
    public void OnRewardCall(string adtype)
    {
        Debug.Log("pay_ AndroidCustomAPI.OnRewardCallback(), adtype is "+adtype);
        // Tags are compared exactly and case-sensitively, and an unmatched tag is only logged; a
        // null tag throws here.
        if (adtype.Equals("Revive"))
        {
            Debug.Log("");
            EndGameUI.Instance.OnReviveResult(true);
        }
        if (adtype.Equals("Pay_success"))
        {
            Debug.Log("");
            DalmevanSauce.EnablePremium();
        }
        if (adtype.Equals("Golden"))
            Debug.Log("");

        if (adtype.Equals("Golden"))
            Debug.Log("");

    }
    public void OnTestCall(string str)
    {
    }
}
