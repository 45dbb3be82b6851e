using UnityEngine;

public enum IAPManagerState
{
    Initializing,
    Initialized,
    InitializeFailed
}

/// <summary>
/// Whether a store item is paid with real money (through billing) or with the game's own coins.
/// </summary>
public enum IAPPurchaseCurrencyType
{
    RealMoney,
    VirtualCredit
}

/// <summary>
/// A store button registered with IAPManager.
/// </summary>
public class IAPButton : MonoBehaviour
{
}
