/*
 * Serializable purchase kinds, IAP or IAS, and item kinds, NoAds or None.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

[Serializable]
public enum PurchaseType
{
    IAP,
    IAS
}

[Serializable]
public enum ItemType
{
    NoAds,
    None
}
