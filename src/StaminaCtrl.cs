/*
 * Runs a stamina counter on a panel. It loads the saved value and shows it as text and a fill bar,
 * and a coroutine counts down an mm:ss timer that adds a point every Period minutes while stamina
 * is below MaxStamina. AddStamina is the one path that changes the value: it clamps it to
 * 0..MaxStamina and saves it through GameData2 when it changes. Other code reaches the counter
 * through the static Instance and checks CheckHasStamina before spending. The plus and ads buttons
 * request a reward ad from RewardAdsMgr, and the tip popup is moved to the message layer.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class StaminaCtrl : ProjBasePanelCtrl
{
    [Header("是否启用体力系统")]
    public bool isEnable;

    [Header("最大体力值")]
    public int MaxStamina = 20;

    [Header("恢复周期(分钟)")]
    public int Period = 5;

    [Header("看完广告后恢复点数")]
    public int PlusAmout = 2;

    [Header("当前体力值")]
    public int Stamina;

    public Image img_bar;
    public Text txt_time;
    public Text txt_maxValue;
    public Text txt_value;
    public Button btn_plus;

    public Button btnAds;
    public GameObject tip;
    public static StaminaCtrl Instance;

    string defaultTime;
    int seconds;
    public override void Start()
    {
        if (!isEnable)
        {
            // Destroy takes effect at the end of the frame, so the setup below still runs now;
            // AddStamina's own isEnable check keeps a disabled instance from changing the value.
            Destroy(this.gameObject);
        }
        Instance = this;
        img_bar = this.FindCached<Image>("img_bar");
        txt_time = this.FindCached<Text>("txt_time");
        txt_maxValue = this.FindCached<Text>("txt_maxValue");
        txt_value = this.FindCached<Text>("txt_value");
        btn_plus = this.FindCached<Button>("btn_plus");
        Stamina = GameData2.LoadStamina();
        // A negative value means nothing was saved, so the counter starts full.
        if (Stamina < 0)
        {
            Stamina = MaxStamina;
        }
        txt_maxValue.text = "/" + MaxStamina.ToString();
        UpdateUI();
        // With Period 5 the timer text starts at "05:00" and seconds is 300.
        defaultTime = FormatTwoDigits(Period) + ":00";
        txt_time.text = defaultTime;
        seconds = Period * 60;
        btn_plus.onClick.AddListener(Btn_plusOnClick);
        StartCoroutine(CreateStamina());
        InitTip();
    }

    private void InitTip()
    {
        tip = transform.Find("tip").gameObject;
        var trans = tip.transform;
        btnAds = this.FindCached<Button>("btnAds");
        btnAds.onClick.AddListener(BtnAdsOnClick);
        Transform tran = trans.Find("tipInterceptMask");
        if (tran)
        {
            tran.GetComponent<Button>().onClick.AddListener(clostTipClick);
        }
        tip.name += gameObject.name;
        trans.SetParent(Singleton<PanelManager>.Instance.GetLayer(PanelLayer.Message), false);
        trans.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
    }

    private void UpdateTimeUI(int secs)
    {
        // The remaining time is read back from the label itself, so txt_time must always hold
        // "mm:ss" text set by this class. Once secs reaches that time, for example "00:02" with 3
        // secs, the countdown restarts at the default.
        int current_seconds = ToSeconds(txt_time.text);
        if (secs >= current_seconds)
        {
            txt_time.text = defaultTime;
        }
        else
        {
            txt_time.text = GetTimeString(current_seconds - secs);
        }
    }

    private string GetTimeString(int seconds)
    {
        // 125 seconds gives "02:05".
        return FormatTwoDigits(seconds / 60) + ":" + FormatTwoDigits(seconds % 60);
    }

    private string FormatTwoDigits(int value)
    {
        // Values of 100 or more keep all their digits.
        if (value >= 10)
        {
            return value.ToString();
        }
        else
        {
            return "0" + value;
        }
    }


    private int ToSeconds(string time)
    {
        var arr = time.Split(':');
        return int.Parse(arr[0]) * 60 + int.Parse(arr[1]);
    }

    private IEnumerator CreateStamina()
    {
        float baseCache = Time.realtimeSinceStartup;
        int tempSeconds = 0;
        int elapsedSeconds = 0;
        var second = new WaitForSeconds(1f);
        while (true)
        {
            float time = Time.realtimeSinceStartup;
            // Measures the real time since the last tick and rounds it, so long frames are caught
            // up and Time.timeScale has no effect.
            tempSeconds = Mathf.RoundToInt(time - baseCache);
            baseCache = time;
            elapsedSeconds += tempSeconds;
            UpdateTimeUI(tempSeconds);

            // While stamina is full, each period passes without a point, so a point used then
            // comes back when the countdown next starts again.
            if (elapsedSeconds >= seconds)
            {
                if (Stamina < MaxStamina)
                {
                    // Each whole period that has passed gives one point. For example, 650 seconds
                    // with a 300-second period add 2, and the leftover 50 is dropped when
                    // elapsedSeconds resets.
                    int amount = elapsedSeconds / seconds;
                    AddStamina(amount);
                }
                elapsedSeconds = 0;
            }
            yield return second;
        }
    }

    public void ConsumeStamina(int amount)
    {
        AddStamina(-amount);
    }

    /// <summary>
    /// 体力系统加与减
    /// </summary>
    public void AddStamina(int amount)
    {
        if (!isEnable) return;
        if (amount == 0)
            return;
        var oldStamina = Stamina;
        Stamina += amount;
        if (Stamina > MaxStamina)
        {
            Stamina = MaxStamina;
        }
        else if (Stamina < 0)
        {
            Stamina = 0;
        }
        // When the value doesn't change, as when adding to a full counter, the UI update and the
        // save are skipped.
        if (Stamina == oldStamina)
        {
            return;
        }
        UpdateUI();
        GameData2.SaveStamina();
    }


    private void UpdateUI()
    {
        txt_value.text = Stamina.ToString();
        // Multiplying by 1.0f avoids integer division, so 10 of 20 fills half the bar.
        img_bar.fillAmount = ((Stamina * 1.0f) / MaxStamina);
    }

    public void AddAdsStamina()
    {
        AddStamina(PlusAmout);
    }

    private void Btn_plusOnClick()
    {
        SingletonMono<RewardAdsMgr>.Instance.ShowRewardAd(this);
    }

    private void BtnAdsOnClick()
    {
        SingletonMono<RewardAdsMgr>.Instance.ShowRewardAd(this);
    }

    private void clostTipClick()
    {
        HideTip();
    }

    public override void ShowTip()
    {
        tip.gameObject.SetActive(true);
    }

    public override void HideTip()
    {
        tip.gameObject.SetActive(false);
    }

    internal bool CheckHasStamina()
    {
        // At zero or below, the tip is shown and false is returned.
        if (Stamina <= 0)
        {
            ShowTip();
            return false;
        }
        return true;
    }
}
