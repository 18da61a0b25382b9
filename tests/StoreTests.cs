/*
 * Drives the store screen through a headless Engine: each test rebuilds the screen, optionally
 * seeding the player save file, presses named buttons and checks the text dump returned by
 * StoreScreen.Show. State is shared through statics (PlayerSave.Ins,
 * Application.persistentDataPath, HttpClient.DefaultProxy, environment variables), so parallel
 * test runs are turned off. Start must run before Click, Shows or Hides. Calling Start again
 * without a save reloads whatever file is already on disk, which is how purchases are checked to
 * survive a restart.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StoreTests {
    static PlayerSave Save => PlayerSave.Ins;
    static string SaveFile => Application.persistentDataPath + "/playersave.json";

    public StoreTests() {
        // xUnit builds a new class instance per test, so every test gets its own empty temp
        // directory and never sees a save file written by another test.
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        // HttpClient traffic that uses the default proxy goes to a local port unless FreeGoldFrom
        // points it at the geo stub.
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:9");
        // Cleared here because InstalledZmcGivesGoldOnce sets this variable.
        Environment.SetEnvironmentVariable("INSTALLED_APPS", null);
    }

    /// <summary>
    /// A null save keeps the existing file, so Start() after a purchase shows what was persisted.
    /// </summary>
    static void Start(string save = null, int frames = StoreScreen.FramesPerStep) {
        // Destroys the previous screen's roots so objects from the last build don't linger.
        Array.ForEach(Engine.roots, UnityEngine.Object.Destroy);
        if (save != null) {
            File.WriteAllText(SaveFile, save);
        }
        // Nulling the private static ins field makes PlayerSave.Ins start fresh, so the next
        // access works from the save file on disk rather than the earlier instance.
        typeof(PlayerSave).GetField("ins", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        StoreScreen.Build();
        Engine.RunFrames(frames);
    }

    /// <summary>
    /// Each press must succeed, with the button name as the failure message, and is followed by
    /// FramesPerStep frames so the screen settles before the next step.
    /// </summary>
    static void Click(params string[] names) {
        foreach (string name in names) {
            Assert.True(StoreScreen.Press(name), name);
            Engine.RunFrames(StoreScreen.FramesPerStep);
        }
    }

    /// <summary>
    /// Appending "\n" makes each entry match a whole line end, so "TxtGold: 50" does not pass on
    /// "TxtGold: 500".
    /// </summary>
    static void Shows(params string[] lines) {
        foreach (string line in lines) {
            Assert.Contains(line + "\n", StoreScreen.Show());
        }
    }

    static void Hides(string text) { Assert.DoesNotContain(text, StoreScreen.Show()); }

    [Fact]
    public void StoreOpensOnBoostsForANewPlayer() {
        Start();
        Shows("Boost1/Price: 300", "Boost6/Amount: x 5", "PlayerBoost1/Amount: x 0 (red)", "TxtGold: 0", "TxtRank: Rank 1");
        Hides("IconInf");
    }

    [Fact]
    public void TabsShowTheirPacksAndHideTheOthers() {
        Start();
        Click("TabItem");
        Shows("Item1/Price: 50", "Item2/BonusBg/Bonus: +10%");
        Hides("Boost");
        Click("TabCash");
        Shows("Cash6/Amount: 140,000", "Cash6/Price: $99.99", "Cash6/BonusBg/Bonus: +40%");
        Hides("Item");
        Click("TabGold");
        Shows("Gold3/BonusBg/Bonus: +20%");
        Hides("Gold1/BonusBg");
    }

    [Fact]
    public void SavedPlayerIsShownAndGoldCountsUp() {
        // After only 15 frames the gold counter is expected to be partway up: neither 0 nor 500.
        Start("{\"gold\":500,\"infiniteBullet\":true,\"items\":[{\"itemID\":\"Grenade\",\"amount\":3}]}", 15);
        Hides("TxtGold: 0\n");
        Hides("TxtGold: 500\n");
        Shows("PlayerBoost1/IconInf: [shown]");
        Click("TabItem");
        Shows("TxtGold: 500", "GrenadeAmount: x 3");
    }

    [Fact]
    public void BoughtBoostsTakeGoldAndAreSaved() {
        Start("{\"gold\":500}");
        // 500 gold minus 300 for Boost1 leaves 200, and Boost5 must then cost 100 to reach the 100
        // checked below.
        Click("Boost1", "Yes", "Boost5", "Yes");
        Shows("TxtGold: 100");
        Start();
        Shows("TxtGold: 100", "PlayerBoost1/IconInf: [shown]", "PlayerBoost5/Amount: x 5");
    }

    [Fact]
    public void OwnedBoostGivesTheGoldBack() {
        Start("{\"gold\":500,\"infiniteBullet\":true}");
        Click("Boost1", "Yes");
        Shows("DialogOK/Message: You already own this item");
        // Buying an owned boost leaves gold at 500.
        Assert.Equal(500, Save.GetGold());
        Click("OK");
        Hides("Dialog");
    }

    [Fact]
    public void TooLittleGoldOrNoBuysNothing() {
        Start("{\"gold\":40}");
        Click("Boost5", "Yes");
        Shows("DialogOK/Message: Not enough gold");
        Click("OK", "TabItem", "Item1", "Yes");
        Shows("DialogOK/Message: Not enough gold");
        Click("OK", "Item1", "No");
        Hides("Dialog");
        Shows("TxtGold: 40", "GrenadeAmount: x 0");
    }

    [Fact]
    public void BoughtItemPackIsAddedAndSaved() {
        Start("{\"gold\":100}");
        Click("TabItem", "Item1", "Yes");
        Start();
        Click("TabItem");
        Shows("TxtGold: 50", "GrenadeAmount: x 5");
    }

    [Fact]
    public void UnpaidPurchaseShowsTheChargeError() {
        Start("{\"gold\":5}");
        Click("TabGold");
        // Pressed without running frames, so the waiting dialog is still up when checked.
        StoreScreen.Press("Gold1");
        Shows("Waiting/Message: Please wait...");
        Click("TabCash", "Cash3");
        Shows("DialogOK/Message: The purchase was not charged.", "TxtGold: 5", "TxtDollar: 0");
        Hides("Waiting");
    }

    [Fact]
    public void PaidPurchaseAddsTheCouponBonus() {
        Start("{\"items\":[{\"itemID\":\"CouponMoney20\",\"amount\":1}]}");
        // Makes IAP purchases succeed until reset below.
        Sdkbox.IAP.paysForTests = true;
        CouponScene.couponInUse = Save.GetPlayerItem(Constants.ItemID.CouponMoney20);
        Click("TabCash");
        StoreScreen.Press("Cash3");
        Engine.RunFrames(1);
        // One frame after the paid Cash3 press, dollars are 14400, the coupon is used up,
        // couponInUse is cleared and one purchase is counted.
        Assert.Equal((14400, 0, null, 1), (Save.GetDollar(), Save.GetPlayerItem(Constants.ItemID.CouponMoney20).amount, CouponScene.couponInUse, Save.iapPurchaseCount));
        Click("TabGold", "Gold2");
        Sdkbox.IAP.paysForTests = false;
        // Gold2's product description is "550 gold", matching this balance.
        Shows("TxtDollar: 14,400", "TxtGold: 550");
        Assert.Contains("\"dollar\":14400", File.ReadAllText(SaveFile));
    }

    [Fact]
    public void SkuJsonDescribesTheProduct() {
        Start();
        string json = StoreScreen.Find("Store").GetComponent<StoreScene>().ContructSKUForAndroid(SDKBoxHandler.Ins.FindProduct("gold2"));
        Assert.Equal("{\"productId\":\"gold2\",\"type\":\"CONSUMABLE\",\"price\":\"$4.99\",\"price_amount_micros\":\"4990000\",\"price_currency_code\":\"USD\",\"title\":\"gold2\",\"description\":\"550 gold\"}", json);
    }

    [Fact]
    public void PlusButtonsSwitchTabsAndBackCloses() {
        Start();
        Click("BtnPlusDollar");
        Shows("Cash1/Price: $0.99");
        Hides("Boost");
        Click("BtnPlusGold");
        Shows("Gold1/Amount: 100");
        Hides("Cash");
        // A non-null coupon lets the test confirm that Back clears it.
        CouponScene.couponInUse = new PlayerSave.PlayerItem();
        Click("BtnBack");
        Hides("Store");
        Assert.Null(CouponScene.couponInUse);
    }

    [Fact]
    public void FreeGoldIsAddedOnlyWhileTheVideoIsAvailable() {
        Start("{\"gold\":10}");
        // Free gold takes 10 to 30, seen after a reload.
        Click("BtnFreeGold");
        Start();
        Shows("TxtGold: 30");
        GameUtils.Ins.HandleTapjoyCallBack("No video to show");
        EventManager.fire(Constants.ZCEvent.RewardVideoAvailable.ToString(), false);
        Shows("DialogOK/Message: No video to show", "BtnFreeGold: not interactable");
        Assert.Equal(30, Save.GetGold());
    }

    /// <summary>
    /// Launches the geo stub for the given country and port, then polls up to 100 times at 50 ms
    /// until it accepts connections before building the screen.
    /// </summary>
    static void FreeGoldFrom(string country, string save, int port) {
        using var geo = Process.Start("python3", AppContext.BaseDirectory + "../../../../stubs/geo_ip.py " + country + " " + port);
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);
        for (int tries = 0; tries < 100 && !Listening(port); tries++) {
            System.Threading.Thread.Sleep(50);
        }
        Start(save);
        Click("BtnFreeGold");
        geo.Kill();
    }

    /// <summary>
    /// A SocketException means nothing accepts connections on the port yet.
    /// </summary>
    static bool Listening(int port) {
        try {
            new TcpClient("127.0.0.1", port).Dispose();
            return true;
        } catch (SocketException) {
            return false;
        }
    }

    [Fact]
    public void ZmcIsOfferedOutsideVnThCnUntilInstalled() {
        // The ZMC offer appears for US, not for VN, and not once installedZMCEver is saved.
        FreeGoldFrom("US", "{}", 18091);
        Shows("DialogOK/Message: Install the ZMC app to get 600 gold!");
        FreeGoldFrom("VN", "{}", 18092);
        Hides("Dialog");
        FreeGoldFrom("US", "{\"installedZMCEver\":true}", 18093);
        Hides("Dialog");
    }

    [Fact]
    public void InstalledZmcGivesGoldOnce() {
        // The list holds the ZMC package among others. After two builds 600 gold is granted, it
        // stays after the variable is cleared, and only a fresh save resets it.
        Environment.SetEnvironmentVariable("INSTALLED_APPS", "com.other,com.example.zmc");
        Start();
        Start();
        Shows("TxtGold: 600");
        Environment.SetEnvironmentVariable("INSTALLED_APPS", null);
        Start();
        Shows("TxtGold: 600");
        Start("{}");
        Shows("TxtGold: 0");
    }

    [Fact]
    public void TeslaGlowFollowsTheLoop() {
        Start();
        var material = StoreScreen.Find("Tesla").GetComponent<TeslaInShop>().materialTesla;
        Shows("Tesla: glow 2.50");
        Engine.RunFrames(45);
        Shows("Tesla: glow 1.85");
        // The red glow channel is 0.4*(strength-0.5)/2. With strength 1.85 that is 0.4*1.35/2 =
        // 0.27, compared to 3 decimals.
        Assert.Equal(0.4f * (material.GetFloat("_GlowStrength") - 0.5f) / 2f, material.GetColor("_GlowColor").r, 3);
        Engine.RunFrames(30);
        Shows("Tesla: glow 1.65");
    }
}
