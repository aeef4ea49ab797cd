using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Plugin.InAppBilling;
using RalneRa.AndroidBilling;
using Xunit;
using static HostRun;

public class MarketingTests
{
    [Fact]
    public void TheStoreOffersThreeProductsUnpaidAndAPurchaseIsCancelled()
    {
        var products = Call("MarketingMethods.GetAvailableProducts");
        // productIds is a JSON array of product ids.
        var purchased = Call("MarketingMethods.WhichProductsArePurchased", "productIds", "[\"com.ralnera.mining.vip\"]");
        var purchase = Call("MarketingMethods.Purchase", "product", "{\"id\": \"com.ralnera.mining.vip\", \"type\": 0, \"category\": 2}");

        var run = Run(products, purchased, purchase, Call("MarketingMethods.OpenPlayStore"));

        var offered = run.Payload(products).Select(p => (int)p["category"] + ":" + (int)p["type"] + ":" + (string)p["localizedPrice"]);
        Assert.Equal(new[] { "0:1:$1.99", "1:1:$1.99", "2:0:$4.99" }, offered);
        // The host runs in its own process, so purchases recorded by the other test here never
        // reach it.
        Assert.Empty(run.Payload(purchased));
        Assert.Equal("The purchase of com.ralnera.mining.vip was cancelled.", run.Error(purchase));
        Assert.Contains("js: window.carrierApp.onNativeEvent('failedSub')", run.Output);
        Assert.Contains("in-app review: shown over MainActivity", run.Output);
    }

    [Fact]
    public async Task OnlyTheAskedProductsThatTheStoreReportsBoughtArePurchased()
    {
        InAppBillingImplementation.RecordPurchaseForTest("com.ralnera.mining.monthly", ItemType.Subscription);
        InAppBillingImplementation.RecordPurchaseForTest("com.ralnera.mining.yearly", ItemType.Subscription);

        var purchased = await new StoreAdapter().WhichProductsArePurchasedAsync(new List<string> { "com.ralnera.mining.monthly", "com.ralnera.mining.vip" });

        // yearly was recorded but not asked for, and vip was asked for but not recorded, so only
        // monthly appears.
        Assert.Equal(new[] { "com.ralnera.mining.monthly" }, purchased);
    }

    [Fact]
    public void ScriptsTheAppAndWebsitesAreSharedThroughIntents()
    {
        var run = Run(Call("MarketingMethods.ShareScript", "script", "vehicle.forward();\nlog(1);"),
            Call("MarketingMethods.ShareApp"),
            Call("MarketingMethods.OpenWebsite", "url", "https://example.com/help"));

        var intents = run.Output.Where(l => l.StartsWith("intent: ")).ToList();
        // The script's newline shows up as an escaped \n inside the printed intent.
        Assert.StartsWith("intent: Intent { act=android.intent.action.CHOOSER extras={android.intent.extra.INTENT=Intent { act=android.intent.action.SEND typ=text/plain extras={android.intent.extra.TEXT=vehicle.forward();\\nlog(1);} }, android.intent.extra.TITLE=Share script to...}", intents[0]);
        Assert.Contains("android.intent.extra.SUBJECT=An Android app for you", intents[1]);
        Assert.Contains("android.intent.extra.STREAM=file://", intents[1]);
        // The STREAM file of the app share is expected under the data folder's external directory.
        Assert.True(File.Exists(Path.Combine(run.DataPath, "external", "logo_512x512.png")));
        Assert.Equal("intent: Intent { act=android.intent.action.VIEW dat=https://example.com/help }", intents[2]);
    }
}
