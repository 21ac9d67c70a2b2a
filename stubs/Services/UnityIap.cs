// Stand-in for the in-app store service: every purchase is answered unpaid.
using System;
using UnityEngine;

public class UnityIap
{
    // Only code among the tests may put a paying subclass here.
    public static UnityIap Instance { get; set; } = new UnityIap();

    public virtual void BuyNonConsumable(string key, Action onPaid)
    {
        Debug.Log("purchase of " + key + " not completed");
    }

    public virtual void BuyConsumable(string key, Action onPaid)
    {
        Debug.Log("purchase of " + key + " not completed");
    }
}
