using System;

/// <summary>
/// Store product keys. GemPack is indexed by the gem shop's pack ID - 1: ID 1 is the month pass,
/// IDs 2 to 5 the gem packs and ID 6 the ad removal.
/// </summary>
public static class UnityIapKey
{
    public static readonly IapProduct[] GemPack =
    {
        new IapProduct() { Key = "gt.gemmonth" },
        new IapProduct() { Key = "gt.gempack1" },
        new IapProduct() { Key = "gt.gempack2" },
        new IapProduct() { Key = "gt.gempack3" },
        new IapProduct() { Key = "gt.gempack4" },
        new IapProduct() { Key = "gt.removeads" }
    };
}

[Serializable]
public class IapProduct
{
    public string Key;
}
