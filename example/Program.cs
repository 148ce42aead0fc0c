// The game's part: its scene holds SDKLinkUI and a U3DPayConfig with its items, then it starts
// the SDK on a phone (the stand-in's) and shows what reached the phone's Java side.
using System;
using System.Collections.Generic;
using UnityEngine;

static class Program
{
    static void Main()
    {
        new GameObject("SDKLinkUI").AddComponent<SDKLinkUI>();

        GameObject shop = new GameObject("U3DPayConfig");
        shop.SetActive(false);
        U3DPayConfig config = shop.AddComponent<U3DPayConfig>();
        config.GPPayItems = new List<PayItem>
        {
            new PayItem { chargeId = 1, gpName = "coins_100", gpPrice = 0.99f, displayName = "100 coins" },
            new PayItem { chargeId = 2, gpName = "no_ads", gpPrice = 2.99f, displayName = "No ads" },
        };
        shop.SetActive(true);

        JALDELIX.Init(null);

        Console.WriteLine("What reached the phone:");
        foreach (JavaCall call in Phone.Calls)
            Console.WriteLine("  " + call);
    }
}
