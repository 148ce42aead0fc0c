using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StartTests
{
    [Fact]
    public void InitSendsInitApiAndProducts()
    {
        Phone.Reset();
        new GameObject("SDKLinkUI").AddComponent<SDKLinkUI>();
        GameObject shop = new GameObject("U3DPayConfig");
        shop.SetActive(false);
        shop.AddComponent<U3DPayConfig>().GPPayItems = new System.Collections.Generic.List<PayItem> { new PayItem { chargeId = 1, gpName = "a" } };
        shop.SetActive(true);
        JALDELIX.Init(null);
        Assert.Equal("JavaCallback11", Phone.Calls.Single(c => c.Method == "initAPI").Args[3]);
        Assert.Equal("[a]", Phone.Calls.Single(c => c.Method == "setProducts").Args[0].ToString());
    }
}
