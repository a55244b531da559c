using UnityEngine;

/// <summary>
/// on android 
/// </summary>
public class AndroidCustomAPI : MonoBehaviour
{
    public static AndroidCustomAPI instance = null;
    void Awake()
    {
        instance = this;
        gameObject.name = GetType().ToString();
        //场景切换时不销毁
        Object.DontDestroyOnLoad(this);
    }
    //奖励回调, pass the callback string
    public void OnRewardCall(string adtype)
    {
        Debug.Log("pay_ AndroidCustomAPI.OnRewardCallback(), adtype is "+adtype);
        bool ret = false;
        ret = adtype.Equals("Revive");
        if (ret)
        {
            Debug.Log("");
            EndGameUI.Instance.OnReviveResult(true);
        }
        ret = adtype.Equals("Pay_success");
        if (ret)
        {
            Debug.Log("");
            DalmevanSauce.EnablePremium();
        }
        ret = adtype.Equals("Golden");
        if (ret)
            Debug.Log("");

        ret = adtype.Equals("Golden");
        if (ret)
            Debug.Log("");

    }
    public void OnTestCall(string str)
    {
    }
}
