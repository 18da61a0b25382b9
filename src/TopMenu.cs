/*
 * Runs the menus' top bar: it shows dollar, gold and rank from PlayerSave and turns button presses
 * into EventManager events or store visits. The static Ins is set in Awake, and other screens call
 * UpdateView after changing balances. It also grants a one-time gold reward when a certain app is
 * found installed. For players who never had that app, it looks up their country online before
 * showing DialogZMC.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class TopMenu : MonoBehaviour {
    public CText txtDollar;
    public CText txtGold;
    public CText txtRank;
    public Button btnBack;
    public Button btnSetting;
    public Button btnFreeGold;
    public Button btnRank;
    public Button btnPlusDollar;
    public Button btnPlusGold;
    /// <summary>
    /// Set in Awake, so the most recently awoken TopMenu is the one returned.
    /// </summary>
    static TopMenu ins;
    /// <summary>
    /// The last shown values, which UpdateView animates away from.
    /// </summary>
    int previousGold = 0;
    int previousDollar = 0;

    public static TopMenu Ins {
        get {
            return ins;
        }
    }

    void Awake() {
        ins = this;

        btnBack.onClick.AddListener(() => {
            EventManager.fire(Constants.ZCEvent.UI_Click_TopMenuBack.ToString());
        });

        btnSetting.onClick.AddListener(() => {
            EventManager.fire(Constants.ZCEvent.OnPressSetting.ToString());
        });

        // The waiting overlay is hidden only in the TapjoyHandler callback, so it stays up until
        // that callback runs.
        btnFreeGold.onClick.AddListener(() => {
            CheckToShowZMC();
            DialogMan.Ins.ShowWaiting(true, 10);
            TapjoyHandler.Ins.OnUserTapFreeGold((error) => {
                DialogMan.Ins.ShowWaiting(false, 10);
                GameUtils.Ins.HandleTapjoyCallBack(error);
            });
        });

        btnPlusDollar.onClick.AddListener(() => {
            EventManager.fire(Constants.ZCEvent.UI_ToStoreScene.ToString(), "cash");
        });

        btnPlusGold.onClick.AddListener(() => {
            EventManager.fire(Constants.ZCEvent.UI_ToStoreScene.ToString(), "gold");
        });

        // The event data must be a bool; it enables or disables the free gold button.
        EventManager.registerIfNotRegister(Constants.ZCEvent.RewardVideoAvailable.ToString(), delegate (object available) {
            btnFreeGold.interactable = (bool)available;
        });
    }

    /// <summary>
    /// Animates a balance only when it has changed. For example, gold going from 100 to 250 runs
    /// Fx.SetValue from 100 to 250. The previous values are stored afterwards, so the first call
    /// after startup animates from 0.
    /// </summary>
    public void UpdateView() {
        if (previousGold != PlayerSave.Ins.GetGold()) {
            Fx.SetValue(txtGold, PlayerSave.Ins.GetGold(), 1f, previousGold);
        }

        if (previousDollar != PlayerSave.Ins.GetDollar()) {
            Fx.SetValue(txtDollar, PlayerSave.Ins.GetDollar(), 1f, previousDollar);
        }
        txtRank.SetText(new LanString("Rank {0}", "" + PlayerSave.Ins.GetRank()), true);
        previousDollar = PlayerSave.Ins.GetDollar();
        previousGold = PlayerSave.Ins.GetGold();
    }

    void Start() {
        UpdateView();
        // The flag is cleared whether or not the app is found, so this check and its 600 gold
        // grant happen at most once.
        if (PlayerSave.Ins.GetIsNeedToCheckForInstallZMC()) {
            bool hasApp = Utils.CheckForBundleID("com.example.zmc");
            if (hasApp) {
                PlayerSave.Ins.SetInstalledZMCEver(true);
                PlayerSave.Ins.AddGold(600L);
                Controller.Ins.SchedulePlayerSave();
                UpdateView();
            }
            PlayerSave.Ins.SetNeedToCheckForInstallZMC(false);
        }
    }
    /// <summary>
    /// The shape of the JSON reply read by JsonUtility. SuccessResult is static, so it is not part
    /// of the JSON.
    /// </summary>
    [Serializable]
    public class GeoData {
        public static string SuccessResult = "success";
        public string status;
        public string country;
        public string countryCode;
        public string query;
    }

    /// <summary>
    /// StartCoroutine receives the method name as text, so renaming IEGetCountryCode breaks this
    /// call without a compile error.
    /// </summary>
    public void CheckToShowZMC() {
        bool installZMC = PlayerSave.Ins.GetInstalledZMCEver();
        bool hasNetwork = Utils.IsInternetReachable();
        if (!installZMC && hasNetwork) {
            StartCoroutine("IEGetCountryCode");
        }
    }

    /// <summary>
    /// An empty code means the lookup failed, and nothing is shown. Any other code outside the
    /// three listed opens the dialog.
    /// </summary>
    void OnCountryCodeReturn(string countryCode) {
        if (countryCode != string.Empty) {
            if (countryCode != "VN"
                && countryCode != "TH"
                && countryCode != "CN") {
                DialogMan.Ins.CreateDialogZMC();
            }
        }
    }

    /// <summary>
    /// Waits for the request, then reports the country code. A non-success status or any parse
    /// error reports an empty code, and the using block disposes of the request.
    /// </summary>
    IEnumerator IEGetCountryCode() {
        string url = "http://ip-api.com/json";
        using (WWW www = new WWW(url)) {
            yield return www;
            try {
                GeoData geoData = JsonUtility.FromJson<GeoData>(www.text);
                if (geoData.status == GeoData.SuccessResult) {
                    OnCountryCodeReturn(geoData.countryCode);
                } else {
                    OnCountryCodeReturn(string.Empty);
                }
            } catch (Exception e) {
                Debug.LogError(e);
                OnCountryCodeReturn(string.Empty);
            }
        }
    }
}
